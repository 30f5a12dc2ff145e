/*
 * Exercises pre-game menu parts (the prize wheel, language choice, rate-us prompt, logo animation
 * and small UI widgets) through scripted TestGame commands and through direct calls on their
 * components. The log text returned by Run carries markers such as "SFX ...", "Wheel reward: ..."
 * and "OpenURL: ...", and the tests search these to see what happened. Wheel results are checked
 * both before and after the closing tap, because the reward is counted and handed back only on
 * that tap.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The JSON is left without its closing brace so each test can append fields. It marks the
	/// relevant tutorials as seen and puts card 1 of a one-card deck into the first loadout slot.
	/// </summary>
	const string Menu = "{\"numRuns\":7,\"seenForceShowGiftTutorial\":true,\"seenFirstDrillBotTutorial\":true,\"seenFirstWheelTutorial\":true,\"seenFirstMissionTutorial\":true,\"currentDeck\":[{\"uniqueId\":1,\"timeRemaining\":300}],\"currentLoadout\":[1,-1,-1]";

	[Fact]
	public void WheelSpinTurnsToTheRewardAndATapHandsItBack()
	{
		TestGame.Start(Menu + ",\"createdTokens\":1}");
		TestGame.Run("click Panel_PreGame.OnClickedWheel", "wait 1");

		string log = TestGame.Run("click Panel_Wheel.OnClickedSpin", "wait 15");
		// The log line reads "Wheel reward: Name". Substring(14) drops that 14-character prefix,
		// leaving the enum name that is parsed below.
		string reward = log.Split('\n').First(l => l.StartsWith("Wheel reward: ")).Substring(14).Trim();
		Assert.Contains("SFX UI_WHEEL_TICK", log);
		Assert.Contains("SFX UI_WHEEL_PRIZE_AWARD", log);
		// The spin has ended and played its sounds, but the reward is not counted until the tap.
		Assert.Equal(0, TestGame.Save.rewardsReceivedFromWheel.GetCount((int)System.Enum.Parse<WheelRewards>(reward)));

		TestGame.Run("tap", "wait 1");
		Assert.Equal(1, TestGame.Save.rewardsReceivedFromWheel.GetCount((int)System.Enum.Parse<WheelRewards>(reward)));
		// The saved count is keyed by the reward's integer value written as a string.
		Assert.Contains("\"rewardsReceivedFromWheel\":{\"counts\":{\"" + (int)System.Enum.Parse<WheelRewards>(reward) + "\":1}}", TestGame.SaveFile());
	}

	[Fact]
	public void WheelSlotsWrapAroundAndAMissingRewardFallsBackToSlotZero()
	{
		TestGame.Start();
		WheelDisplayController wheel = Panel_Wheel.inst.wheelDisplay;
		wheel.wheelRewards = Enumerable.Repeat(WheelRewards.UberCard, 8).ToArray();
		wheel.wheelRewards[1] = WheelRewards.Trail;

		// Twenty repeats check that slot 1, the only Trail slot, is the only one ever returned. A
		// reward absent from all eight slots gives slot 0.
		for (int i = 0; i < 20; i++)
		{
			Assert.Equal(1, wheel.GetSlotForReward(WheelRewards.Trail));
		}
		Assert.Equal(0, wheel.GetSlotForReward(WheelRewards.Character));
	}

	[Fact]
	public void CardPackAndSpinAddsTwoTokensBeforeTheTap()
	{
		TestGame.Start(Menu + "}");
		TestGame.Run("click Panel_PreGame.OnClickedWheel", "wait 1");
		WheelDisplayController wheel = Panel_Wheel.inst.wheelDisplay;
		WheelRewards? handed = null;
		wheel.SetSkinPreview(PlayerSkin.Default);
		// SpinNow takes a fixed outcome and a callback that receives the reward.
		wheel.SpinNow(WheelRewards.CardPackAndSpin, r => handed = r);

		TestGame.Run("wait 15");
		// The Menu save sets no createdTokens, yet the count is 3 once the spin ends: the two
		// tokens are added before the tap, while the callback still waits for it.
		Assert.Equal(3, TestGame.Save.GetTokenCount());
		Assert.Null(handed);
		TestGame.Run("tap", "wait 1");
		Assert.Equal(WheelRewards.CardPackAndSpin, handed);
		Assert.True(Panel_Wheel.inst.closeButton.activeSelf);
	}

	[Fact]
	public void LanguageSwitchRepopulatesLabelsDisablesItsButtonAndIsKept()
	{
		TestGame.Start();
		TestGame.Run("click Panel_MissionsDaily.FocusOnThis", "wait 1", "click Panel_MissionsDaily.ForceGoBack", "click Panel_Language.FocusOnThis", "wait 1");
		string english = TestGame.Run("screen");

		// The language is chosen by an integer code. The test expects 82 to select FR, disable the
		// FR button, leave EN enabled and store 82 in opt_language.
		TestGame.Run("click Panel_Language.SetLanguageInt 82");
		Assert.True(Panel_Language.inst.languageButtons.Single(b => b.name == "FR").disabled);
		Assert.False(Panel_Language.inst.languageButtons.Single(b => b.name == "EN").disabled);
		Assert.Equal(82, TestGame.Save.opt_language);

		// The restart keeps the save, so FR has to come back from opt_language.
		TestGame.Restart(1);
		Assert.Equal(SprocketLanguageCode.FR, Language.CurrentLanguage());
		TestGame.Run("click Panel_MissionsDaily.FocusOnThis", "wait 1");
		string french = TestGame.Run("screen");
		Assert.NotEqual(Line(english, "missionName"), Line(french, "missionName"));
	}

	/// <summary>
	/// Returns the first screen line that contains part, or null when none does.
	/// </summary>
	static string Line(string screen, string part)
	{
		return screen.Split('\n').FirstOrDefault(l => l.Contains(part));
	}

	[Fact]
	public void RateUsOkOpensTheStoreAndRemembersCancelOnlyCloses()
	{
		TestGame.Start();
		TestGame.Run("click Panel_RateUs.FocusOnThis", "wait 1");
		// Cancel must log no OpenURL, return to the pre-game panel and leave hasAskedRateUsFixed
		// false.
		Assert.DoesNotContain("OpenURL", TestGame.Run("click Panel_RateUs.OnClicked_Cancel"));
		Assert.True(Panel_PreGame.inst.selected);
		Assert.False(TestGame.Save.hasAskedRateUsFixed);

		TestGame.Run("click Panel_RateUs.FocusOnThis", "wait 1");
		// Ok logs an OpenURL, returns to the pre-game panel and writes hasAskedRateUsFixed to the
		// save file.
		Assert.Contains("OpenURL: ", TestGame.Run("click Panel_RateUs.OnClicked_Ok"));
		Assert.True(Panel_PreGame.inst.selected);
		Assert.Contains("\"hasAskedRateUsFixed\":true", TestGame.SaveFile());
	}

	[Fact]
	public void LogoStepsOneStateAnEventAndStopsAtShowAndHide()
	{
		TestGame.Start();
		LogoContainer logo = Object.FindObjectOfType<LogoContainer>();

		// Three Show clicks end in the Show state but log only two logo sounds, plus a "Logo spin
		// 3" line, and the logo settles at y 3.
		string up = TestGame.Run("click LogoContainer.Show", "click LogoContainer.Show", "click LogoContainer.Show", "wait 1");
		Assert.Equal(LogoState.Show, logo.GetState());
		Assert.Equal(2, up.Split('\n').Count(l => l.StartsWith("SFX UI_MAIN_LOGO")));
		Assert.Contains("Logo spin 3", up);
		Assert.Equal(3f, logo.transform.position.y, 3);

		// Hide mirrors Show: three clicks settle in Hide with two logo sounds, and the logo
		// returns to y 0.
		string down = TestGame.Run("click LogoContainer.Hide", "click LogoContainer.Hide", "click LogoContainer.Hide", "wait 1");
		Assert.Equal(LogoState.Hide, logo.GetState());
		Assert.Equal(2, down.Split('\n').Count(l => l.StartsWith("SFX UI_MAIN_LOGO")));
		Assert.Equal(0f, logo.transform.position.y, 3);
	}

	[Fact]
	public void WidgetsRunInTheFrameLoopOfTheirPanels()
	{
		// With 35 coins saved, the label starts at 10, reads 31 after 0.75 s and stops at 35.
		TestGame.Start("{\"coins\":35,\"opt_shareMode\":0}", 0.1f);
		Text coins = Object.FindObjectOfType<UICurrentCoinDisplayAnimate>().coinLabel;
		Assert.Equal("10", coins.text);
		TestGame.Run("wait 0.75");
		Assert.Equal("31", coins.text);
		TestGame.Run("wait 2");
		Assert.Equal("35", coins.text);
		UICurrentCoinDisplayAnimate display = Object.FindObjectOfType<UICurrentCoinDisplayAnimate>();
		// Calling Setup(50) on a balance of 35 leaves the label at 35 with animation off.
		display.Setup(50);
		TestGame.Run("wait 0.5");
		Assert.Equal(("35", false), (coins.text, display.animate));

		Texture a = new Texture2D(), b = new Texture2D();
		// Two snapshots are fed to the recorder, and the GIF preview must change texture between
		// two 0.04 s waits.
		LM.inst.recorder.snapshots.AddRange(new[] { a, b });
		RawImage gif = Object.FindObjectOfType<UIGifPreview>()._rawImage;
		TestGame.Run("wait 0.04");
		Texture first = gif.texture;
		TestGame.Run("wait 0.04");
		Assert.NotSame(first, gif.texture);

		UIPlatformIcon icon = Object.FindObjectOfType<UIPlatformIcon>();
		// The platform icon, scaler match and Digby sprite must already be set by the panels' own
		// frame loop, with no direct call.
		Assert.Same(icon.platformSprites[1], icon.icon.sprite);
		Assert.Equal(0.6f, Object.FindObjectOfType<UICanvasScaler>()._scaler.matchWidthOrHeight, 3);
		UIDigbyRandomAnimator digby = Object.FindObjectOfType<UIDigbyRandomAnimator>();
		TestGame.Run("wait 6");
		Assert.Contains(digby._image.sprite, digby.lookSprites.Append(digby.blinkSprite));
	}
}
