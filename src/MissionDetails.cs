using UnityEngine;

/// <summary>
/// One mission from Resources/Missions.json: its tiers' required amounts and coin rewards. Progress
/// is kept across tiers, so each tier's amount is a running total.
/// </summary>
public class MissionDetails
{
	public MissionType type;
	public int requiredLevel;
	public string missionPublicName;
	public string missionPublicDescription;
	public int[] requiredAmounts;
	public int[] rewards;

	public MissionData Data => GM.inst.currentSaveData.GetMissionData(type);

	/// <summary>
	/// Past the last tier this stays on the last tier.
	/// </summary>
	private int Tier => Mathf.Clamp(Data.level - 1, 0, requiredAmounts.Length - 1);

	public int GetRequiredAmount()
	{
		return requiredAmounts[Tier];
	}

	public int GetReward()
	{
		return rewards[Tier];
	}

	public float GetNormalisedProgress()
	{
		return Mathf.Clamp01((float)Data.progress / GetRequiredAmount());
	}

	public bool IsComplete()
	{
		return Data.level <= requiredAmounts.Length && Data.progress >= GetRequiredAmount();
	}

	public void CompleteMission()
	{
		if (!IsComplete())
		{
			return;
		}
		GM.inst.currentSaveData.AddCoins(GetReward());
		Data.level++;
		GM.inst.SaveGame(true, false);
	}
}
