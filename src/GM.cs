using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The first class the engine calls: Awake loads the save, Start brings up the menu.
/// </summary>
public class GM : MonoBehaviour
{
	public static GM inst = null;

	public enum LeaderboardType
	{
		BestDailyStreak = 0,
		TotalDailyMissions = 1,
	}

	public const string SAVE_FILE_NAME = "save.json";

	public SaveData currentSaveData;
	public ShopInventory currentShopInventory = new ShopInventory();

	public int FREEGIFT_FREQUENCY_MINUTES = 240;
	public int costCharacters = 500;

	public bool forcePracticeMode = false;
	public bool showUpdateMessage = false;
	public bool finishedProcessingAndroid = true;

	public string rateUsURL = "YOUR_STORE_PAGE_URL";

	string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME); }
	}

	void Awake()
	{
		// Set before loading: the SaveData constructor reads GM.inst.
		inst = this;

		if (File.Exists(SavePath))
		{
			currentSaveData = TinyJSON.JSON.Load<SaveData>(File.ReadAllText(SavePath));
		}
		else
		{
			currentSaveData = new SaveData();
		}

		if (GetNowTime() >= currentSaveData.nextWeekReset)
		{
			currentSaveData.ProcessWeekChange();
		}
	}

	void Start()
	{
		StartCoroutine(StartMenu());
	}

	/// <summary>
	/// Show_Now gives no sign when its full-logo part is over, so its waits are followed here in
	/// the same order, each passed a frame after Show_Now can pass it, and the menu (Half) is asked
	/// for only once that part has ended.
	/// </summary>
	IEnumerator StartMenu()
	{
		Panel_PreGame.inst.FocusOnThis();
		Panel_PreGame.inst.Show_Logo(LogoState.Show);

		float t = 0.3f;
		while (t > 0)
		{
			t -= Time.deltaTime;
			yield return null;
		}
		// By the next frame Show_Now has started any card discard.
		yield return null;
		while (UICardSlotManager.inst.isDiscarding)
		{
			yield return null;
		}
		yield return null;

		t = showUpdateMessage ? 2 : 1;
		while (t > 0)
		{
			t -= Time.deltaTime;
			yield return null;
		}
		while (!finishedProcessingAndroid || showUpdateMessage)
		{
			yield return null;
		}
		// Show_Now ends one frame after its last wait; the extra frames keep this call after it.
		for (int i = 0; i < 3; i++)
		{
			yield return null;
		}

		Panel_PreGame.inst.Show_Logo(LogoState.Half);
	}

	/// <summary>
	/// The callers' code does not show what the two flags select; every save is written to the
	/// same file.
	/// </summary>
	public void SaveGame(bool flagA, bool flagB)
	{
		currentSaveData.PrepareForSave();
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SavePath, TinyJSON.JSON.Dump(currentSaveData));
	}

	public DateTime GetNowTime()
	{
		return DateTime.Now;
	}

	/// <summary>
	/// The leaderboard service is a stand-in: the report is only logged.
	/// </summary>
	public void ReportLeaderboardScore(LeaderboardType type, int score)
	{
		Debug.Log("Leaderboard " + type + ": " + score);
	}

	public void OnClickedRateUs()
	{
		Application.OpenURL(rateUsURL);
		currentSaveData.hasAskedRateUsFixed = true;
		SaveGame(true, false);
	}
}
