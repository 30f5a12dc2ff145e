/*
 * Mission definitions and a pool of daily mission templates are read once in Awake. After each
 * run, the two Process methods turn the run's stats into one number per mission type with the
 * matching GetRunFigure overload, and add it to progress. The current daily mission lives in the
 * save data: GetDailyMissionDetails makes a new one on the first call of each day, and
 * ProcessDailyProgress marks it finished when its goal is reached. Every method except Awake needs
 * GM.inst and its currentSaveData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mission manager: loads the missions and the daily mission goals from Resources/Missions.json
/// and adds each run's figures to their progress.
/// </summary>
public class MM : MonoBehaviour
{
	public static MM inst = null;

	public List<MissionDetails> missions;

	/// <summary>
	/// Templates only: GetDailyMissionDetails copies a template's type and goal into a new object,
	/// so the pool is never changed by play.
	/// </summary>
	private List<DailyMissionData> dailyMissions;

	/// <summary>
	/// The shape of the JSON file: its keys must be missions and daily for TinyJSON to fill these
	/// lists.
	/// </summary>
	private class MissionFile
	{
		public List<MissionDetails> missions;
		public List<DailyMissionData> daily;
	}

	void Awake()
	{
		inst = this;
		MissionFile file = TinyJSON.JSON.Load<MissionFile>(Resources.Load<TextAsset>("Missions").text);
		missions = file.missions;
		dailyMissions = file.daily;
	}

	/// <summary>
	/// Missions whose current tier is reached and not yet collected.
	/// </summary>
	public int NumMissionsComplete()
	{
		return missions.FindAll(m => m.IsComplete()).Count;
	}

	/// <summary>
	/// Missions still locked by the player's level gain nothing.
	/// </summary>
	public void ProcessMissionProgress(float depth, int cash, float time, KillReason reason, Digger_BadGuy badGuy, Tile tile, StatContainer tilesDrilled, StatContainer tilesExploded, StatContainer enemiesKilled, StatContainer miscellaneousEvents)
	{
		for (int i = 0; i < missions.Count; i++)
		{
			if (missions[i].requiredLevel <= GM.inst.currentSaveData.level)
			{
				// Progress builds up across runs; enemiesKilled is the stat handed over as the
				// killed count.
				missions[i].Data.progress += GetRunFigure(missions[i].type, depth, cash, tilesDrilled, enemiesKilled, miscellaneousEvents);
			}
		}
	}

	public void ProcessDailyProgress(float depth, int cash, float time, KillReason reason, Digger_BadGuy badGuy, Tile tile, StatContainer tilesDrilled, StatContainer tilesExploded, StatContainer enemiesKilled, StatContainer miscellaneousEvents)
	{
		// Fetching the daily mission also rolls a new day's mission, so a run ending after
		// midnight counts toward the new one.
		DailyMissionData daily = GetDailyMissionDetails();
		if (daily.MissionState != DailyMissionState.InProgress)
		{
			return;
		}
		daily.progress += GetRunFigure(daily.type, depth, cash, tilesDrilled, miscellaneousEvents);
		// For example, a goal of 500 with 420 progress and a run worth 100 reaches 520 and is
		// marked FinishedNotCollected; later runs add nothing once the state leaves InProgress.
		if (daily.progress >= daily.goal)
		{
			daily.MissionState = DailyMissionState.FinishedNotCollected;
		}
	}

	int GetRunFigure(MissionType type, float depth, int cash, StatContainer drilled, StatContainer killed, StatContainer misc)
	{
		// Stats are keyed by the enum's int value; a type with no case gives 0. DrillTiles and
		// KillEnemies add up the count of every TileType or BadGuyType value.
		switch (type)
		{
			case MissionType.DigMetres:
				return (int)depth;
			case MissionType.CollectGems:
				return cash;
			case MissionType.DrillTiles:
				return Sum(drilled, Enum.GetValues(typeof(TileType)));
			case MissionType.DrillLasers:
				return drilled.GetCount((int)TileType.LaserGenerator);
			case MissionType.CauseExplosions:
				return misc.GetCount((int)MiscellaneousEvent.CausedExplosion);
			case MissionType.DrillCrystals:
				return Sum(drilled, new[] { TileType.JewelRed, TileType.JewelGreen, TileType.JewelYellow, TileType.JewelBlue, TileType.JewelPink });
			case MissionType.CauseCaveIns:
				return misc.GetCount((int)MiscellaneousEvent.CaveIn);
			case MissionType.KillEnemies:
				return Sum(killed, Enum.GetValues(typeof(BadGuyType)));
		}
		return 0;
	}

	int GetRunFigure(DailyMissionType type, float depth, int cash, StatContainer drilled, StatContainer misc)
	{
		switch (type)
		{
			case DailyMissionType.DrillMediumTiles:
				return drilled.GetCount((int)TileType.DestructibleMedium);
			case DailyMissionType.DrillToughTiles:
				return drilled.GetCount((int)TileType.DestructibleTough);
			case DailyMissionType.ActivateBombs:
				return misc.GetCount((int)MiscellaneousEvent.BombsActivated);
			case DailyMissionType.CollectGems:
				return cash;
			case DailyMissionType.SurviveCaveIns:
				return misc.GetCount((int)MiscellaneousEvent.CaveInsSurvived);
			case DailyMissionType.SaveLifeWithShield:
				return misc.GetCount((int)MiscellaneousEvent.SavedLifeWithShieldCard);
			case DailyMissionType.TravelMetres:
				return (int)depth;
			case DailyMissionType.DrillLasers:
				return drilled.GetCount((int)TileType.LaserGenerator);
		}
		return 0;
	}

	static int Sum(StatContainer stats, IEnumerable keys)
	{
		int total = 0;
		foreach (object key in keys)
		{
			// Each key is a boxed enum value, and unboxing it to int works only while the enum's
			// underlying type is int.
			total += stats.GetCount((int)key);
		}
		return total;
	}

	/// <summary>
	/// Returns the same object all day. A new day brings a new mission of a type not served since
	/// every type was last served; a missed day or an uncollected reward ends the streak.
	/// </summary>
	public DailyMissionData GetDailyMissionDetails()
	{
		SaveData save = GM.inst.currentSaveData;
		DailyMissionData old = save.dailyMissionData;
		// The day is the tick count of midnight of GM's current time, so every call on the same
		// date compares equal.
		long today = GM.inst.GetNowTime().Date.Ticks;
		if (old != null && old.day == today)
		{
			return old;
		}

		// The streak survives only if yesterday's mission was collected: a mission left
		// uncollected, or a gap of two days or more, resets it to 0. It is never raised here.
		if (old != null && (old.MissionState != DailyMissionState.FinishedAndCollectedReward || old.day != today - TimeSpan.TicksPerDay))
		{
			save.currentDailyStreak = 0;
		}

		// Served types are stored as ints; once every type in the pool has been served, the list
		// is cleared and the whole pool is eligible again.
		List<DailyMissionData> choices = dailyMissions.FindAll(d => !save.dailyMissionTypesServed.Contains((int)d.type));
		if (choices.Count == 0)
		{
			save.dailyMissionTypesServed.Clear();
			choices = dailyMissions;
		}
		DailyMissionData chosen = choices[UnityEngine.Random.Range(0, choices.Count)];
		save.dailyMissionTypesServed.Add((int)chosen.type);
		// The new object starts with no progress and is stored in the save, so later calls the
		// same day return this same object.
		save.dailyMissionData = new DailyMissionData { type = chosen.type, goal = chosen.goal, day = today };
		return save.dailyMissionData;
	}
}
