/*
 * Calls SaveData methods directly, with no UI, to check coin and token balances, the weekly reset
 * and the weekend-deal card set, ad timers, the dig-bot ad period, featured-card lists, card
 * recommendations and the statistics RecordRun accumulates. Each test loads a save JSON, takes
 * TestGame.Save and calls its methods with chosen inputs. Ad checks pass explicit times, so
 * nothing waits. Methods that read the clock themselves are bracketed by DateTime.Now readings
 * taken just before and after the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
	/// <summary>
	/// A serialised reset at DateTime.MaxValue is never reached on load, so saves using it keep
	/// their weekly counters.
	/// </summary>
	static readonly string KeepWeek = "\"serialisedNextWeekReset\":" + DateTime.MaxValue.Ticks;

	/// <summary>
	/// Maps cards to their uniqueCardId so lists can be compared in order.
	/// </summary>
	static int[] Ids(List<Card> cards)
	{
		return cards.Select(c => c.uniqueCardId).ToArray();
	}

	[Fact]
	public void CoinsAreTakenAwayAndClampedAtZeroAndMaxWhereTheSumWraps()
	{
		TestGame.Start(null, 1);
		SaveData save = TestGame.Save;

		// Adding −5 to an empty balance leaves 0, and DeductCoins stops at 0: 70 minus 500 gives
		// 0.
		save.AddCoins(-5);
		Assert.Equal(0, save.coins);
		save.AddCoins(100);
		save.DeductCoins(30);
		Assert.Equal(70, save.coins);
		save.DeductCoins(500);
		Assert.Equal(0, save.coins);

		// Reaching MAX_COINS exactly is kept, but one coin more gives 0.
		save.coins = SaveData.MAX_COINS - 10;
		save.AddCoins(10);
		Assert.Equal(SaveData.MAX_COINS, save.coins);
		save.AddCoins(1);
		Assert.Equal(0, save.coins);
	}

	[Fact]
	public void TokensArePaidFromPremiumFirstThenCreatedAndThePoolsNeverCombine()
	{
		TestGame.Start("{\"premiumTokens\":2,\"createdTokens\":2}", 1);
		SaveData save = TestGame.Save;
		bool premium;

		// A cost of 3 fails and spends nothing even though 2 + 2 tokens exist, because one pool
		// must cover the whole cost.
		Assert.False(save.SpendToken(-3, out premium));
		Assert.Equal((2, 2), (save.premiumTokens, save.createdTokens));
		Assert.True(save.SpendToken(-1, out premium));
		Assert.True(premium);
		// With 1 premium token left, a cost of 2 comes from the created pool (2 to 0), and premium
		// comes out false.
		Assert.True(save.SpendToken(-2, out premium));
		Assert.False(premium);
		Assert.Equal((1, 0), (save.premiumTokens, save.createdTokens));
		Assert.True(save.SpendToken(-1, out premium));
		Assert.True(premium);
		Assert.False(save.SpendToken(-1, out premium));
		Assert.False(premium);
		Assert.Equal((0, 0), (save.premiumTokens, save.createdTokens));
	}

	[Fact]
	public void LoadPastTheWeekResetMovesItToNextMondayMidnightAndClearsTheWeeklyCounters()
	{
		// This save has no serialised week reset, so loading clears the weekly counters and sets a
		// new reset.
		TestGame.Start("{\"currentDeck\":[{\"uniqueId\":1,\"timeUsedThisWeek\":50,\"timeUsedAllTime\":70}],\"currentWeekendDealCards\":[1,2,3],"
			+ "\"timesWatchedAdForWeekendDealThisWeekend\":2,\"timesPurchasedWeekendDealThisWeekend\":1,\"timeSpentPlayingWithFullSlots\":500}", 1);
		SaveData save = TestGame.Save;

		DateTime today = DateTime.Today;
		Assert.Equal(DayOfWeek.Monday, save.nextWeekReset.DayOfWeek);
		Assert.Equal(TimeSpan.Zero, save.nextWeekReset.TimeOfDay);
		Assert.InRange((save.nextWeekReset - today).TotalDays, 1, 7);
		// (dayOfWeek + 6) % 7 counts the days since Monday. A Wednesday (3) gives 2 and adds 5
		// days; a Monday gives 0 and adds 7, hence the range 1 to 7.
		Assert.Equal(today.AddDays(7 - ((int)today.DayOfWeek + 6) % 7), save.nextWeekReset);
		Assert.Equal(0, save.currentDeck[0].timeUsedThisWeek);
		Assert.Equal(70, save.currentDeck[0].timeUsedAllTime);
		Assert.Empty(save.currentWeekendDealCards);
		Assert.Equal((0, 0, 0f), (save.timesWatchedAdForWeekendDealThisWeekend, save.timesPurchasedWeekendDealThisWeekend, save.timeSpentPlayingWithFullSlots));

		save.timesPurchasedWeekendDealThisWeekend = 4;
		// The new reset lies in the future, so after reloading the counter must still be 4.
		GM.inst.SaveGame(true, false);
		TestGame.Restart(1);
		Assert.Equal(4, TestGame.Save.timesPurchasedWeekendDealThisWeekend);
	}

	[Fact]
	public void WeekendSetIsTheThreeMostUsedNonUberCardsThisWeekAndStaysOnceStored()
	{
		TestGame.Start("{" + KeepWeek + ",\"currentDeck\":[{\"uniqueId\":13,\"timeUsedThisWeek\":900},{\"uniqueId\":1,\"timeUsedThisWeek\":50},"
			+ "{\"uniqueId\":2,\"timeUsedThisWeek\":300},{\"uniqueId\":3,\"timeUsedThisWeek\":10},{\"uniqueId\":4,\"timeUsedThisWeek\":200},"
			+ "{\"uniqueId\":5,\"timeUsedAllTime\":5000}]}", 1);
		SaveData save = TestGame.Save;

		// Card 13 has the most weekly use but is left out. The rest rank 2 (300), 4 (200) and 1
		// (50), dropping 3 (10) and 5 (all-time use only), and the result is stored in
		// currentWeekendDealCards.
		Assert.Equal(new[] { 2, 4, 1 }, Ids(save.GetWeekendSet()));
		Assert.Equal(new[] { 2, 4, 1 }, save.currentWeekendDealCards);

		// Once stored, the set is read back rather than worked out again, so card 3 rising to 1000
		// changes nothing.
		save.GetCardData(3).timeUsedThisWeek = 1000;
		Assert.Equal(new[] { 2, 4, 1 }, Ids(save.GetWeekendSet()));

		save.currentWeekendDealCards.Clear();
		// Only cards 1, 2 and 13 remain, leaving two eligible cards.
		save.currentDeck.RemoveAll(d => d.uniqueId > 2 && d.uniqueId != 13);
		List<Card> fewer = null;
		// Runs on a background thread with a 5-second join, so a hang while seeking a third card
		// fails the assertion instead of stalling the run.
		Thread weekend = new Thread(() => fewer = save.GetWeekendSet()) { IsBackground = true };
		weekend.Start();
		Assert.True(weekend.Join(5000));
		Assert.Equal(new[] { 2, 1 }, Ids(fewer));
	}

	[Fact]
	public void AdIntervalsFollowTheirTypeAndEachAdViewSetsTheSharedInterstitialTime()
	{
		TestGame.Start("{\"numRuns\":5}", 1);
		SaveData save = TestGame.Save;
		GM.inst.currentShopInventory = new ShopInventory { timerEGB = 11, timerMCP = 12, timerDBLG = 13, timerRecharge = 14, timerDigBotAd = 15 };

		AdTimerType[] types = { AdTimerType.EndGameBanner, AdTimerType.MediumCardPack, AdTimerType.DoubleGems, AdTimerType.CardRecharge,
			AdTimerType.AutoDigbots, AdTimerType.WeekendDeal, AdTimerType.TimedDblGems, AdTimerType.SpinWheel, (AdTimerType)99 };
		// The first five types read the shop's timers (11–15). WeekendDeal is 1439 and SpinWheel
		// 30, while TimedDblGems and an unknown value give 0.
		Assert.Equal(new[] { 11, 12, 13, 14, 15, 1439, 0, 30, 0 }, types.Select(save.GetAdInterval));

		DateTime t = new DateTime(2026, 3, 6, 20, 0, 0);
		// With no view recorded, the ad is due.
		Assert.True(save.IsAdTimeElapsed(AdTimerType.WeekendDeal, t));
		save.SetLastAdTime(AdTimerType.WeekendDeal, t);
		// 1439 minutes after the view is not yet elapsed, but a full day (1440) is. At 1000
		// minutes, 1439 − 1000 = 439 minutes remain.
		Assert.False(save.IsAdTimeElapsed(AdTimerType.WeekendDeal, t.AddMinutes(1439)));
		Assert.True(save.IsAdTimeElapsed(AdTimerType.WeekendDeal, t.AddDays(1)));
		Assert.Equal(TimeSpan.FromMinutes(439), save.GetTimeToNextAd(AdTimerType.WeekendDeal, t.AddMinutes(1000)));
		// Setting any ad time also sets LastGeneralAdView and sets lastAdRun to the current run
		// count, 5.
		Assert.Equal(t, save.LastGeneralAdView);
		Assert.Equal(5, save.lastAdRun);

		save.NumRuns = 6;
		save.SetLastAdTime(AdTimerType.WeekendDeal, t.AddHours(1));
		Assert.Equal(t.AddHours(1), save.GetLastAdTime(AdTimerType.WeekendDeal));
		Assert.Equal((t.AddHours(1), 6), (save.LastGeneralAdView, save.lastAdRun));
		// A view 30 s ago falls inside the 60 s window; one 2 minutes ago does not.
		Assert.True(save.HasAnyAdBeenWatchedInLastSeconds(60, t.AddHours(1).AddSeconds(30)));
		Assert.False(save.HasAnyAdBeenWatchedInLastSeconds(60, t.AddHours(1).AddMinutes(2)));
	}

	[Fact]
	public void DigBotAdPeriodRestartsWhenExpiredAndExtendsWhenActive()
	{
		TestGame.Start(null, 1);
		SaveData save = TestGame.Save;

		DateTime before = DateTime.Now;
		// With no period running, the end becomes now plus 30 minutes. Buckets can be auto-emptied
		// before that end but not at it.
		save.SetDigBotAdPeriod(30);
		DateTime after = DateTime.Now;
		DateTime end = save.digBotAdPeriod;
		Assert.InRange(end, before.AddMinutes(30), after.AddMinutes(30));
		Assert.True(save.CanAutoEmptyBucket(before.AddMinutes(29)));
		Assert.False(save.CanAutoEmptyBucket(after.AddMinutes(30)));

		// While the period is active, a new one extends the current end by 15 minutes instead of
		// starting from now. serialisedDigBotAdPeriod holds the end as ToBinary.
		save.SetDigBotAdPeriod(15);
		Assert.Equal(end.AddMinutes(15), save.digBotAdPeriod);
		Assert.Equal(save.digBotAdPeriod.ToBinary(), save.serialisedDigBotAdPeriod);

		// An end two hours past counts as expired, so the next period starts from now.
		save.digBotAdPeriod = DateTime.Now.AddHours(-2);
		before = DateTime.Now;
		save.SetDigBotAdPeriod(10);
		Assert.InRange(save.digBotAdPeriod, before.AddMinutes(10), DateTime.Now.AddMinutes(10));
		Assert.Equal(20f / 30f, save.GetAutoBucketTimeLeft(), 2);

		save.autoBots = true;
		// With autoBots set, auto-emptying is allowed at any time, even DateTime.MaxValue.
		Assert.True(save.CanAutoEmptyBucket(DateTime.MaxValue));
	}

	[Fact]
	public void FeaturedCardListsArePaddedUpToTheIndexAndReadPastTheEndAsEmpty()
	{
		TestGame.Start(null, 1);
		SaveData save = TestGame.Save;

		// Setting index 3 on an empty list pads indices 0–2 with −1, and reading past the end (10)
		// gives −1.
		save.SetFeaturedCard(3, 7);
		Assert.Equal(new[] { -1, -1, -1, 7 }, save.currentFeaturedCards);
		save.SetFeaturedCard(1, 4);
		Assert.Equal(new[] { -1, 4, -1, 7 }, save.currentFeaturedCards);
		Assert.Equal((4, 7, -1), (save.GetFeaturedCard(1), save.GetFeaturedCard(3), save.GetFeaturedCard(10)));

		// Purchase counts pad with 0 instead, and read 0 past the end.
		save.SetTimesFeaturedCardPurchasedToday(2, 5);
		Assert.Equal(new[] { 0, 0, 5 }, save.timesFeaturedCardsPurchasedToday);
		Assert.Equal((5, 0), (save.GetTimesFeaturedCardPurchasedToday(2), save.GetTimesFeaturedCardPurchasedToday(3)));
	}

	[Fact]
	public void RecommendedCardsFavourNewFamiliesAndCommonCardsSkipSlottedAndEmptyAndAreAtMostTheCountAsked()
	{
		TestGame.Start("{\"currentLoadout\":[1,-1,-1],\"currentDeck\":[{\"uniqueId\":1,\"timeRemaining\":300},{\"uniqueId\":2,\"timeRemaining\":600},"
			+ "{\"uniqueId\":3,\"timeRemaining\":300},{\"uniqueId\":4,\"timeRemaining\":900},{\"uniqueId\":5,\"timeRemaining\":0},{\"uniqueId\":6,\"timeRemaining\":600}]}", 1);
		SaveData save = TestGame.Save;

		// Card 1 is already slotted and card 5 has no time left, so only four cards qualify:
		// asking for 5 returns four, and asking for 2 returns the first two.
		Assert.Equal(new[] { 3, 6, 4, 2 }, Ids(save.GetRecommendedCardsForSlot(1, 5)));
		Assert.Equal(new[] { 3, 6 }, Ids(save.GetRecommendedCardsForSlot(1, 2)));

		save.currentLoadout = new List<int> { 3, 6, 4 };
		// Cards in any slot are skipped, including card 3 in slot 0 itself, so only 1 and 2 come
		// back though 3 were asked for.
		Assert.Equal(new[] { 1, 2 }, Ids(save.GetRecommendedCardsForSlot(0, 3)));
	}

	[Fact]
	public void RecordRunAddsIntoTheStatsAndMergesTheRunsContainers()
	{
		TestGame.Start(null, 1);
		SaveData save = TestGame.Save;
		Digger_BadGuy worm = new GameObject("worm").AddComponent<Digger_BadGuy>();
		worm.badGuyType = BadGuyType.Worm;
		StatContainer drilled = new StatContainer();
		drilled.Add((int)TileType.JewelRed, 2);
		StatContainer killed = new StatContainer();
		killed.Add((int)BadGuyType.Worm, 1);
		StatContainer misc = new StatContainer();
		misc.Add((int)MiscellaneousEvent.CaveIn, 1);

		// The same drilled container goes to both runs, so JewelRed totals 2 + 2 = 4.
		save.RecordRun(120.7f, 50, 90f, KillReason.Digger, worm, null, drilled, new StatContainer(), killed, misc, ThemeTypes.Ice, 3);
		save.RecordRun(80f, 30, 40f, KillReason.Lava, worm, null, drilled, new StatContainer(), new StatContainer(), new StatContainer(), ThemeTypes.Ice, 0);

		// Depth 120.7 is stored as 120, giving a total of 200, a minimum of 80 and a maximum of
		// 120 over 2 runs.
		Assert.Equal((200, 80, 120, 2), (save.depthStat.total, save.depthStat.min, save.depthStat.max, save.depthStat.count));
		Assert.Equal((80, 30, 50), (save.cashStat.total, save.cashStat.min, save.cashStat.max));
		Assert.Equal((130f, 40f, 90f), (save.timeStat.total, save.timeStat.min, save.timeStat.max));
		Assert.Equal((1, 1), (save.killReasons.GetCount((int)KillReason.Digger), save.killReasons.GetCount((int)KillReason.Lava)));
		// Only the Digger death counts the worm; the Lava run passes the worm too but adds
		// nothing.
		Assert.Equal(1, save.killedByDiggers.GetCount((int)BadGuyType.Worm));
		Assert.Equal(4, save.tilesDrilled.GetCount((int)TileType.JewelRed));
		Assert.Equal(1, save.enemiesKilled.GetCount((int)BadGuyType.Worm));
		// GemsEarned is the summed cash, 50 + 30 = 80.
		Assert.Equal(80, save.miscellaneousEvents.GetCount((int)MiscellaneousEvent.GemsEarned));
		Assert.Equal(1, save.miscellaneousEvents.GetCount((int)MiscellaneousEvent.CaveIn));
		// The first run's 3 collected tokens go into TokensCollectedInGame and raise createdTokens
		// to 4.
		Assert.Equal(3, save.miscellaneousEvents.GetCount((int)MiscellaneousEvent.TokensCollectedInGame));
		Assert.Equal(4, save.createdTokens);
		// Two Ice runs still list Ice only once in playedThemes.
		Assert.Equal(1, save.playedThemes.Count(t => t == (int)ThemeTypes.Ice));
	}

	[Fact]
	public void RecordRunProgressesMissionsAboveLevelOneDailyAlwaysAndTheLoadoutsCardTime()
	{
		TestGame.Start("{\"currentLoadout\":[1,2,-1],\"currentDeck\":[{\"uniqueId\":1,\"timeRemaining\":300},{\"uniqueId\":2,\"timeRemaining\":600},{\"uniqueId\":3,\"timeRemaining\":300}]}", 1);
		SaveData save = TestGame.Save;
		save.dailyMissionData = new DailyMissionData { type = DailyMissionType.TravelMetres, goal = 250, day = DateTime.Now.Date.Ticks, MissionState = DailyMissionState.InProgress };
		StatContainer lasers = new StatContainer();
		lasers.Add((int)TileType.LaserGenerator, 1);

		save.RecordRun(100f, 40, 60f, KillReason.None, null, null, lasers, new StatContainer(), new StatContainer(), new StatContainer(), ThemeTypes.Purple, 0);
		// At level 1 the missions do not move, but the InProgress TravelMetres daily takes the 100
		// metres.
		Assert.Equal(0, save.GetMissionData(MissionType.DigMetres).progress);
		Assert.Equal(100, save.dailyMissionData.progress);
		// Loadout cards 1 and 2 get the 60 s in both all-time and weekly use, while card 3 gets
		// none. Full-slot time stays 0 while slot 2 is empty.
		Assert.Equal((60f, 60f, 0f), (save.GetCardData(1).timeUsedAllTime, save.GetCardData(2).timeUsedThisWeek, save.GetCardData(3).timeUsedAllTime));
		Assert.Equal(0f, save.timeSpentPlayingWithFullSlots);

		save.level = 2;
		save.currentLoadout[2] = 3;
		// At level 2 the missions take depth 200, cash 40 and one drilled tile, while DrillLasers
		// stays 0. The daily reaches 100 + 200 = 300, past 250, and finishes.
		save.RecordRun(200f, 40, 30f, KillReason.None, null, null, lasers, new StatContainer(), new StatContainer(), new StatContainer(), ThemeTypes.Purple, 0);
		Assert.Equal((200, 40, 1), (save.GetMissionData(MissionType.DigMetres).progress, save.GetMissionData(MissionType.CollectGems).progress, save.GetMissionData(MissionType.DrillTiles).progress));
		Assert.Equal(0, save.GetMissionData(MissionType.DrillLasers).progress);
		Assert.Equal((300, DailyMissionState.FinishedNotCollected), (save.dailyMissionData.progress, save.dailyMissionData.MissionState));
		// Card 1 totals 60 + 30 = 90 and card 3 gets this run's 30. With all three slots filled,
		// the 30 s also counts as full-slot time.
		Assert.Equal((90f, 30f, 30f), (save.GetCardData(1).timeUsedAllTime, save.GetCardData(3).timeUsedThisWeek, save.timeSpentPlayingWithFullSlots));
	}
}
