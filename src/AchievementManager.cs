using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievements are recorded in the save. The platform's achievement service is a stand-in: an
/// unlock is only logged.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	public static AchievementManager inst = null;

	void Awake()
	{
		inst = this;
	}

	public void UnlockAchievement(string id)
	{
		List<AchievementData> unlocked = GM.inst.currentSaveData.achievementData;
		if (unlocked.Exists(a => a.id == id))
		{
			return;
		}

		unlocked.Add(new AchievementData() { id = id });
		Debug.Log("Achievement unlocked: " + id);
	}
}
