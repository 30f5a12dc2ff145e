using System;
using UnityEngine;

/// <summary>
/// Dig bots, kept in the save. A bot's bucket fills over real time.
/// </summary>
public class DBM : MonoBehaviour
{
	public static DBM inst = null;

	public int botFillMinutes = 60;

	void Awake()
	{
		inst = this;
	}

	public int GetCountOfAllBotsFull()
	{
		DateTime now = GM.inst.GetNowTime();
		int count = 0;
		foreach (DigBotData bot in GM.inst.currentSaveData.bots)
		{
			if (bot.IsFull(now))
			{
				count++;
			}
		}
		return count;
	}

	public void AddNewDigBot()
	{
		GM.inst.currentSaveData.bots.Add(new DigBotData() { bucketFullTime = GM.inst.GetNowTime().AddMinutes(botFillMinutes) });
	}
}
