/*
 * Renders one card in one of three states: a mystery back when it has no data, a full front with a
 * timer, or a "dissolve" front showing an empty timer. The state is chosen from the card and its
 * save data. Populate and PopulateDissolve fill in either the standard face or the uber face,
 * which shows one entry per sub-card, and then hand off to SetSize or SetSizeSpecial. Those
 * methods scale the root between 0.6 (small) and full size. In play mode they tween the change,
 * and otherwise they set it directly. canSlot, which Populate sets, decides later whether focus
 * and click interactions animate the card.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UICardSlot : MonoBehaviour, IPointerDownHandler {

	public CanvasGroup mainCanvas;
	public UIKey key;

	public GameObject cardFront;
	public GameObject cardMystery;
	public GameObject cardMystery_Uber;

	public RectTransform _transform;
	public RectTransform rootRect;
	public GameObject root;
	public LocalizationLabel_Format cardNameText;
	public LocalizationLabel_Format cardDescriptionText;
	public LocalizationLabel_Format[] cardFamilyText;

	/// <summary>
	/// Each array holds one object per rarity, indexed by the rarity enum's integer value.
	/// raritiesSmall is indexed alongside raritiesBig, so it must be at least as long.
	/// </summary>
	public GameObject[] raritiesBig;
	public GameObject[] raritiesSmall;

	public GameObject cardOverlay;

	public Image[] cardFamilyImage;
	public Image[] cardFamilyFrameImage;
	public Image[] cardIcon;

	public GameObject glowOutline;

	public GameObject newRoot;
	public GameObject updatedRoot;

	public Card cachedCard;
	public CardData cachedData;

	[Header("Shrinkage Stuff")]
	public CanvasGroup canvasSmall;
	public CanvasGroup canvasBig;

	[Header("Number Of Cards")]
	public Text cardUsesText;
	public CanvasGroup numberOfCanvas;
	public RectTransform numberOfCardRect;
	public Image numberOfCardsBack;

	public Color colorPositive;
	public Color colorEmpty;

	public CanvasGroup canvasInDeck;

	[Header("Shadow")]
	public Image shadowImage;
	public RectTransform shadowRect;

	[Header("Uber Cards")]
	public CanvasGroup standardCanvasBig;
	public CanvasGroup standardCanvasSmall;
	
	public CanvasGroup uberCanvasBig;
	public Image[] uberBig_Frame;
	public LocalizationLabel_Format[] uberBig_Names;
	public LocalizationLabel_Format[] uberBig_Family;
	public Image[] uberBig_Icon;
	
	public CanvasGroup uberCanvasSmall;
	public LocalizationLabel_Format[] uberSmall_Family;
	public Image[] uberSmall_Icon;
	public Image[] uberSmall_Frame;

	void Awake () {
		glowOutline.SetActive (false);
	}
	/// <summary>
	/// Interaction and raycast blocking switch at once, even when the alpha fades over speed
	/// seconds. A hidden card therefore stops taking input before it has finished fading.
	/// </summary>
	public void SetMainCanvas (bool state, float speed = 0f) {
		mainCanvas.interactable = state;
		mainCanvas.blocksRaycasts = state;

		if (speed == 0f) {
			mainCanvas.alpha = state  == true ? 1f : 0f;
		} else {
			mainCanvas.alphaTo (speed, state  == true ? 1f : 0f);
		}
	}

	/// <summary>
	/// A null card returns right after caching, leaving every visual as it was. When only the data
	/// is null, a mystery back is shown, canSlot becomes false, and the method returns before
	/// SetSize, so the slot's size and main alpha stay as they were.
	/// </summary>
	public void Populate(Card c, CardData data, bool isSmall = false, bool hideDetails = false){
		cachedCard = c;
		cachedData = data;

		if (c == null) {
			return;
		}

		if (updatedRoot != null) {
			updatedRoot.SetActive (data != null && data.updated == true);
		}
		if (newRoot != null) {
			newRoot.SetActive(data != null && data.IsNew == true);
		}

		for (int i = 0; i < cardFamilyImage.Length; i++) {
			if (c != null) {
				cardFamilyImage [i].color = CardM.inst.GetFamilyColor (c.cardFamily);
			} else {
				Debug.LogWarning ("Missing card on this card", this);
			}
		}

		if (cachedData == null) {
			cardMystery.SetActive (c.UberAccessor == null);
			cardMystery_Uber.SetActive (c.UberAccessor != null);
			cardFront.SetActive (false);
			key.SetDisabled (true);
			canSlot = false;
			return;
		} else {
			cardMystery.SetActive (false);
			cardMystery_Uber.SetActive (false);
			cardFront.SetActive (true);
			key.SetDisabled (false);
			canSlot = true;
		}

		// The uber arrays are indexed by sub-card, so each must be at least as long as subCards.
		if (c.UberAccessor != null && c.UberAccessor.subCards != null) {
			for (int i = 0; i < c.UberAccessor.subCards.Length; i++) {
				Card uberSub = c.UberAccessor.subCards [i];

				uberBig_Family [i].PopulateText (Card.GetFamilyLocalizationKey (uberSub.cardFamily));
				uberSmall_Family [i].PopulateText (Card.GetFamilyLocalizationKey (uberSub.cardFamily));

				uberBig_Names [i].PopulateText (uberSub.cardName);

				Image frame = uberBig_Frame [i];
				Color familyColor = CardM.inst.GetFamilyColor (uberSub.cardFamily);
				uberSmall_Frame [i].color = familyColor;
				frame.color = familyColor;

				Image bigSprite = uberBig_Icon [i];
				Sprite uberSprite = c.UberAccessor.GetSpriteUber (i);
				uberSmall_Icon [i].sprite = uberSprite;
				bigSprite.sprite = uberSprite;
			}

			standardCanvasBig.alpha = 0f;
			standardCanvasSmall.alpha = 0f;

			uberCanvasBig.alpha = 1f;
			uberCanvasSmall.alpha = 1f;
		} else {
			if (cardNameText != null) {
				cardNameText.PopulateText (c.cardName, new string[] { });
			}
			if (cardDescriptionText != null) {
				cardDescriptionText.PopulateText (c.cardDescription, c.cardDescriptionArguments);
			}

			for (int i = 0; i < raritiesBig.Length; i++) {
				// Only the child whose index equals the rarity's integer value stays active. A
				// rarity of 2 enables element 2 and disables all the others.
				raritiesBig [i].SetActive ((i) == ((int)c.cardRarity));
				raritiesSmall [i].SetActive ((i) == ((int)c.cardRarity));
			}

			for (int i = 0; i < cardFamilyText.Length; i++) {
				cardFamilyText [i].PopulateText (Card.GetFamilyLocalizationKey (c.cardFamily));
			}

			for (int i = 0; i < cardFamilyFrameImage.Length; i++) {
				cardFamilyFrameImage [i].color = CardM.inst.GetFamilyFrameColor (c.cardFamily);
			}

			for (int i = 0; i < cardIcon.Length; i++) {
				cardIcon [i].sprite = cachedCard.GetSprite ();
			}

			standardCanvasBig.alpha = 1f;
			standardCanvasSmall.alpha = 1f;

			uberCanvasBig.alpha = 0f;
			uberCanvasSmall.alpha = 0f;
		}

		if (cardUsesText != null) {
			// Data is non-null here because of the early return above. IsInSlot() == -1 means the
			// card is not in any loadout slot, and only then can the card be slotted, provided it
			// still has time left.
			SetTime (data);
			numberOfCardsBack.color = data.timeRemaining > 0f ? colorPositive : colorEmpty;
			cardUsesText.gameObject.SetActive (true);
			canSlot = data.timeRemaining > 0 && cachedCard.IsInSlot () == -1;
			numberOfCanvas.gameObject.SetActive (true);
		}

		if (cardOverlay != null) {
			// The overlay marks cards that cannot be slotted but are not already in a slot. Cards
			// already in the loadout never get it.
			cardOverlay.SetActive (canSlot == false && cachedCard.IsInSlot () == -1);
		}

		mainCanvas.alpha = 1f;
		SetSize (isSmall, hideDetails);
	}
	/// <summary>
	/// Formats time left. For example: 3700 s gives "+1h", 120 s gives "2m", 630 s gives "+10m", 95
	/// s gives "1m35s", and 40 s gives "40s". Whole days count as hours: 86400 s gives "+24h".
	/// </summary>
	private void SetTime(CardData data) {
		System.TimeSpan t = System.TimeSpan.FromSeconds (data.timeRemaining);
		if (t.TotalHours >= 1) {
			cardUsesText.text = string.Format ("+{0}h", (int)t.TotalHours);
		} else if (t.Minutes > 0 && t.Seconds == 0) {
			cardUsesText.text = string.Format ("{0}m", t.Minutes);
		} else {
			if (t.Minutes > 9) {
				cardUsesText.text = string.Format ("+{0}m", t.Minutes);
			} else {
				if (t.Minutes > 0) {
					cardUsesText.text = string.Format ("{0}m{1}s", t.Minutes, t.Seconds);
				} else {
					cardUsesText.text = string.Format ("{0}s", t.Seconds);
				}
			}
		}
	}
	/// <summary>
	/// Shows the card face with a fixed "0m0s" empty timer, or with no timer when showEmptyTime is
	/// false. It ignores save data, leaves cachedData unchanged and always clears canSlot when a
	/// timer text exists. It then uses SetSizeSpecial, which enlarges the card to 1.2 rather than
	/// 1.
	/// </summary>
	public void PopulateDissolve(Card c, bool showEmptyTime = true, bool ignoreSmall = false){
		cachedCard = c;
		if (updatedRoot != null) {
			updatedRoot.SetActive (false);
		}
		if (newRoot != null) {
			newRoot.SetActive(false);
		}
		glowOutline.SetActive (false);
		updatedRoot.SetActive (false);
		newRoot.SetActive(false);
		key.SetDisabled (true);

		cardMystery.SetActive (false);
		cardMystery_Uber.SetActive (false);
		cardFront.SetActive (true);

		key.SetDisabled (true);


		for (int i = 0; i < cardFamilyImage.Length; i++) {
			if (c != null) {
				cardFamilyImage [i].color = CardM.inst.GetFamilyColor (c.cardFamily);
			} else {
				Debug.LogWarning ("Missing card on this card", this);
			}
		}

		if (c.UberAccessor != null) {
			for (int i = 0; i < c.UberAccessor.subCards.Length; i++) {
				Card uberSub = c.UberAccessor.subCards [i];
				
				uberBig_Family [i].PopulateText (Card.GetFamilyLocalizationKey (uberSub.cardFamily));
				uberSmall_Family [i].PopulateText (Card.GetFamilyLocalizationKey (uberSub.cardFamily));
				
				uberBig_Names [i].PopulateText (uberSub.cardName);
				
				Image frame = uberBig_Frame [i];
				Color familyColor = CardM.inst.GetFamilyColor (uberSub.cardFamily);
				uberSmall_Frame [i].color = familyColor;
				frame.color = familyColor;
				
				Image bigSprite = uberBig_Icon [i];
				Sprite uberSprite = c.UberAccessor.GetSpriteUber (i);
				uberSmall_Icon [i].sprite = uberSprite;
				bigSprite.sprite = uberSprite;
			}
			
			standardCanvasBig.alpha = 0f;
			standardCanvasSmall.alpha = 0f;
			
			uberCanvasBig.alpha = 1f;
			uberCanvasSmall.alpha = 1f;
		} else {
			if (cardNameText != null) {
				cardNameText.PopulateText (c.cardName, new string[]{ });
			}
			if (cardDescriptionText != null) {
				cardDescriptionText.PopulateText (c.cardDescription, c.cardDescriptionArguments);
			}
			
			for (int i = 0; i < raritiesBig.Length; i++) {
				raritiesBig [i].SetActive ((i) == ((int)c.cardRarity));
				raritiesSmall [i].SetActive ((i) == ((int)c.cardRarity));
			}
			
			for (int i = 0; i < cardFamilyText.Length; i++) {
				cardFamilyText [i].PopulateText (Card.GetFamilyLocalizationKey (c.cardFamily));
			}
			
			for (int i = 0; i < cardFamilyImage.Length; i++) {
				cardFamilyImage [i].color = CardM.inst.GetFamilyColor (c.cardFamily);
			}
			
			for (int i = 0; i < cardFamilyFrameImage.Length; i++) {
				cardFamilyFrameImage [i].color = CardM.inst.GetFamilyFrameColor (c.cardFamily);
			}
			
			for (int i = 0; i < cardIcon.Length; i++) {
				cardIcon [i].sprite = cachedCard.GetSprite ();
			}
			
			standardCanvasBig.alpha = 1f;
			standardCanvasSmall.alpha = 1f;
			
			uberCanvasBig.alpha = 0f;
			uberCanvasSmall.alpha = 0f;
		}


		if (cardUsesText != null) {
			if (showEmptyTime == true) {
				cardUsesText.text = "0m0s";
				numberOfCardsBack.color = colorEmpty;
				cardUsesText.gameObject.SetActive (true);
				numberOfCanvas.alpha = 1f;
				numberOfCanvas.gameObject.SetActive (true);
			} else {
				numberOfCanvas.alpha = 0f;
				numberOfCanvas.gameObject.SetActive (false);
			}

			canSlot = false;
		}

		if (cardOverlay != null) {
			cardOverlay.SetActive (false);
		}

		// ignoreSmall is passed as isSmall, so true shrinks the card to 0.6 and false grows it to
		// 1.2.
		SetSizeSpecial (ignoreSmall);
	}

	public void ShowOverlay (bool state) {
		if (cardOverlay != null) {
			cardOverlay.SetActive (state);
		}
	}

	

	public void FlashTime (bool state) {
		numberOfCanvas.gameObject.SetActive (state);
	}

	/// <summary>
	/// This is empty, so pointer-down events do nothing here unless a subclass overrides it.
	/// </summary>
	public virtual void OnPointerDown (PointerEventData eventData) {}

	/// <summary>
	/// Set by Populate, PopulateDissolve and RechargeCard. When false, SetVisualFocus skips its
	/// grow and shrink animation.
	/// </summary>
	public bool canSlot = true;

	/// <summary>
	/// In play mode, scale and face changes tween over 0.5 s. Outside play mode, for example
	/// through the context menu entries below, they are applied at once. The small size (0.6) hides
	/// the timer and badges, while the full size restores them through SetGlowAndTimer unless
	/// hideDetails is set.
	/// </summary>
	public void SetSize (bool isSmall, bool hideDetails = false) {
		if (Application.isPlaying == true) {
			float speed = 0.5f;
			if (isSmall == true) {
				Go.to (rootRect, speed, new GoTweenConfig ().scale (new Vector3 (0.6f, 0.6f, 0.6f)).setEaseType (GoEaseType.QuadOut));
				numberOfCanvas.alpha = 0f;
				updatedRoot.SetActive (false);
				newRoot.SetActive (false);
				glowOutline.SetActive (false);
			} else {
				Go.to (rootRect, speed, new GoTweenConfig ().scale (Vector3.one).setEaseType (GoEaseType.QuadOut));
				if (hideDetails == false) {
					SetGlowAndTimer (false);
				}
			}
			
			canvasSmall.alphaTo (speed, isSmall == true ? 1f : 0f);
			canvasBig.alphaTo (speed, isSmall == true ? 0f : 1f);
		} else {
			if (isSmall == true) {
				rootRect.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
				numberOfCanvas.alpha = 0f;
				glowOutline.SetActive (false);
				updatedRoot.SetActive (false);
				newRoot.SetActive (false);
			} else {
				rootRect.localScale = Vector3.one;
				if (hideDetails == false) {
					SetGlowAndTimer (false);
				}
			}
			
			canvasSmall.alpha = isSmall == true ? 1f : 0f;
			canvasBig.alpha = isSmall == true ? 0f : 1f;
		}

		// This runs after either branch so that hideDetails overrides whatever SetGlowAndTimer
		// turned on for a full-size card.
		if (hideDetails == true) {
			numberOfCanvas.alpha = 0f;
			glowOutline.SetActive (false);
			updatedRoot.SetActive (false);
			newRoot.SetActive (false);
		}

		if (isSmall == true) {
			canvasInDeck.alpha = 0f;
		} else if (UICardSlotManager.inst.slots.Contains (this) == false) {
			canvasInDeck.alpha = cachedCard != null && cachedCard.IsInSlot () > -1 ? 1f : 0f;
		}
		key.SetDisabled (isSmall == true);
	}
	/// <summary>
	/// This does nothing outside play mode. The small and big faces switch instantly here, while
	/// only the scale tweens.
	/// </summary>
	public void SetSizeSpecial (bool isSmall) {
		if (Application.isPlaying == true) {
			float speed = 0.5f;
			if (isSmall == true) {
				Go.to (rootRect, speed, new GoTweenConfig ().scale (new Vector3 (0.6f, 0.6f, 0.6f)).setEaseType (GoEaseType.QuadOut));
				numberOfCanvas.alpha = 0f;
				glowOutline.SetActive (false);
			} else {
				Go.to (rootRect, speed, new GoTweenConfig ().scale (new Vector3 (1.2f, 1.2f, 1.2f)).setEaseType (GoEaseType.QuadOut));
			}
			
			canvasSmall.alpha = isSmall == true ? 1f : 0f;
			canvasBig.alpha = isSmall == true ? 0f : 1f;
		}
	}

	/// <summary>
	/// Reloads the card's saved data so the timer shows the recharged time. It fades the timer in,
	/// then the coroutine waits 0.5 s and shrinks the card back to its small face.
	/// </summary>
	public void RechargeCard () {
		cachedData = GM.inst.currentSaveData.GetCardData (cachedCard);
		SetTime (cachedData);
		canSlot = cachedData.timeRemaining > 0 && cachedCard.IsInSlot () == -1;
		ShowOverlay (canSlot == false && cachedCard.IsInSlot () == -1);
		//Show timer increase animation
		//Wait 0.5f
		//Return to small size
		numberOfCardsBack.color = cachedData.timeRemaining > 0f ? colorPositive : colorEmpty;
		numberOfCanvas.alphaTo (0.5f, 1f);
		StartCoroutine (RechargeCard_Now ());
	}
	private IEnumerator RechargeCard_Now () {
		float speed = 0.5f;
		yield return new WaitForSeconds (0.5f);

		Go.to (rootRect, speed, new GoTweenConfig ().scale (new Vector3 (0.6f, 0.6f, 0.6f)).setEaseType (GoEaseType.QuadOut));
		
		canvasSmall.alphaTo (speed, 1f);
		canvasBig.alphaTo (speed, 0f);
	}

	/// <summary>
	/// Chooses among three looks. A card outside any slot shows only its timer. A slotted card
	/// parented under the inventory's slot root also gets the glow and the in-deck tag. Any other
	/// slotted card keeps its in-deck tag unless the card sets panel is selected, in which case it
	/// fades out only in play mode.
	/// </summary>
	public void SetGlowAndTimer (bool isSmall = false) {
		float speed = 0.25f;
		if (cachedCard != null) {
			if (Application.isPlaying == true) {
				if (cachedCard.IsInSlot () == -1) {
					numberOfCanvas.alphaTo (speed, 1f);
					glowOutline.SetActive (false);
					canvasInDeck.alphaTo (speed, 0f);
				} else if (_transform.parent == Panel_CardInventory.inst.cardSlotRoot) {
					numberOfCanvas.alphaTo (speed, 1f);
					glowOutline.SetActive (true);
					canvasInDeck.alphaTo (speed, 1f);
				} else {
					numberOfCanvas.alphaTo (speed, 1f);
					glowOutline.SetActive (false);
					if (Panel_CardSets.inst.selected == false) {
						canvasInDeck.alphaTo (speed, 0f);
					}
				}
			} else {
				if (cachedCard.IsInSlot () == -1) {
					numberOfCanvas.alpha = 1f;
					glowOutline.SetActive (false);
					canvasInDeck.alpha = 0f;
				} else if (_transform.parent == Panel_CardInventory.inst.cardSlotRoot) {
					numberOfCanvas.alpha = 1f;
					glowOutline.SetActive (true);
					canvasInDeck.alpha = 1f;
				} else {
					numberOfCanvas.alpha = 1f;
					glowOutline.SetActive (false);
					canvasInDeck.alpha = 0f;
				}
			}
		} else {
			glowOutline.SetActive (false);
		}
	}

	[ContextMenu("SetSmall")]
	void SetSmall () {
		SetSize (true, false);
	}
	[ContextMenu("SetBig")]
	void SetBig () {
		SetSize (false, false);
	}

	/// <summary>
	/// Works only while the inventory panel is selected. In forced mode the card goes straight into
	/// the loadout with a sound. Otherwise the manager receives the card's current slot index,
	/// which is -1 when the card is not slotted, but only if the inventory reports it as not in the
	/// collection.
	/// </summary>
	public void OnClicked () {
		if (cachedCard != null && Panel_CardInventory.inst.selected == true) {
			if (Panel_CardInventory.inst.cardState == Panel_CardInventory.ShowCardsStat.Forced) {
				SM.inst.PlaySFX (SFXType.UI_FORCE_PICK_CARD);
				Panel_CardInventory.inst.ForceAddToLoadout (this);
			} else if (Panel_CardInventory.inst.IsNotInCollection (this) == true) {
				UICardSlotManager.inst.OnClickedCard (cachedCard.IsInSlot (), this);
			}
		}
	}

	private bool isFocus = false;
	/// <summary>
	/// A card that cannot be slotted still becomes the inventory's current card on focus, but
	/// without animation. isFocus ensures each grow or shrink starts once, and killing the running
	/// tweens first stops an earlier scale tween from competing with the new one.
	/// </summary>
	public void SetVisualFocus (bool big) {
		if (canSlot == false) {
			if (big == true) {
				Panel_CardInventory.inst.SetCurrentCard (this);
			}
			return;
		}
		if (big == true && isFocus == false) {
			isFocus = true;
			Go.killAllTweensWithTarget (_transform);
			Go.to (_transform, 0.2f, new GoTweenConfig ().scale (new Vector3(1.4f, 1.4f, 1.4f)).setEaseType (GoEaseType.QuadOut));
			Go.to (shadowRect, 0.2f, new GoTweenConfig ().anchoredPosition (new Vector2(-15f, -20f)).setEaseType (GoEaseType.QuadOut));
			// Moving the card to the end of its parent's children draws the focused card above its
			// neighbours.
			_transform.SetAsLastSibling ();
			Panel_CardInventory.inst.SetCurrentCard (this);
		} else if (big == false && isFocus == true) {
			isFocus = false;
			Go.killAllTweensWithTarget (_transform);
			Go.to (_transform, 0.2f, new GoTweenConfig ().scale (new Vector3(0.9f, 0.9f, 0.9f)).setEaseType (GoEaseType.QuadOut));
			Go.to (shadowRect, 0.2f, new GoTweenConfig ().anchoredPosition (new Vector2(-10f, -10f)).setEaseType (GoEaseType.QuadOut));
		}
	}

	public void PlayTimeDoublerEffect () {
		if (cachedData == null) {
			return;
		}

		// Changes the cached data object itself. For example, 120 s becomes 240 s and the timer
		// shows "4m".
		cachedData.timeRemaining = cachedData.timeRemaining * 2;
		SetTime (cachedData);

		// The chain pops the timer to twice its size in 0.1 s and settles it back to normal over
		// 0.3 s.
		GoTweenChain gtc = new GoTweenChain ();
		gtc.append (new GoTween (numberOfCardRect, 0.1f, new GoTweenConfig ().scale (2f)));
		gtc.append (new GoTween (numberOfCardRect, 0.3f, new GoTweenConfig ().scale (1f)));
		gtc.play ();

		cardUsesText.transform.scaleTo (0.4f, 1.5f, false);
	}

	public void Wheel_FlashTime () {
		StartCoroutine (Wheel_FlashTime_Now ());
	}
	private IEnumerator Wheel_FlashTime_Now () {
		// Eight toggles 0.25 s apart flash the timer for 2 s, starting hidden. The timer is always
		// left visible at the end.
		int counter = 4 * 2;
		float timer = 0.25f;
		bool flash = false;
		while (counter > 0) {
			FlashTime (flash);
			yield return new WaitForSeconds (timer);
			flash = !flash;
			counter--;
		}
		FlashTime (true);
	}
}
