/*
 * Drives the customisation panel through TestGame's scripted commands ("click", "swipe", "wait",
 * "screen") and checks the outcome in three places: the rendered screen text, live scene objects
 * such as Digger_Player and TM.inst, and the save file or TestGame.Save. Each test starts a fresh
 * game from a save JSON, opens the panel with the shared Open command and waits a second before
 * acting. Commands in one Run call execute in order, and later checks in a test depend on
 * purchases or selections made earlier in that test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CustomisationTests
{
	/// <summary>
	/// Every test runs this command before it touches Panel_Customisation.
	/// </summary>
	const string Open = "click Panel_PreGame.OnClickedCustomise";

	[Fact]
	public void SwipeSelectBuyThemeRandomAndFilter()
	{
		TestGame.Start("{\"coins\":600,\"level\":3,\"ownedPSkins\":[0,2]}");
		// A right-to-left swipe starting at y 1500 moves that band one entry forward, which lands
		// on Shoveller.
		TestGame.Run(Open, "wait 1", "swipe 800 1500 200 1500", "wait 1");
		Assert.Contains("playerNameText/targetLabel \"Shoveller\"", TestGame.Run("screen"));

		TestGame.Run("click Panel_Customisation.OnClickedSelectPlayer", "wait 0.1");
		Assert.Equal(PlayerSkin.Shoveller, Digger_Player.PrimaryPlayer.skinType);
		// Selecting must change the existing player's skin rather than spawn a second
		// Digger_Player.
		Assert.Single(Object.FindObjectsOfType<Digger_Player>());
		Assert.Contains("\"currentPSkin\":2,", TestGame.SaveFile());

		// One step past Shoveller is Aviator. Buying it costs 500 here (600 to 100), adds skin 3
		// to the owned list and also makes it the current skin.
		TestGame.Run("click Panel_Customisation.CycleDirectionSkin 1", "click Panel_Customisation.OnClickedBuyPlayer", "wait 0.1");
		string save = TestGame.SaveFile();
		Assert.Contains("\"coins\":100,", save);
		Assert.Contains("\"currentPSkin\":3,", save);
		Assert.Contains("\"ownedPSkins\":[0,2,3]", save);
		Assert.Equal(PlayerSkin.Aviator, Digger_Player.PrimaryPlayer.skinType);

		TestGame.Run("click Panel_Customisation.CycleDirectionTheme 2", "click Panel_Customisation.OnClickedSelectTheme");
		Assert.Equal(ThemeTypes.Ice, (ThemeTypes)TM.inst.currentIndex);
		Assert.Equal(TM.inst.GetTheme(ThemeTypes.Ice).backgroundColor, CM.inst.theCamera.backgroundColor);
		Assert.Contains("\"currentTheme\":2,", TestGame.SaveFile());
		// The save is at level 3, so the theme one step past Ice, which unlocks at level 5, shows
		// its unlock level instead.
		Assert.Contains("lockedThemeLevel/targetLabel \"Unlocks at level 5\"", TestGame.Run("click Panel_Customisation.CycleDirectionTheme 1", "screen"));

		// Cycling by 10 stops on the last entry, the Random slot, so selecting it sets
		// shuffleTheme.
		TestGame.Run("click Panel_Customisation.CycleDirectionTheme 10", "click Panel_Customisation.OnClickedSelectTheme");
		Assert.Contains("\"shuffleTheme\":true", TestGame.SaveFile());

		// Aviator was bought above, so the first mode switch shows the Available list starting at
		// Mrs Digby.
		string screen = TestGame.Run("click Panel_Customisation.OnClicked_SwitchMode", "wait 0.5", "screen");
		Assert.Contains("modeText/targetLabel \"Available\"", screen);
		Assert.Contains("playerNameText/targetLabel \"Mrs Digby\"", screen);
		Assert.Contains("trailNameText/targetLabel \"Stars\"", screen);
	}

	[Fact]
	public void SwipeMovesTheCarouselOfTheBandItStartsIn()
	{
		TestGame.Start();
		Panel_Customisation panel = Panel_Customisation.inst;

		TestGame.Run(Open, "wait 1", "swipe 800 1160 200 1160", "wait 1");
		// selectedIndex holds one entry per band, and the swipe's starting y picks the band: 1160
		// moves the second, 1140 just below it moves the third, and 760 moves the first.
		Assert.Equal(new[] { 0, 1, 0 }, panel.selectedIndex);
		TestGame.Run("swipe 800 1140 200 1140", "wait 1");
		Assert.Equal(new[] { 0, 1, 1 }, panel.selectedIndex);
		TestGame.Run("swipe 800 760 200 760", "wait 1");
		Assert.Equal(new[] { 1, 1, 1 }, panel.selectedIndex);
		TestGame.Run("click Panel_Customisation.OnClicked_SwitchMode", "wait 0.5", "swipe 800 1160 200 1160", "wait 1");
		Assert.Equal(1, panel.selectedIndex[1]);
	}

	[Fact]
	public void EachFilterModeRebuildsTheListsWithWhatItShows()
	{
		TestGame.Start("{\"ownedPSkins\":[0,2],\"ownedPTrails\":[0,1]}");
		TestGame.Run(Open, "wait 1");
		string[] expected =
		{
			"Aviator MrsDigby Lightning OneMoreJump Random|Rainbow Bubbles Flame Random",
			"Lightning Random|Bubbles Random",
			"Default Shoveller Random|None Stars Random",
			"Default Shoveller Aviator MrsDigby Lightning OneMoreJump Random|None Stars Rainbow Bubbles Flame Random",
		};
		// Each click moves to the next filter mode. The first shows only unowned items, the third
		// only owned ones, and the fourth the full list, and every list ends in a Random entry.
		foreach (string lists in expected)
		{
			TestGame.Run("click Panel_Customisation.OnClicked_SwitchMode", "wait 0.5");
			Panel_Customisation panel = Panel_Customisation.inst;
			Assert.Equal(lists, string.Join(" ", panel.spawnedPlayerPreviews.Select(p => p.skinType)) + "|" + string.Join(" ", panel.spawnedTrailPreviews.Select(p => p.trailType)));
		}
	}

	[Fact]
	public void BuyIsRefusedForRandomAndWithoutEnoughCoins()
	{
		TestGame.Start("{\"coins\":500}");
		TestGame.Run(Open, "wait 1", "click Panel_Customisation.CycleDirectionSkin 10", "click Panel_Customisation.OnClickedBuyPlayer");
		Panel_Customisation panel = Panel_Customisation.inst;
		// Cycling by 10 clamps at the last entry, Random. The skin root sits at (count − 1) ×
		// −playerSpacing, which is −6 spacings for the seven skins, while the theme root stays at
		// 0.
		Assert.Equal((0f, (panel.spawnedPlayerPreviews.Count - 1) * -panel.playerSpacing), (panel.themePreviewRoot.localPosition.x, panel.playerPreviewRoot.localPosition.x));
		Assert.Equal(500, TestGame.Save.coins);
		Assert.Equal(new[] { 0 }, TestGame.Save.ownedPSkins);

		// From Random (index 6), five steps back is index 1, Shoveller. Its 500-coin price empties
		// the 500-coin wallet exactly.
		TestGame.Run("click Panel_Customisation.CycleDirectionSkin -5", "click Panel_Customisation.OnClickedBuyPlayer");
		Assert.Equal(0, TestGame.Save.coins);
		Assert.True(TestGame.Save.DoesOwnSkin(PlayerSkin.Shoveller));

		// With 0 coins the Aviator purchase is refused and the current skin stays Shoveller.
		TestGame.Run("click Panel_Customisation.CycleDirectionSkin 1", "click Panel_Customisation.OnClickedBuyPlayer", "wait 0.1");
		Assert.False(TestGame.Save.DoesOwnSkin(PlayerSkin.Aviator));
		Assert.Equal(PlayerSkin.Shoveller, TestGame.Save.CurrentPlayerSkin);
		Assert.Equal(PlayerSkin.Shoveller, Digger_Player.PrimaryPlayer.skinType);
	}

	[Fact]
	public void RandomPicksAnotherOwnedSkinAndOnlyUnlockedThemes()
	{
		TestGame.Start("{\"ownedPSkins\":[0,2]}");
		// Random must land on another owned skin; with only skins 0 and 2 owned, that is
		// Shoveller.
		TestGame.Run(Open, "wait 1", "click Panel_Customisation.CycleDirectionSkin 10", "click Panel_Customisation.OnClickedSelectPlayer", "wait 0.1");
		Assert.True(TestGame.Save.shuffleSkin);
		Assert.Equal(PlayerSkin.Shoveller, Digger_Player.PrimaryPlayer.skinType);

		TestGame.Run("click Panel_Customisation.CycleDirectionTheme 10");
		// The theme shuffle is random, so five selections sample it. At this save's level, only
		// themes with levelUnlock 1 may appear.
		for (int i = 0; i < 5; i++)
		{
			TestGame.Run("click Panel_Customisation.OnClickedSelectTheme");
			Assert.Equal(1, TM.inst.GetTheme((ThemeTypes)TM.inst.currentIndex).levelUnlock);
		}
	}
}
