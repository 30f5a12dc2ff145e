using System.Collections;
using UnityEngine;

/// <summary>
/// The level's state and the start of a run. The digging itself is not in these scripts.
/// </summary>
public class LM : MonoBehaviour
{
	public static LM inst = null;

	public LevelState currentState = LevelState.PreGame;
	public GifRecorder recorder = new GifRecorder();

	void Awake()
	{
		inst = this;
	}

	public IEnumerator PreGameProcess()
	{
		Panel_PreGame.inst.Show_Logo(LogoState.Hide);

		GM.inst.currentSaveData.NumRuns++;
		GM.inst.currentSaveData.IncreasePlays();

		currentState = LevelState.Playing;

		GM.inst.SaveGame(true, false);
		yield break;
	}

	/// <summary>
	/// Coin counters move to the new balance.
	/// </summary>
	public void NotifyCoinsModified()
	{
		foreach (UICurrentCoinDisplayAnimate display in FindObjectsOfType<UICurrentCoinDisplayAnimate>())
		{
			display.animate = true;
		}
	}

	public void ReAssignTileThemes()
	{
		TileTheme theme = TM.inst.GetTheme((ThemeTypes)TM.inst.currentIndex);
		foreach (Tile tile in FindObjectsOfType<Tile>())
		{
			tile.theme = theme;
		}
	}
}
