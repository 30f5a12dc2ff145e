using UnityEngine;

/// <summary>
/// Today's daily mission, kept in SaveData.dailyMissionData. The day is stored as the ticks of its
/// date because the save cannot hold a DateTime. Also used for the daily templates in
/// Resources/Missions.json (type and goal only).
/// </summary>
public class DailyMissionData
{
	public DailyMissionType type;
	public int goal;
	public int progress;
	public long day;
	public DailyMissionState MissionState;

	public float GetNormalisedProgress()
	{
		return Mathf.Clamp01((float)progress / goal);
	}

	public string GetMissionNameKey()
	{
		return "DAILY_" + type.ToString().ToUpperInvariant() + "_NAME";
	}

	public string GetMissionDescriptionKey()
	{
		return "DAILY_" + type.ToString().ToUpperInvariant() + "_DESC";
	}
}
