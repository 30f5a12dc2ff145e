/*
 * xUnit tests that drive the game through the TestGame harness and check the pre-game menu,
 * tutorials, run start and save persistence. Each test calls TestGame.Start, optionally with save
 * JSON, and then sends commands such as screen, tap, wait, key and click through Run, which
 * returns text to assert on. State is also read straight from the singletons Panel_PreGame.inst,
 * LM.inst and GM.inst. The last test writes a save, restarts, and compares the fields and the
 * rewritten file.
 */
using System;
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewSaveShowsLogoThenMenuWithWelcomeAndTapPrompt()
	{
		string log = TestGame.Start();
		string screen = TestGame.Run("screen");

		Assert.Contains("SFX UI_MAIN_LOGO", log);
		Assert.Contains("mainCanvasGroup/digbyMessage [alpha 1.00]", screen);
		Assert.Contains("mainCanvasGroup/tapCanvasGroup [alpha 1.00]", screen);
		// On a fresh save the logo stays at Half, and the backdrop alpha is 0.5, compared to three
		// decimal places.
		Assert.Equal(LogoState.Half, Panel_PreGame.inst.currentLogoState);
		Assert.Equal(0.5f, Panel_PreGame.inst.back.color.a, 3);
		Assert.DoesNotContain("buttonsCanvasGroup", screen);
	}

	[Fact]
	public void FirstRunWithNoCardsShowsGiftTutorialAndItsTapOpensTheGift()
	{
		TestGame.Start("{\"numRuns\":1}");

		Assert.Contains("\"Welcome, digger! Here is a free gift to start you off.\"", TestGame.Run("screen"));
		// On a first run with no cards, the gift tutorial text takes the place of the welcome
		// message.
		Assert.DoesNotContain("digbyMessage", TestGame.Run("screen"));

		string log = TestGame.Run("tap", "wait 1");
		Assert.Contains("is a new card!", log);
		Assert.True(Panel_GiftPackAward.inst.selected);
	}

	[Fact]
	public void LaterRunsShowTheButtonsTheirFlagsCallFor()
	{
		// Every tutorial flag is set and the deck holds one card, so the expected state is
		// ShowMissions with the gift button hidden.
		TestGame.Start("{\"numRuns\":7,\"seenForceShowGiftTutorial\":true,\"seenFirstDrillBotTutorial\":true,\"seenFirstWheelTutorial\":true,\"seenFirstMissionTutorial\":true,\"currentDeck\":[{\"uniqueId\":1,\"timeRemaining\":300}]}");

		Assert.Equal(PreGameButtonState.ShowMissions, Panel_PreGame.inst.buttonState);
		Assert.True(Panel_PreGame.inst.buttonWheel.gameObject.activeSelf);
		Assert.True(Panel_PreGame.inst.buttonDailyMissions.gameObject.activeSelf);
		Assert.False(Panel_PreGame.inst.buttonGift.gameObject.activeSelf);
		Assert.Contains("_root/mainCanvasGroup/buttonsCanvasGroup [alpha 1.00]", TestGame.Run("screen"));
	}

	[Fact]
	public void MoveDownStartsARunThatIsCountedAndSaved()
	{
		TestGame.Start();
		string log = TestGame.Run("key MoveDown", "wait 1");

		Assert.Contains("SFX UI_TAP_START", log);
		Assert.Equal(LevelState.Playing, LM.inst.currentState);
		Assert.Contains("\"numRuns\":1", TestGame.SaveFile());
		Assert.Contains("\"gamesPlayed\":1", TestGame.SaveFile());
		Assert.Equal(LogoState.Hide, Panel_PreGame.inst.currentLogoState);
	}

	[Fact]
	public void StartWithEmptySlotsAndValidCardsShowsForcedCardsTutorialOnce()
	{
		TestGame.Start("{\"numRuns\":3,\"seenForceShowGiftTutorial\":true,\"currentDeck\":[{\"uniqueId\":1,\"timeRemaining\":300}]}");

		// The deck holds a usable card but no slot is filled, so the start click stops at the
		// tutorial and the level stays in PreGame.
		TestGame.Run("click Panel_PreGame.OnClickedStartGame", "wait 0.5");
		Assert.Contains("\"Put cards in your deck before you dig to use their powers.\"", TestGame.Run("screen"));
		Assert.Equal(LevelState.PreGame, LM.inst.currentState);

		// Tapping the tutorial sets its seen flag and lets the run begin.
		TestGame.Run("tap", "wait 1");
		Assert.True(TestGame.Save.seenForcedCardsTutorial);
		Assert.Equal(LevelState.Playing, LM.inst.currentState);
	}

	[Fact]
	public void SaveWrittenAndLoadedAgainKeepsEveryField()
	{
		TestGame.Start();
		SaveData save = TestGame.Save;
		save.AddCoins(1234);
		save.premiumTokens = 3;
		save.currentLoadout[1] = 5;
		save.currentDeck.Add(new CardData { uniqueId = 5, timeRemaining = 90 });
		save.SetDigBotAdPeriod(30);
		save.SetLastShopViewTime(new DateTime(2026, 1, 2, 3, 4, 5));
		save.LastGeneralAdView = new DateTime(2026, 2, 3);
		save.missionData[(int)MissionType.DigMetres] = new MissionData { level = 2, progress = 40 };
		save.killReasons.Add((int)KillReason.Lava, 2);
		save.opt_shareMode = 1;
		save.gamesPlayedSession = 4;
		// These two times are captured here and compared after the reload, instead of being
		// checked against fixed values.
		DateTime gift = save.nextGiftTime;
		DateTime digBot = save.digBotAdPeriod;
		GM.inst.SaveGame(true, false);
		string written = TestGame.SaveFile();

		// Restart(1) loads the save again, and NotSame confirms that a new SaveData object was
		// built.
		TestGame.Restart(1);
		SaveData loaded = TestGame.Save;
		Assert.NotSame(save, loaded);
		Assert.Equal(1234, loaded.coins);
		Assert.Equal(new[] { -1, 5, -1 }, loaded.currentLoadout);
		Assert.Equal(90, loaded.GetCardData(5).timeRemaining);
		Assert.Equal(gift, loaded.nextGiftTime);
		Assert.Equal(digBot, loaded.digBotAdPeriod);
		Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), loaded.lastShopView);
		Assert.Equal(new DateTime(2026, 2, 3), loaded.LastGeneralAdView);
		Assert.Equal(2, loaded.killReasons.GetCount((int)KillReason.Lava));
		Assert.Equal(ShareMode.Screenshot, loaded.ShareMode);
		// gamesPlayedSession was set to 4 but reads back as 0 after the restart.
		Assert.Equal(0, loaded.gamesPlayedSession);
		Assert.Equal(new[] { 0 }, loaded.ownedPSkins);

		GM.inst.SaveGame(true, false);
		// Saving the reloaded data must give the same file as before, apart from
		// serialisedSaveTime.
		Assert.Equal(Strip(written), Strip(TestGame.SaveFile()));
	}

	static string Strip(string json)
	{
		// Removes the serialisedSaveTime key with its signed integer value and leaves the rest of
		// the text unchanged.
		return System.Text.RegularExpressions.Regex.Replace(json, "\"serialisedSaveTime\":-?[0-9]+", "");
	}
}
