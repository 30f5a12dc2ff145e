/*
 * Drives the pre-game menu: a logo sequence, the row of menu buttons, and a chain of early-run
 * tutorials gated by the run count and seen-flags in GM.inst.currentSaveData. Show_Logo starts the
 * Show_Now coroutine, whose Show, Half and other branches animate the logo in, settle into the
 * waiting menu, or fade everything out. SetButtonsCanvas turns buttonState into the set of active
 * buttons and fades their canvas, so buttonState must be set before each call. Tutorial dismiss
 * callbacks mark flags in the save data and reopen buttons. Update starts the game from a down
 * swipe once the tap prompt is fully visible, and it also drives the double-gem timer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Panel_PreGame : UIContainer
{
	/// <summary>
	/// Set in Awake, so other code reaches whichever instance woke last.
	/// </summary>
	public static Panel_PreGame inst = null;

	public GameObject _root;
	public CanvasGroup mainCanvasGroup;
	public RectTransform offsetRect;

	[Header("Colors")]
	public Color[] defaultColors;
	public Color[] updateColors;
	
	public Image backgroundImage;
	public RawImage backgroundRadialImage;
	public Image backgroundStartImage;
	public Image backgroundCardImage;

	[Header("Buttons")]
	public PreGameButtonState buttonState = PreGameButtonState.Hide;
	public CanvasGroup buttonsCanvasGroup;
	public UIKey buttonGift;
	public UIKey buttonWheel;
	public UIKey buttonDailyMissions;
	public UIKey buttonShop;
	public UISpriteRandomAnimator spriteAnimator;
	public Transform loadingIcon;

	[Header("Logo Stuff")]
	public GameObject logoRoot;
	public CanvasGroup logoCanvasGroup;
	public UIStartBurst starBurst;
	public LogoState currentLogoState;
	public Image back;
	public RectTransform logoRect;
	public CanvasGroup logoCanvas;

	[Header("Digby Stuff")]
	public CanvasGroup digbyCanvas;
	public CanvasGroup digbyMessage;
	public CanvasGroup digbyLanguageButton;

	public Text tapToBegin;
	public CanvasGroup tapToBeginCanvas;
	public CanvasGroup tapCanvasGroup;
	/// <summary>
	/// Share back's colour and differ only in alpha (0, 0.5 and 1); SetBackgroundColor fills them
	/// in and Show_Now fades the backdrop between them.
	/// </summary>
	Color colorFade, colorHalf, colorFull;

	public UINotification missionNotification;

	/// <summary>
	/// In practice mode OnClickedStartGame refuses to start until this is true; Show_Now clears it
	/// at each logo step and sets it again late in the Half step.
	/// </summary>
	public bool readyToStart;

	[Header("Tutorial Stuff")]
	public GameObject canvasTutorialCards;
	public GameObject cardsButtonTutorialBlocker;
	public GameObject canvasTutorialGift;
	public GameObject tutorialFingerMissions;
	public GameObject giftButtonTutorialBlocker;
	public GameObject wheelButtonTutorialBlocker;
	public GameObject canvasTutorialDigBot;

	[Header("DigBots Stuff")]
	public UINotification digBotsNotification;

	[Header("Customise Stuff")]
	public UIKey buttonCustomise;
	public Image imageCustomiseDigby;
	public Image imageCustomiseTheme;

	void Awake()
	{
		inst = this;

		offsetRect.anchoredPosition = Vector2.zero;

		// The tap prompt, logo and buttons start invisible so the Show step of Show_Now can
		// animate them in from nothing.
		tapToBeginCanvas.alpha = 0;
		tapCanvasGroup.alpha = 0;
		
		logoRect.localScale = Vector3.zero;
		logoCanvas.alpha = 0;
		SetButtonsCanvas(false, true);
	}

	public void SetBackgroundColor(bool def)
	{
		backgroundImage.color = def ? defaultColors[0] : updateColors[0];
		backgroundRadialImage.color = def ? defaultColors[1] : updateColors[1];
		backgroundStartImage.color = def ? defaultColors[2] : updateColors[2];
		backgroundCardImage.color = def ? defaultColors[3] : updateColors[3];

		colorFade = colorFull = colorHalf = back.color;
		colorFade.a = 0;
		colorHalf.a = 0.5f;
		back.color = colorFull;
		colorFull.a = 1;
	}

	/// <summary>
	/// Raycasts and interaction follow state immediately, even when the alpha fades, so a panel
	/// fading out stops taking taps at once.
	/// </summary>
	public void Show(bool state, bool instant = false, float speed = 0.5f)
	{
		if(instant)
		{
			mainCanvasGroup.alpha = state ? 1f : 0f;
		}
		else
		{
			mainCanvasGroup.alphaTo(speed, state ? 1f : 0f);
		}
		mainCanvasGroup.blocksRaycasts = state;
		mainCanvasGroup.interactable = state;
	}

	void SetButtonsCanvas(bool state, bool instant = false)
	{
		// The button set is only recalculated when showing; hiding keeps the active buttons as
		// they are and just fades the canvas. For example ShowBasic turns on shop, customise and
		// gift, while ShowMissions turns on everything except gift.
		if(state)
		{
			// Always hidden at first, but might activate some buttons
			if(buttonState == PreGameButtonState.Hide) 
			{
				buttonShop.gameObject.SetActive(false);
				buttonCustomise.gameObject.SetActive(false);
				buttonGift.gameObject.SetActive(false); 
				buttonWheel.gameObject.SetActive(false);
				buttonDailyMissions.gameObject.SetActive(false);
			}
			else if(buttonState == PreGameButtonState.ShowBasic)
			{
				buttonShop.gameObject.SetActive(true);
				buttonCustomise.gameObject.SetActive(true);
				buttonGift.gameObject.SetActive(true);
				buttonWheel.gameObject.SetActive(false);
				buttonDailyMissions.gameObject.SetActive(false);
			}
			else if(buttonState == PreGameButtonState.ShowGift)
			{
				buttonShop.gameObject.SetActive(false);
				buttonCustomise.gameObject.SetActive(false);
				buttonGift.gameObject.SetActive(true);
				buttonWheel.gameObject.SetActive(false);
				buttonDailyMissions.gameObject.SetActive(false);
			}
			else if(buttonState == PreGameButtonState.ShowWheel)
			{
				buttonShop.gameObject.SetActive(true);
				buttonCustomise.gameObject.SetActive(true);
				buttonGift.gameObject.SetActive(false);
				buttonWheel.gameObject.SetActive(true);
				buttonDailyMissions.gameObject.SetActive(false);
			}
			else if(buttonState == PreGameButtonState.ShowMissions)
			{
				buttonShop.gameObject.SetActive(true);
				buttonCustomise.gameObject.SetActive(true);
				buttonGift.gameObject.SetActive(false);
				buttonWheel.gameObject.SetActive(true);
				buttonDailyMissions.gameObject.SetActive(true);
			}
		}

		if(instant)
		{
			buttonsCanvasGroup.alpha = state ? 1f : 0f;
		}
		else
		{
			// Non-instant fades here always take half a second.
			buttonsCanvasGroup.alphaTo(0.5f, state ? 1f : 0f);
		}
		buttonsCanvasGroup.blocksRaycasts = state;
		buttonsCanvasGroup.interactable = state;

		if(UIArrowMenuController.inst != null) UIArrowMenuController.inst.Show(state);

		// Point out the shop when it has not been viewed for a while and there are coins to spend
		if(state)
		{
			// For example, three hours since the last shop view with 80 coins enables the
			// animator, while exactly two hours or exactly 75 coins does not, since both tests are
			// strict. The game is saved whenever the hint turns on.
			spriteAnimator.enabled = GM.inst.currentSaveData.LastShopViewInHours() > 2 && GM.inst.currentSaveData.coins > 75;
			if(spriteAnimator.enabled) GM.inst.SaveGame(true, false);
		}
	}

	public void SetCustomisationImages()
	{
		imageCustomiseTheme.sprite = TM.inst.GetCurrentThemeSprite();
		// The Digby icon is only refreshed while a primary player exists; otherwise the old sprite
		// stays.
		if(Digger_Player.PrimaryPlayer != null) imageCustomiseDigby.sprite = Digger_Player.PrimaryPlayer.skinIcon;
	}
	
	void ShowSwipeIntro(bool state)
	{
		// This half-second fade also gates Update, which only starts a game once this group's
		// alpha is exactly 1.
		tapCanvasGroup.alphaTo(0.5f, state ? 1f : 0f);
	}

	void Update()
	{
		// Nothing below runs while the panel is not selected, including the gem timer.
		if(!selected) return;
		// A swipe start needs the level in PreGame and the tap prompt fully faded in, so a release
		// during the fade is ignored.
		if(LM.inst.currentState == LevelState.PreGame && tapCanvasGroup.alpha == 1 && SprocketInputModule.inst.interfaceBinding.MoveDown.WasReleased)
		{
			OnClickedStartGame();
		}

		if(currentLogoState == LogoState.Half)
		{
			// PingPong gives a pulse from 0.3 to 1.3; for example, at Time.time 0.2 PingPong
			// returns 0.5, giving 0.8.
			float val = Mathf.PingPong(Time.time * 2.5f, 1f) + 0.3f;
			tapToBeginCanvas.alpha = val;
			tapCanvasGroup.blocksRaycasts = tapCanvasGroup.interactable = tapCanvasGroup.alpha == 1;
		}

		// The gem bonus is polled every tenth frame. The first poll with the bonus active fades
		// the icon in, later polls update the countdown fill, and the first poll after it ends
		// fades the icon out.
		if(Time.frameCount % 10 == 0)
		{
			if(GM.inst.currentSaveData.IsGemBonusActive())
			{
				if(!dblGemsIconActive)
				{
					dblGemsIconActive = true;
					dblGemCanvas.SetCanvas(true, 0.5f);
				}
				else
				{
					// If GetGemBonusTimeLeft returned 0.25, the fill would be 0.75.
					dblGemCountdown.fillAmount = 1.0f - GM.inst.currentSaveData.GetGemBonusTimeLeft();
				}
			}
			else
			{
				if(dblGemsIconActive)
				{
					dblGemsIconActive = false;
					dblGemCanvas.SetCanvas(false, 0.3f);
				}
			}
		}
	}

	// WHATSNEW
	protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);

		_root.SetActive(true);
		SetCustomisationImages();

		// Tutorial overlays from a previous visit are cleared before the checks below may turn one
		// back on.
		if(canvasTutorialCards.activeSelf) canvasTutorialCards.SetActive(false);
		if(canvasTutorialGift.activeSelf) canvasTutorialGift.SetActive(false);
		if(giftButtonTutorialBlocker.activeSelf) giftButtonTutorialBlocker.SetActive(false);
		if(cardsButtonTutorialBlocker.activeSelf) cardsButtonTutorialBlocker.SetActive(false);

		digBotsNotification.SetNumber(DBM.inst.GetCountOfAllBotsFull());

		// Don't show tap to start on FIRST Run, as gift is always there
		if(GM.inst.currentSaveData.NumRuns == 1 && !GM.inst.currentSaveData.HasReceivedAnyCards())
		{
			tapCanvasGroup.gameObject.SetActive(false);
		}
		else if(!tapCanvasGroup.gameObject.activeInHierarchy)
		{
			// The prompt is only reactivated when hidden, and reactivating it also marks the panel
			// ready to start.
			tapCanvasGroup.gameObject.SetActive(true);

			// Block for tutorial
			readyToStart = true;
		}

		// Second run only, after the gift tutorial and before the deck tutorial: TUTORIAL_05 opens
		// over the cards button and the menu buttons hide. The flag is set right away, so this
		// shows at most once.
		if(GM.inst.currentSaveData.NumRuns == 2 && !GM.inst.currentSaveData.seenForceAbilityDeckTutorial && GM.inst.currentSaveData.seenForceShowGiftTutorial)
		{
			Panel_Tutorial.inst.Populate("TUTORIAL_05", DismissedForceAbilityDeckTutorial, 4f, 110f, true, -125f);
			GM.inst.currentSaveData.seenForceAbilityDeckTutorial = true;

			Panel_CardInventory.inst.fingerSwipeAnim.SetActive(true);

			cardsButtonTutorialBlocker.SetActive(true);
			Panel_Tutorial.inst.ShowArrow_Cards(true);
			canvasTutorialCards.SetActive(true);
			SetButtonsCanvas(false);
		}
		else if(forceShowFirstButtons)
		{
			forceShowFirstButtons = false;
			buttonsCanvasGroup.SetCanvas(true, 1f);
			if(UIArrowMenuController.inst != null) UIArrowMenuController.inst.Show(true);
		}
		// WHATSNEW
		missionNotification.SetNumber(MM.inst.NumMissionsComplete());

	}

	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);
		// _root is hidden with focus and shown again in OnGainedFocus.
		_root.SetActive(false);
	}

	public void OnClickedSettings() { 	Panel_Settings.inst.FocusOnThis(); }
	public void SetDigBotsNotifications()
	{
		digBotsNotification.SetNumber(DBM.inst.GetCountOfAllBotsFull());
		
		// Trigger the error image to show
		UIArrowMenuController.inst.Populate(UIArrowMenuController.inst.isOpen);
	}
	public void OnClickedCards() { Panel_CardInventory.inst.ShowCards(); }
	public void OnClickedShop() { 		Panel_Shop.inst.FocusOnThis(); }
	public void OnClickedCustomise() { 	Panel_Customisation.inst.FocusOnThis(); }

	public void OnClickedGift()
	{
		// Opening the gift restarts the wait: nextGiftTime becomes now plus
		// FREEGIFT_FREQUENCY_MINUTES, so a value of 60 would set it one hour ahead.
		if(GM.inst.currentSaveData.FreeGiftAvailable)
		{
			GiftPack freeGift = CardM.inst.GetSmallPack();
			GM.inst.currentSaveData.LogShopEvent(ShopEvent.FreeGift);
			Panel_GiftPackAward.inst.OpenGift(freeGift);
			GM.inst.currentSaveData.nextGiftTime = GM.inst.GetNowTime().Add(System.TimeSpan.FromMinutes(GM.inst.FREEGIFT_FREQUENCY_MINUTES));	
		}
		else
		{
			Debug.LogWarning("There is currently no gift available");
		}
	}
	public void OnClickedWheel() { 		Panel_Wheel.inst.FocusOnThis(); }
	public void OnClickedStartGame()
	{
		// In practice mode a start is refused until Show_Now or OnGainedFocus sets readyToStart.
		if(GM.inst.forcePracticeMode && !readyToStart) return;
		CM.inst.SetDumbCam(false);

		// Until the forced cards tutorial has been seen, a start with both an empty loadout slot
		// and a usable card is held back for TUTORIAL_04. Its dismiss callback marks the tutorial
		// seen and calls this method again, which then passes straight through. With zero empty
		// slots or zero valid cards, the start goes ahead and the tutorial stays unseen.
		if(!GM.inst.currentSaveData.seenForcedCardsTutorial)
		{
			int numEmpty = GM.inst.currentSaveData.GetNumberOfEmptyLoadoutSlots();
			int numValid = GM.inst.currentSaveData.GetNumberOfValidCardsInCollection();
			if(numEmpty > 0 && numValid > 0) 
			{
				Panel_Tutorial.inst.Populate("TUTORIAL_04", DismissedForcedCardsTutorial, 3f, -150, false, -125f);
				return;
			}
		}

		SM.inst.PlaySFX(SFXType.UI_TAP_START);

		UICardSlotManager.inst.SetCanvasInteraction(false);
		
		StartCoroutine(LM.inst.PreGameProcess());
	}

	void DismissedForcedCardsTutorial()
	{
		GM.inst.currentSaveData.seenForcedCardsTutorial = true;
		OnClickedStartGame();
	}
	
	public void OnClickedMissions() { 	Panel_Missions.inst.FocusOnThis(); }

	#region Logo
	public void Show_Logo(LogoState state, bool forceBackOn = false)
	{
		// SetDumbCam(true) is only called while the camera is enabled; OnClickedStartGame calls
		// SetDumbCam(false).
		if(CM.inst.theCamera.enabled) CM.inst.SetDumbCam(true);
		StartCoroutine(Show_Now(state, forceBackOn));
	}

	IEnumerator Show_Now(LogoState state, bool forceBackOn)
	{
		// Every step records the state for Update's pulse, blocks starting, hides the missions
		// finger and resets the button state, so each branch below starts from Hide. Logo raycasts
		// are only blocked in the Show state.
		currentLogoState = state;
		readyToStart = false;
		logoCanvasGroup.blocksRaycasts = state == LogoState.Show;

		// WHATSNEW
		tutorialFingerMissions.SetActive(false);

		buttonState = PreGameButtonState.Hide;
		blockSettings = false;

		// Leave logo for the credits moment
		if(state == LogoState.Show)
		{
			// Show resets to the default palette and shrinks the logo so it can bounce in from
			// zero.
			SetBackgroundColor(true);
			logoRect.localScale = Vector3.zero;
			logoCanvas.alpha = 0;
			ShowSwipeIntro(false);
			starBurst.Show(true);

			if(forceBackOn) back.color = colorFull;
			logoRoot.SetActive(true);
			back.ColorTo(0.5f, colorFull);
			// A 0.3 second hold lets the backdrop fade begin before any card discard.
			float t = 0.3f;
			while(t > 0)
			{
				t -= Time.deltaTime;
				yield return null;
			}
			
			// Do the inbetween anim
			if(CardM.inst.HasCardsToDiscard())
			{
				// blockSettings stays true for as long as the discard runs.
				blockSettings = true; // WHATSNEW
				UICardSlotManager.inst.Dissolve();
				while(UICardSlotManager.inst.isDiscarding) 
				{
					yield return null;
					blockSettings = true; // WHATSNEW
				}
			}

			starBurst.Flash();

			Go.to(logoRect, 1, new GoTweenConfig().scale(Vector3.one).setEaseType(GoEaseType.BounceOut));
			logoCanvas.alphaTo(0.6f, 1);
			SM.inst.PlaySFX(SFXType.UI_MAIN_LOGO);
			// The logo is held for two seconds when an update message is due, otherwise for one.
			t = GM.inst.showUpdateMessage ? 2 : 1;

			while(t > 0)
			{
				t -= Time.deltaTime;
				yield return null;
			}

			// The loading icon appears on the first waiting frame and spins on later ones at 25
			// degrees per unscaled second, so it keeps turning when time is scaled. It is hidden
			// once processing ends.
			while(!GM.inst.finishedProcessingAndroid)
			{
				if(!loadingIcon.gameObject.activeSelf) 
				{
					loadingIcon.gameObject.SetActive(true);
				}
				else
				{
					loadingIcon.Rotate(Vector3.forward, Time.unscaledDeltaTime * 25);
				}

				yield return null;
			}

			if(loadingIcon.gameObject.activeSelf) loadingIcon.gameObject.SetActive(false);

			// WHATSNEW
			if(GM.inst.showUpdateMessage)
			{
				Debug.Log("Showing whats new");
				MusicM.inst.SwitchState(MusicState.Menu);
				Panel_WhatsNew.inst.Populate();

				// The coroutine stays here until showUpdateMessage turns false.
				while(GM.inst.showUpdateMessage)
				{
					yield return null;
				}
			}
		}
		else if(state == LogoState.Half)
		{
			MusicM.inst.SwitchState(MusicState.Menu);
			// Half waits for any discard started by Show to finish before fading the backdrop to
			// half alpha.
			while(UICardSlotManager.inst.isDiscarding) 
			{
				yield return null;
				blockSettings = true; // WHATSNEW
			}
			blockSettings = false; // WHATSNEW
			back.ColorTo(0.5f, colorHalf);

			// Cards only count from the second run on; for example, run 1 with cards still gives
			// Hide.
			bool receivedCards = (GM.inst.currentSaveData.HasReceivedAnyCards() && GM.inst.currentSaveData.NumRuns > 1); // WHATSNEW
			// With cards received and the gift tutorial seen, the card slots show unless run 5 or
			// later still lacks the drill bot tutorial.
			if(receivedCards)
			{
				if(GM.inst.currentSaveData.seenForceShowGiftTutorial)
				{
					// WHATSNEW
					if(GM.inst.currentSaveData.seenFirstDrillBotTutorial || GM.inst.currentSaveData.NumRuns < 5) UICardSlotManager.inst.Show(true); 				
				}
			}

			// WHATSNEW
			buttonState = receivedCards ? PreGameButtonState.ShowBasic : PreGameButtonState.Hide;
			
			// FIRSTRUN
			if(GM.inst.currentSaveData.NumRuns == 1 && !GM.inst.currentSaveData.HasReceivedAnyCards())
			{
				// First run without cards: the gift tutorial opens and the coroutine waits for the
				// panel to be selected again. The later cases are tried in order. For example, run
				// 6 without the drill bot tutorial takes that case instead of the wheel one, and
				// run 3 ends in the plain NumRuns > 1 case.
				Panel_Tutorial.inst.Populate("TUTORIAL_01", DismissedFirstGiftTutorial, 4f, -175, false, -125);

				// Block here as we need the press of the tutorial to continue
				while(!selected) yield return null;
			} 
			// Always give free card and show gift button, but show finger
			else if(GM.inst.currentSaveData.NumRuns == 2 && !GM.inst.currentSaveData.seenForceShowGiftTutorial)
			{
				// nextGiftTime is put ten minutes in the past while the gift tutorial runs, then
				// reset to now once the panel is selected again.
				GM.inst.currentSaveData.nextGiftTime = GM.inst.GetNowTime().Subtract(System.TimeSpan.FromMinutes(10));
				buttonState = PreGameButtonState.ShowGift;
				// Instant
				giftButtonTutorialBlocker.SetActive(true); 
				Panel_Tutorial.inst.Populate("TUTORIAL_02", DismissedFirstGiftTutorial, 5f, 72f, true, -185);
				Panel_Tutorial.inst.ShowArrow_Gift(true); 
				canvasTutorialGift.SetActive(true);

				// Need to show root so arrow menu can be fished
				_root.SetActive(true);

				// It's only a tutorial button that say shows
				SetButtonsCanvas(true,false);

				while(!selected) yield return null;

				// Reset
				GM.inst.currentSaveData.nextGiftTime = GM.inst.GetNowTime();
			}
			else if(GM.inst.currentSaveData.NumRuns > 3 && !GM.inst.currentSaveData.seenFirstDrillBotTutorial)
			{
				// Runs 4 and up take this case until the drill bot tutorial is seen; its dismiss
				// callback grants the first bot.
				buttonState = PreGameButtonState.Hide;
				UICardSlotManager.inst.Move_Instant(true);
				UIArrowMenuController.inst.Show(false); // So that the cannot be tapped
				Panel_Tutorial.inst.Populate("TUTORIAL_06", DismissedFirstDrillBotTutorial, 5f, -150f, true, -90f);
				Panel_Tutorial.inst.ShowArrow_Gift(true);
				// WHATSNEW TUT
				Panel_Tutorial.inst.SetDigbot(0.5f);
				canvasTutorialDigBot.SetActive(true);

				// Need to show root so arrow menu can be fished
				_root.SetActive(true);

				// It's only a tutorial button that say shows
				SetButtonsCanvas(true,false);

				while(!selected) yield return null;
			}
			else if(GM.inst.currentSaveData.NumRuns > 4)
			{
				// Force show Wheel tutorial
				if(!GM.inst.currentSaveData.seenFirstWheelTutorial)
				{
					// The canvas is shown with every button off, and the wheel button is switched
					// on by hand afterwards. That order matters, since SetButtonsCanvas in Hide
					// would turn it off again.
					buttonState = PreGameButtonState.Hide;
					SetButtonsCanvas(true,false);
					UICardSlotManager.inst.Move_Instant(true);
					wheelButtonTutorialBlocker.SetActive(true); 
					Panel_Tutorial.inst.Populate("TUTORIAL_07", DismissFirstWheel, 5f, 72f, true, -185);
					Panel_Tutorial.inst.ShowArrow_Wheel(true); 
					canvasTutorialGift.SetActive(true);
					buttonWheel.gameObject.SetActive(true);
				}
				// Force show missions finger
				else if (!GM.inst.currentSaveData.seenFirstMissionTutorial)
				{
					tutorialFingerMissions.SetActive(true);

					// Show wheel and mission
					buttonState = PreGameButtonState.ShowMissions;
					SetButtonsCanvas(true, false);
				}
				else
				{
					// Show wheel and mission
					buttonState = PreGameButtonState.ShowMissions;
					SetButtonsCanvas(true, false);
				}
				_root.SetActive(true); // needs to be active for the above arrow animationss
			}
			// WHATSNEW
			else if(GM.inst.currentSaveData.NumRuns > 1)
			{
				SetButtonsCanvas(true,false);
			}

			// Wait before going into game
			float t = 1f;
			while(t > 0)
			{
				t -= Time.deltaTime;
				yield return null;
			}

			// Outside practice mode, starting is allowed from here on; practice mode waits until
			// the swipe prompt begins fading in.
			if(!GM.inst.forcePracticeMode) readyToStart = true;

			// Done after the run
			if(GM.inst.currentSaveData.NumRuns > 0 && UIArrowMenuController.inst != null) 
			{
				UIArrowMenuController.inst.Show(true);
				UIArrowMenuController.inst.Populate(UIArrowMenuController.inst.isOpen);
			}

			// Before any run, the Digby canvas, message and language button fade in one after
			// another. Each wait matches the previous fade, about 1.35 seconds in total.
			if(GM.inst.currentSaveData.NumRuns == 0 && !GM.inst.forcePracticeMode)
			{
				digbyCanvas.gameObject.SetActive(true);
				digbyCanvas.alphaTo(0.5f, 1);

				t = 0.5f;
				while(t > 0)
				{
					t -= Time.deltaTime;
					yield return null;
				}

				digbyMessage.alphaTo(0.5f, 1);

				t = 0.5f;
				while(t > 0)
				{
					t -= Time.deltaTime;
					yield return null;
				}

				digbyLanguageButton.SetCanvas(true, 0.35f);

				t = 0.35f;
				while(t > 0)
				{
					t -= Time.deltaTime;
					yield return null;
				}
			}

			ShowSwipeIntro(true);

			if(GM.inst.forcePracticeMode) readyToStart = true;
		}
		else
		{
			// Any other state fades the backdrop, logo, Digby parts, prompt and buttons out
			// together. It then waits one second so the tweens finish before the objects are
			// deactivated.
			back.ColorTo(0.5f, colorFade);
			
			Go.to(logoRect, 0.3f, new GoTweenConfig().scale(Vector3.zero));
			logoCanvas.alphaTo(0.3f, 0);
			if(digbyCanvas.alpha > 0)
			{
				digbyCanvas.alphaTo(0.3f, 0);
				digbyMessage.alphaTo(0.2f, 0);
			}
			if(digbyLanguageButton.alpha > 0)
			{
				digbyLanguageButton.SetCanvas(false, 0.2f);
			}

			ShowSwipeIntro(false);
			SetButtonsCanvas(false);

			starBurst.Show(false);
			float t = 1.0f;
			while(t > 0)
			{
				t -= Time.deltaTime;
				yield return null;
			}
			digbyCanvas.gameObject.SetActive(false);
			logoRoot.SetActive(false);
		}
		yield return null;
	}

	void DismissedFirstGiftTutorial()
	{
		// Shared by TUTORIAL_01 and TUTORIAL_02; only the run-2 case marks the gift tutorial seen,
		// and both open the gift and show the basic buttons.
		if(GM.inst.currentSaveData.NumRuns == 2 && !GM.inst.currentSaveData.seenForceShowGiftTutorial)
		{
			GM.inst.currentSaveData.seenForceShowGiftTutorial = true;
		}
		
		OnClickedGift(); 
		buttonState = PreGameButtonState.ShowBasic;
		SetButtonsCanvas(true,false);
	}

	/// <summary>
	/// Held true while a card discard runs during Show_Now, and cleared once Half sees the discard
	/// done.
	/// </summary>
	public bool blockSettings;
	public void DismissedForceAbilityDeckTutorial()
	{
		// OnGainedFocus sets this flag when it opens TUTORIAL_05, so from there this block is
		// skipped and only forceShowFirstButtons and the cards panel take effect.
		if(!GM.inst.currentSaveData.seenForceAbilityDeckTutorial)
		{
			GM.inst.currentSaveData.seenForceAbilityDeckTutorial = true;
			Panel_CardInventory.inst.fingerSwipeAnim.SetActive(true);
		}
		forceShowFirstButtons = true;
		OnClickedCards(); 
	}

	/// <summary>
	/// Consumed and cleared by the next OnGainedFocus.
	/// </summary>
	public bool forceShowFirstButtons;

	void DismissedFirstDrillBotTutorial()
	{
		// WHATSNEW TUT - Currently covered by starting new game
		if(!GM.inst.currentSaveData.seenFirstDrillBotTutorial)
		{
			GM.inst.currentSaveData.seenFirstDrillBotTutorial = true;
			// WHATSNEW TUT
			GM.inst.currentSaveData.maxBotCount = 1;
			GM.inst.currentSaveData.metresTravelledOnCurrentBotLevel = 0;
			canvasTutorialDigBot.SetActive(false);
			Panel_Tutorial.inst.SetDigbot(0);
			UIArrowMenuController.inst.Show(true);

			DBM.inst.AddNewDigBot();
			Panel_Digbots.inst.FocusOnThis();
		}
	}

	void DismissFirstWheel()
	{
		// Marks the wheel tutorial seen, opens the wheel panel and prepares the missions buttons
		// and finger; repeat calls do nothing.
		if(!GM.inst.currentSaveData.seenFirstWheelTutorial)
		{
			GM.inst.currentSaveData.seenFirstWheelTutorial = true;
			UIArrowMenuController.inst.Show(false);
			Panel_Wheel.inst.FocusOnThis();
			buttonState = PreGameButtonState.ShowMissions;
			SetButtonsCanvas(true, false);
			tutorialFingerMissions.SetActive (true); // Turn off in on show
		}
	}

	#endregion

	#region Timers

	[Header("DBL GEM Timer")]
	public CanvasGroup dblGemCanvas;
	public Image dblGemCountdown;
	/// <summary>
	/// Tracks whether Update has already faded the icon in, so each fade runs once per change.
	/// </summary>
	public bool dblGemsIconActive;
	
	IEnumerator DeactivateDblGems()
	{
		// After any discard, the icon blinks through seven 0.15 second steps, about 1.05 seconds,
		// then fades out over 0.3 seconds. Unscaled time keeps the blink pace when Time.timeScale
		// changes.
		dblGemCanvas.alpha = 1.0f;
		while(UICardSlotManager.inst.isDiscarding) yield return null;

		float t = 0.15f;
		while(t > 0) { t -= Time.unscaledDeltaTime; yield return null; }
		dblGemCanvas.alpha = 0.0f;

		t = 0.15f;
		while(t > 0) { t -= Time.unscaledDeltaTime; yield return null; }
		dblGemCanvas.alpha = 1.0f;

		t = 0.15f;
		while(t > 0) { t -= Time.unscaledDeltaTime; yield return null; }
		dblGemCanvas.alpha = 0.0f;

		t = 0.15f;
		while(t > 0) { t -= Time.unscaledDeltaTime; yield return null; }
		dblGemCanvas.alpha = 1.0f;

		t = 0.15f;
		while(t > 0) { t -= Time.unscaledDeltaTime; yield return null; }
		dblGemCanvas.alpha = 0.0f;
		
		t = 0.15f;
		while(t > 0) { t -= Time.unscaledDeltaTime; yield return null; }
		dblGemCanvas.alpha = 1.0f;
		
		t = 0.15f;
		while(t > 0) { t -= Time.unscaledDeltaTime; yield return null; }
		dblGemCanvas.alpha = 0.0f;

		dblGemCanvas.SetCanvas(false, 0.3f);
		yield return null;
	}

	#endregion
}
