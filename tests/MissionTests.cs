/*
 * Checks the mission system from seeded save state to payout. Save JSON sets mission and
 * daily-mission progress, the RecordRun helper feeds a finished run's figures into
 * SaveData.RecordRun, and progress is read back through TestGame.Save, MM.inst, the screen dump
 * and the save file. Regular missions advance in tiers that each pay coins once. The daily mission
 * moves from NotAccepted through InProgress and FinishedNotCollected to
 * FinishedAndCollectedReward, and is replaced once its day has passed.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

public class MissionTests
{
	/// <summary>
	/// Midnight of the current date in ticks, taken once when the class loads. It is written into
	/// each daily mission's "day" so the mission counts as today's.
	/// </summary>
	static readonly long today = DateTime.Now.Date.Ticks;

	[Fact]
	public void MissionsListedByUnlockLevelAndAFinishedOnePaysAndShowsItsNextTier()
	{
		TestGame.Start("{\"coins\":10,\"missionData\":{\"0\":{\"progress\":120},\"1\":{\"progress\":250}}}");
		// Missions 0 and 1 start at 120 and 250 progress, both past their first tier, so the badge
		// shows 2.
		Assert.Contains("missionNotification/root/number \"2\"", TestGame.Run("screen"));

		string screen = TestGame.Run("click Panel_PreGame.OnClickedMissions", "wait 1", "screen");
		Assert.Contains("headerText/targetLabel \"Level 1\"", screen);
		Assert.Contains("headerText/targetLabel \"Level 2 (locked)\"", screen);
		Assert.Contains("\"Dig 100 metres in total (100/100)\"", screen);
		// The completed dig mission's button is enabled, while widget 2's stays disabled.
		Assert.False(Panel_Missions.inst.GetComponentsInChildren<UIMissionWidget>()[0].completeButton.disabled);
		Assert.True(Panel_Missions.inst.GetComponentsInChildren<UIMissionWidget>()[2].completeButton.disabled);

		// Completing the mission pays 25 (10 to 35) and shows the next tier of 500 metres, keeping
		// the 120 already dug.
		TestGame.Run("click UIMissionWidget#0.OnClickedCompleteMission", "wait 0.5");
		Assert.Equal(35, TestGame.Save.coins);
		Assert.Contains("\"Dig 500 metres in total (120/500)\"", TestGame.Run("screen"));

		// After leaving the panel only mission 1 is still ready, so the badge drops to 1.
		Assert.Contains("missionNotification/root/number \"1\"", TestGame.Run("wait 3", "click Panel_Missions.ForceGoBack", "wait 1", "screen"));
	}

	[Fact]
	public void DailyAcceptedMovesWithRunsToItsGoalAndItsRewardRaisesTokensAndStreaks()
	{
		TestGame.Start("{\"currentDailyStreak\":2,\"bestDailyStreak\":2,\"dailyMissionData\":{\"type\":2,\"goal\":5,\"day\":" + today + "}}");
		TestGame.Run("click Panel_MissionsDaily.FocusOnThis", "wait 1", "click Panel_MissionsDaily.OnClickedAcceptMission");
		Assert.Contains("\"MissionState\":1", TestGame.SaveFile());

		// Once accepted, 2 bombs leave the mission InProgress at 2 of 5; 3 more reach 5 and finish
		// it.
		RecordRun(misc: Stats(MiscellaneousEvent.BombsActivated, 2));
		Assert.Equal(2, MM.inst.GetDailyMissionDetails().progress);
		Assert.Equal(DailyMissionState.InProgress, MM.inst.GetDailyMissionDetails().MissionState);
		RecordRun(misc: Stats(MiscellaneousEvent.BombsActivated, 3));
		Assert.Equal(DailyMissionState.FinishedNotCollected, MM.inst.GetDailyMissionDetails().MissionState);
		Assert.Contains("\"Daily mission complete!\"", TestGame.Run("wait 1.5", "screen"));

		int tokens = TestGame.Save.GetTokenCount();
		// Collecting adds one token and raises the streak from 2 to 3, a new best, and both
		// leaderboards are reported.
		string log = TestGame.Run("click Panel_MissionsDaily.OnClickedAcceptReward", "wait 1.5", "screen");
		Assert.Equal(tokens + 1, TestGame.Save.GetTokenCount());
		Assert.Equal(3, TestGame.Save.currentDailyStreak);
		Assert.Equal(3, TestGame.Save.bestDailyStreak);
		Assert.Contains("Leaderboard BestDailyStreak: 3", log);
		Assert.Contains("Leaderboard TotalDailyMissions: 1", log);
		Match shown = Regex.Match(log, "\"Next mission in ([0-9]+)h([0-9]+)m([0-9]+)s\"");
		// The shown countdown must match the time from now until 23:59:59 today, within −1 to 5
		// seconds.
		TimeSpan left = new TimeSpan(int.Parse(shown.Groups[1].Value), int.Parse(shown.Groups[2].Value), int.Parse(shown.Groups[3].Value)) - (DateTime.Today.AddDays(1).AddSeconds(-1) - DateTime.Now);
		Assert.InRange(left.TotalSeconds, -1, 5);
		Assert.Contains("\"MissionState\":3", TestGame.SaveFile());
	}

	[Fact]
	public void EachMissionAndDailyTypeTakesItsOwnFigureFromTheRunAndLockedMissionsNone()
	{
		TestGame.Start("{\"level\":2}", 1);
		// The drilled counts total 3 + 12 + 2 + 1 + 5 = 23.
		StatContainer drilled = Stats(TileType.DestructibleMedium, 3, TileType.DestructibleTough, 12, TileType.LaserGenerator, 2, TileType.JewelRed, 1, TileType.JewelBlue, 5);
		StatContainer exploded = Stats(TileType.DestructibleMedium, 50);
		StatContainer killed = Stats(BadGuyType.Worm, 10, BadGuyType.Exploder, 4);
		StatContainer misc = Stats(MiscellaneousEvent.CausedExplosion, 4, MiscellaneousEvent.CaveIn, 9, MiscellaneousEvent.BombsActivated, 8, MiscellaneousEvent.CaveInsSurvived, 13, MiscellaneousEvent.SavedLifeWithShieldCard, 1);

		RecordRun(7.9f, 11, drilled, exploded, killed, misc);
		// Expected progress per MissionType index: 7 is the 7.9-metre depth truncated, 11 is the
		// run's cash and 23 is the total drilled.
		int[] expected = { 7, 11, 23, 0, 4, 6, 0, 0, 14 };
		for (int t = 0; t < expected.Length; t++)
		{
			Assert.Equal(expected[t], TestGame.Save.GetMissionData((MissionType)t).progress);
		}

		// Each daily type takes one figure: 3 medium tiles, 12 tough tiles, 8 bombs, 11 cash, 13
		// cave-ins survived, 7 metres and 2 lasers.
		int[] daily = { 3, 12, 8, 11, 13, 1, 7, 2 };
		for (int t = 0; t < daily.Length; t++)
		{
			// A fresh InProgress daily is set for each type, so each run's figure is not added
			// onto the previous type's progress.
			TestGame.Save.dailyMissionData = new DailyMissionData { type = (DailyMissionType)t, goal = 100, day = today, MissionState = DailyMissionState.InProgress };
			RecordRun(7.9f, 11, drilled, exploded, killed, misc);
			Assert.Equal(daily[t], TestGame.Save.dailyMissionData.progress);
		}
	}

	[Fact]
	public void EachTierPaysItsRewardOnlyWhenReachedAndNothingPastTheLast()
	{
		// Dig progress of 2000 clears every tier, while gems at 199 clears none, so exactly one
		// mission is complete.
		TestGame.Start("{\"missionData\":{\"0\":{\"progress\":2000},\"1\":{\"progress\":199}}}", 1);
		MissionDetails dig = MM.inst.missions.Find(m => m.type == MissionType.DigMetres);
		MissionDetails gems = MM.inst.missions.Find(m => m.type == MissionType.CollectGems);
		Assert.Equal(1, MM.inst.NumMissionsComplete());

		// Completing a mission that is not reached pays nothing and keeps it at level 1.
		gems.CompleteMission();
		Assert.Equal(0, TestGame.Save.coins);
		Assert.Equal(1, gems.Data.level);

		// Dig pays 25, 50 and 100 for its tiers, all reached at 2000, so coins run 25, 75 and 175.
		int[] rewards = { 25, 50, 100 };
		int coins = 0;
		foreach (int reward in rewards)
		{
			Assert.True(dig.IsComplete());
			Assert.Equal(reward, dig.GetReward());
			dig.CompleteMission();
			coins += reward;
			Assert.Equal(coins, TestGame.Save.coins);
		}
		// After its last tier the mission is at level 4 and no longer complete, and a further
		// CompleteMission pays nothing.
		Assert.Equal(4, dig.Data.level);
		Assert.False(dig.IsComplete());
		dig.CompleteMission();
		Assert.Equal(175, TestGame.Save.coins);
		Assert.Equal(0, MM.inst.NumMissionsComplete());
		Assert.Contains("\"0\":{\"level\":4,\"progress\":2000}", TestGame.SaveFile());
	}

	[Fact]
	public void DailyMovesOnlyWhileInProgressAndFinishesPastItsGoal()
	{
		TestGame.Start("{\"dailyMissionData\":{\"type\":6,\"goal\":250,\"day\":" + today + "}}", 1);
		DailyMissionData daily = MM.inst.GetDailyMissionDetails();
		// A NotAccepted daily ignores the run's 300 metres.
		RecordRun(300f);
		Assert.Equal(0, daily.progress);
		Assert.Equal(DailyMissionState.NotAccepted, daily.MissionState);

		daily.MissionState = DailyMissionState.InProgress;
		RecordRun(300f);
		// 300 reaches the goal of 250 and finishes the mission. The later 100-metre run is
		// ignored, and progress stays at 300 rather than being cut to the goal.
		Assert.Equal(DailyMissionState.FinishedNotCollected, daily.MissionState);
		RecordRun(100f);
		Assert.Equal(300, daily.progress);
	}

	[Fact]
	public void NewDayBringsANewUnservedDailyAndKeepsTheStreakOnlyAfterYesterdaysCollection()
	{
		long yesterday = today - TimeSpan.TicksPerDay;
		// Yesterday's mission was collected and types 0–6 were all served, so today's details
		// bring DrillLasers with goal 5, NotAccepted, and the streak of 4 is kept.
		TestGame.Start("{\"currentDailyStreak\":4,\"dailyMissionTypesServed\":[0,1,2,3,4,5,6],\"dailyMissionData\":{\"type\":6,\"goal\":250,\"day\":" + yesterday + ",\"MissionState\":3}}", 1);
		DailyMissionData daily = MM.inst.GetDailyMissionDetails();
		// A second call returns the same object, so only one mission is made per day.
		Assert.Same(daily, MM.inst.GetDailyMissionDetails());
		Assert.Equal(today, daily.day);
		Assert.Equal(DailyMissionType.DrillLasers, daily.type);
		Assert.Equal(5, daily.goal);
		Assert.Equal(DailyMissionState.NotAccepted, daily.MissionState);
		Assert.Equal(4, TestGame.Save.currentDailyStreak);

		// A mission left uncollected yesterday resets the streak to 0, and the served list then
		// holds only the new type.
		daily.day = yesterday;
		daily.MissionState = DailyMissionState.FinishedNotCollected;
		DailyMissionData next = MM.inst.GetDailyMissionDetails();
		Assert.Equal(new[] { (int)next.type }, TestGame.Save.dailyMissionTypesServed);
		Assert.Equal(0, TestGame.Save.currentDailyStreak);

		TestGame.Save.currentDailyStreak = 4;
		// A mission collected two days ago also resets the streak, since no mission was collected
		// yesterday.
		next.day = yesterday - TimeSpan.TicksPerDay;
		next.MissionState = DailyMissionState.FinishedAndCollectedReward;
		MM.inst.GetDailyMissionDetails();
		Assert.Equal(0, TestGame.Save.currentDailyStreak);
	}

	/// <summary>
	/// Calls SaveData.RecordRun with a fixed 10 s run time, a Lava death, the Purple theme and no
	/// tokens collected. Any StatContainer not given is replaced by an empty one.
	/// </summary>
	static void RecordRun(float depth = 0, int cash = 0, StatContainer drilled = null, StatContainer exploded = null, StatContainer killed = null, StatContainer misc = null)
	{
		TestGame.Save.RecordRun(depth, cash, 10f, KillReason.Lava, null, null, drilled ?? new StatContainer(), exploded ?? new StatContainer(), killed ?? new StatContainer(), misc ?? new StatContainer(), ThemeTypes.Purple, 0);
	}

	/// <summary>
	/// Reads alternating key and count arguments. Convert.ToInt32 turns enum keys into integers,
	/// counts must be boxed ints for the cast, and an odd argument count throws on the missing
	/// count.
	/// </summary>
	static StatContainer Stats(params object[] keysAndCounts)
	{
		StatContainer stats = new StatContainer();
		for (int i = 0; i < keysAndCounts.Length; i += 2)
		{
			stats.Add(Convert.ToInt32(keysAndCounts[i]), (int)keysAndCounts[i + 1]);
		}
		return stats;
	}
}
