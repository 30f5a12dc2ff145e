/*
 * Plays the animated reveal of a gift pack's cards and bonus coins, applies the pack to the
 * current save and then closes. OpenGift stores the pack and an optional callback, sets the
 * heading, takes focus and starts the ProcessGift coroutine; OnGainedFocus resets the card
 * counters and slot layout and shows the panel. ProcessGift brings each card to the centre, waits
 * for a tap, then raises currentCardCount, which Update notices and answers by re-laying out the
 * revealed cards in a grid. After the cards it shows the time-doubler and coin effects, applies
 * and saves the pack, waits for a final tap, may prompt to equip a card set, then calls
 * ForceGoBack and the callback. OnLostFocus, when focus moves down the stack, fades the panel out
 * and either restores the card slots or starts the first game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed class Panel_GiftPackAward : UIContainer
{
	/// <summary>
	/// Set in Awake so that other code can reach this panel without a reference.
	/// </summary>
	public static Panel_GiftPackAward inst = null;

	private GiftPack openingPack;
	public LocalizationLabel_Format headingText;
	public RectTransform[] cardPosRects;
	public UICardSlot[] giftCards;
	public RectTransform cardsOffset;
	public RectTransform starBurst;
	public Image starBurstGradient;
	public RectTransform preShowPoint;
	public RectTransform showPoint;
	public RectTransform postShowPoint;
	public RectTransform backHighlightRect;
	public CanvasGroup backHighlightCanvas;
	public GameObject _root;
	public CanvasGroup _canvas;
	public GameObject firstGiftRoot;
	public GameObject doubleTimeRoot;
	public CanvasGroup tapCanvas;
	public LocalizationLabel_Format tapMessage;
	public GameObject coinsRoot;
	public RectTransform coinSpawnRect;
	public CanvasGroup coinsCanvas;
	public LocalizationLabel_Format coinsText;
	public RectTransform coinFlashIcon;
	public CanvasGroup coinFlashCanvas;
	/// <summary>
	/// Number of cards already revealed and placed in the grid; it is raised once per card in
	/// ProcessGift and decides how many slots RepositionCardRects lays out.
	/// </summary>
	private int currentCardCount;
	/// <summary>
	/// Count used by the last layout; Update compares it with currentCardCount to know when a
	/// relayout is due.
	/// </summary>
	private int cachedCardCount;
	private Action finishedGiftCallback;

	/// <summary>
	/// Rotation speed of the star burst in degrees per second, because Transform.Rotate takes
	/// degrees.
	/// </summary>
	private float spinSpeed = 5f;
	private bool isVertical = true;

	void Awake()
	{
		inst = this;
		Show(false, false);
	}

	[ContextMenu("Free Gift")]
	void GiveFreeGift()
	{
		GiftPack gift = CardM.inst.GetSmallPack();
		OpenGift(gift);
	}

	[ContextMenu("Free Coins")]
	void GiveFreeCoins()
	{
		GiftPack gift = new GiftPack();
		gift.bonusCoins = 25;
		OpenGift(gift);
	}

	/// <summary>
	/// Moves the highlight under the given slot at its origin, as first sibling so it draws behind
	/// the slot's other children. A negative alpha hides it at once; any other value fades it to
	/// that alpha over 0.3 s, so passing 0 fades it out instead of snapping.
	/// </summary>
	public void SetBackHighlight(RectTransform parent, float alpha)
	{
		if (alpha < 0)
		{
			backHighlightCanvas.alpha = 0;
			backHighlightRect.SetParent (parent);
			backHighlightRect.anchoredPosition = Vector2.zero;
			backHighlightRect.SetAsFirstSibling ();
		}
		else
		{
			backHighlightRect.SetParent (parent);
			backHighlightRect.anchoredPosition = Vector2.zero;
			backHighlightRect.SetAsFirstSibling ();
			backHighlightCanvas.alphaTo(0.3f, alpha);
		}
	}

	protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);

		// The first-gift banner shows only while the save holds no cards at all.
		firstGiftRoot.SetActive(!GM.inst.currentSaveData.HasReceivedAnyCards());
		isVertical = UnityEngine.Screen.height > Screen.width;	
		coinFlashCanvas.alpha = 0;

		UICardSlotManager.inst.canvas.SetCanvas(false);
		currentCardCount = 0;
		cachedCardCount = 0;
		// Drops the card area half the canvas height below the centre.
		cardsOffset.anchoredPosition = new Vector2(0, -UICanvasController.GetHeight() * 0.5f);
		starBurstGradient.color = new Color(1f, 1f, 1f, 0.5f);
		for(int i = 0; i < giftCards.Length; i++)
		{
			giftCards[i].gameObject.SetActive(false);
		}
		// Every slot is reset to (0, -100); with currentCardCount at zero the call below lays out
		// no slots, and only refreshes the layout state.
		for (int i = 0; i < cardPosRects.Length; i++)
		{
			cardPosRects[i].anchoredPosition = new Vector2(0, -100);
		}
		RepositionCardRects();

		_root.SetActive(true);
		Show(true);

		Panel_PreGame.inst.Show(false, false, 0.3f);
	}

	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);

		// Only a close, with focus moving down the stack, tears the panel down; other focus losses
		// leave it as it is.
		if (reason == ContainerFocusReason.FocusMovedDownStack)
		{
			coinFlashCanvas.alpha = 0;
			StartCoroutine(FadeAndClose());
			// The card slot bar returns only for a player who owns cards, has more than one run
			// and still has the pre-game panel in the stack; on the very first run the game is
			// started right away instead.
			if (GM.inst.currentSaveData.HasReceivedAnyCards() && GM.inst.currentSaveData.NumRuns > 1 && Panel_PreGame.inst.IsInContainerStack())
			{
				UICardSlotManager.inst.canvas.SetCanvas(true);
				UICardSlotManager.inst.Show(true);
			}
			else if (GM.inst.currentSaveData.NumRuns == 1)
			{
				Panel_PreGame.inst.OnClickedStartGame();
			}
		}
	}

	/// <summary>
	/// The heading text comes from giftPackIDs indexed by the pack type as an int. Focus is taken
	/// before the coroutine starts, and the callback is stored here so that it can run once
	/// ProcessGift ends.
	/// </summary>
	public void OpenGift(GiftPack pack, Action finishedCallback = null)
	{
		openingPack = pack;
		finishedGiftCallback = finishedCallback;
		headingText.PopulateText(CardM.inst.giftPackIDs[(int)pack.type]);
		FocusOnThis();
		StartCoroutine(ProcessGift());
	}

	void Update()
	{
		if (_root.activeSelf == false)
			return;

		// The star burst spins only while the root is active.
		starBurst.Rotate(Vector3.forward * Time.deltaTime * spinSpeed);

		bool nowVertical = UnityEngine.Screen.height > UnityEngine.Screen.width;
		// Relayout runs when the screen flips between portrait and landscape or when one more card
		// has been revealed.
		if (isVertical != nowVertical || cachedCardCount != currentCardCount)
		{
			isVertical = nowVertical;
			cachedCardCount = currentCardCount;
			RepositionCardRects();
		}
	}

	/// <summary>
	/// Lays out the revealed slots in rows of 3 (portrait) or 6 (landscape), 120 units apart,
	/// starting 60 units left per extra card, clamped to -120 or -300. For example, 5 cards in
	/// portrait start at 4 × -60 = -240, clamped to -120, which gives (-120,-100), (0,-100),
	/// (120,-100) and then (-120,-290), (0,-290). Fewer than 4 cards sit on one row at y = -150;
	/// more than 9 tighten the row gap from 190 to 170. Each card's root also tweens to 0.75 scale.
	/// </summary>
	void RepositionCardRects()
	{
		int colSize = (isVertical) ? 3 : 6;
		float startXPos = Mathf.Clamp(currentCardCount - 1, 0, 100) * -60f;
		if (isVertical)
		{
			startXPos = Mathf.Clamp(startXPos, -120, 0);
		}
		else
		{
			startXPos = Mathf.Clamp(startXPos, -300, 0);
		}
		float yPos = -100;
		float yInc = 190;
		if (currentCardCount < 4)
		{
			yPos = -150;
		}
		else if (currentCardCount > 9)
		{
			yInc = 170f;
		}

		int xOffsetCount = 0;
		float posx = startXPos;
		for (int i = 0; i < currentCardCount; i++)
		{
			Go.to (cardPosRects[i], 0.3f, new GoTweenConfig ().anchoredPosition (new Vector2 (posx, yPos)).setEaseType (GoEaseType.BackOut));
			Go.to (giftCards[i].rootRect, 0.3f, new GoTweenConfig ().scale (new Vector3(0.75f, 0.75f, 0.75f)).setEaseType (GoEaseType.BackOut));
			posx += 120f;

			xOffsetCount++;
			if (xOffsetCount == colSize)
			{
				xOffsetCount = 0;
				posx = startXPos;
				yPos -= yInc;
			}
		}
	}

	IEnumerator ProcessGift()
	{
		// Reveal point is 100 units above the bottom edge of the canvas.
		Vector2 center = new Vector2(0, -UICanvasController.GetHeight() * 0.5f + 100f);
		tapMessage.PopulateText("TAP_CONTINUE");
		doubleTimeRoot.SetActive(false);
		// Hides the highlight before the first card appears.
		SetBackHighlight(cardPosRects[0], -1f);

		for (int i = 0; i < openingPack.cards.Count; i++)
		{
			tapCanvas.alpha = 0;

			// If a new card
			if (GM.inst.currentSaveData.GetCardData(openingPack.cards[i].uniqueCardId) == null)
			{
				Debug.LogWarning($"{openingPack.cards[i].name} is a new card!");
				SM.inst.PlaySFX(SFXType.UI_RECEIVEDNEWCARD);
			}
			else
			{
				SM.inst.PlaySFX(SFXType.UI_RECEIVEDDUPECARD);
			}

			giftCards[i]._transform.anchoredPosition = preShowPoint.anchoredPosition;
			CardData cd = openingPack.cards[i].CreateData();
			// A duplicate is shown with one use and marked updated, so that its slot displays the
			// card's state after the gift.
			if (GM.inst.currentSaveData.GetCardData(openingPack.cards[i].uniqueCardId) != null)
			{
				cd.uses = 1;
				cd.updated = true;
			}

			// An overrideDuration of -1 keeps the card's own timeRemaining; any other value
			// replaces it.
			if (openingPack.overrideDuration != -1f)
			{							
				cd.timeRemaining = openingPack.overrideDuration;
			}
			giftCards[i].Populate(openingPack.cards[i], cd, false);
			giftCards[i].gameObject.SetActive(true);
			SetBackHighlight(cardPosRects[i], 1f);
			// Move the card
			Go.to(giftCards[i].transform, 0.25f, new GoTweenConfig().anchoredPosition(center).setEaseType(GoEaseType.BackOut));
			// Wait
			yield return new WaitForSeconds(0.25f);

			// The card pops in at 1.7 scale and springs back to 1.3 after a 0.15 s delay.
			giftCards[i]._transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
			Go.to(giftCards[i]._transform, 0.6f, new GoTweenConfig().scale(new Vector3(1.3f, 1.3f, 1.3f)).setEaseType(GoEaseType.ElasticOut).setDelay(0.15f));
			// Stops any running fade first, so that it cannot overwrite the full-alpha flash; the
			// new fade starts one frame later.
			Go.killAllTweensWithTarget(starBurstGradient);
			starBurstGradient.color = new Color(1, 1, 1, 1f);
			yield return null;		
			starBurstGradient.colorTo(1.2f, new Color(1, 1, 1, 0.5f));
			tapCanvas.alphaTo(0.3f, 1f);
			// Polls once per frame until the player taps or releases confirm or cancel.
			while (WaitForInput() == false)
			{
				yield return null;
			}
			SM.inst.PlaySFX(SFXType.UI_BUTTON_DOWN);
			yield return new WaitForSeconds(0.1f);
			SM.inst.PlaySFX(SFXType.UI_BUTTON_UP);
			SetBackHighlight(cardPosRects[i], 0f);
			tapCanvas.alpha = 0;
			// Raising the count makes Update relayout the grid on its next frame, sending this
			// card's slot to its new grid position.
			currentCardCount++;

			// Clears the reveal tweens so that they do not fight the tween back to anchored
			// position zero and unit scale.
			Go.killAllTweensWithTarget(giftCards[i].transform);
			AnchoredPositionTweenProperty positionProperty = new AnchoredPositionTweenProperty (Vector2.zero);
			ScaleTweenProperty scaleProperty = new ScaleTweenProperty (Vector3.one);
			GoTweenConfig config = new GoTweenConfig ();
			config.addTweenProperty (positionProperty);
			config.addTweenProperty (scaleProperty);
			GoTween tween = new GoTween (giftCards [i].transform, 0.25f, config);
			Go.addTween (tween);
			yield return new WaitForSeconds(0.3f);
		}
		SetBackHighlight(cardPosRects[0], -1f);
		// Runs the doubler effect on every slot in giftCards, 0.1 s apart, but only when the pack
		// has cards and the save has the time doubler.
		if (openingPack.cards.Count > 0 && GM.inst.currentSaveData.hasTimeDoubler)
		{
			tapCanvas.alpha = 0;
			doubleTimeRoot.SetActive(true);
			for (int i = 0; i < giftCards.Length; i++)
			{
				giftCards[i].PlayTimeDoublerEffect();
				yield return new WaitForSeconds(0.1f);
			}

			SM.inst.PlaySFX(SFXType.UI_BUTTON_DOWN);
			yield return new WaitForSeconds(0.1f);
			SM.inst.PlaySFX(SFXType.UI_BUTTON_UP);
			yield return new WaitForSeconds(0.5f);
		}

		// Gift coins
		if (openingPack.bonusCoins != 0)
		{
			coinsCanvas.alpha = 0;
			tapCanvas.alpha = 0;
			coinsRoot.SetActive(true);
			coinsText.PopulateText("PLUS_COINS", new string[]{openingPack.bonusCoins.ToString()});
			coinsCanvas.alphaTo(0.5f, 1f);
			SM.inst.PlaySFX(SFXType.UI_GIFT_COIN_TADA);
			yield return new WaitForSeconds(0.5f);

			CoinIcon.moveDuration = 1;
			for (int i = 0; i < 5; i++)
			{
				Panel_TextPopup.inst.SpamCoinsBig(openingPack.bonusCoins, coinSpawnRect.position, true);
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(1f);

			openingPack.ApplyGiftPack(GM.inst.currentSaveData, GM.inst.currentSaveData.hasTimeDoubler);
			tapMessage.PopulateText("TAP_CLOSE");
			tapCanvas.alphaTo(0.5f, 1f);
			yield return new WaitForSeconds(1f);
		}
		else
		{
			openingPack.ApplyGiftPack(GM.inst.currentSaveData, GM.inst.currentSaveData.hasTimeDoubler);
			tapMessage.PopulateText("TAP_CLOSE");
			tapCanvas.alphaTo(0.3f, 1f);
		}

		// Only packs with more than one card count as an opened card pack; coin-only and
		// single-card gifts are not counted.
		if (openingPack.cards.Count > 1)
		{
			GM.inst.currentSaveData.miscellaneousEvents.Add((int)MiscellaneousEvent.CardPacksOpened, 1);
		}
		// Saves before the final tap, so that the gift is kept even if the player never closes the
		// panel.
		GM.inst.SaveGame(true, true);

		if (firstGiftRoot.activeSelf)
		{
			firstGiftRoot.SetActive(false);
		}

		while (WaitForInput() == false)
		{
			yield return null;
		}

		SM.inst.PlaySFX(SFXType.UI_BUTTON_DOWN);
		yield return new WaitForSeconds(0.1f);
		SM.inst.PlaySFX(SFXType.UI_BUTTON_UP);

		// The coin panel fades out only if it was shown.
		if (coinsCanvas.alpha > 0)
		{
			coinsCanvas.alphaTo(0.3f, 0);
			yield return new WaitForSeconds(0.5f);
			coinsRoot.SetActive(false);
		}
		// The equip prompt appears only when the pack belongs to a card set that can be equipped;
		// the flow then waits for selected to become true before leaving.
		if (openingPack.cardSet != null && openingPack.cardSet.CanEquip())
		{
			Panel_ConfirmPrompt.inst.DisplayPrompt("PROMPT_EQUIPSET", "OK", "LATER", EquipConfirmationPrompt);
			while(selected == false)
			{
				yield return null;
			}
		}

		// The panel leaves the stack first, then the caller's callback runs.
		ForceGoBack();

		if (finishedGiftCallback != null)
			finishedGiftCallback.Invoke();
	}

	void EquipCallback(bool state)
	{
		
	}

	/// <summary>
	/// True only on the frame in which the left mouse button, confirm or cancel is released.
	/// </summary>
	bool WaitForInput()
	{
		return Input.GetMouseButtonUp(0) || SprocketInputModule.inst.interfaceBinding.Confirm.WasReleased || SprocketInputModule.inst.interfaceBinding.Cancel.WasReleased;
	}

	/// <summary>
	/// On OK, each loadout slot takes the id of the pack card at the same index, in pack order, and
	/// then the loadout UI is rebuilt.
	/// </summary>
	void EquipConfirmationPrompt(bool state)
	{
		if (state)
		{
			for (int i = 0; i < GM.inst.currentSaveData.currentLoadout.Count; i++)
			{				
				GM.inst.currentSaveData.currentLoadout[i] = openingPack.cards[i].uniqueCardId;
			}
			UICardSlotManager.inst.PopulateLoadout(true);
		}
	}

	/// <summary>
	/// Waits 0.5 s, longer than the 0.3 s fade, before deactivating the root, and skips that step
	/// if the panel was selected again meanwhile.
	/// </summary>
	IEnumerator FadeAndClose()
	{
		// Fade out
		Show(false);
		Panel_PreGame.inst.Show(true, true, 0.3f);
		yield return new WaitForSeconds(0.5f);
		if (selected == false) _root.SetActive(false);
	}

	/// <summary>
	/// The alpha fades over 0.3 s, while raycast blocking and interactivity switch at once.
	/// </summary>
	public void Show(bool state, bool instant = false)
	{
		_canvas.alphaTo(0.3f, (state) ? 1f : 0f);
		_canvas.blocksRaycasts = state;
		_canvas.interactable = state;
	}

	/// <summary>
	/// Kills earlier tweens so that calls in quick succession restart from scale 1 and full alpha;
	/// the icon then grows to 1.6 while fading out over 0.25 s.
	/// </summary>
	public void FlashCoinIcon()
	{
		Go.killAllTweensWithTarget(coinFlashIcon);
		Go.killAllTweensWithTarget(coinFlashCanvas);

		coinFlashIcon.localScale = Vector3.one;
		coinFlashCanvas.alpha = 1f;

		// Make the sound bing
		SM.inst.PlaySFX(SFXType.UI_FLASH_COIN_EARNED);

		Go.to(coinFlashIcon, 0.25f, new GoTweenConfig().scale(new Vector3(1.6f, 1.6f, 1.6f)));
		coinFlashCanvas.alphaTo(0.25f, 0f);
	}
}
