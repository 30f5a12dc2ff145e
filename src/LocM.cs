using UnityEngine;

/// <summary>
/// Applies the language choice: the saved one on start, a new one from the language panel.
/// </summary>
public class LocM : MonoBehaviour
{
	public static LocM inst = null;

	void Awake()
	{
		inst = this;
	}

	/// <summary>
	/// The save keeps -1 until a language is chosen, which means English.
	/// </summary>
	void Start()
	{
		int saved = GM.inst.currentSaveData.opt_language;
		Language.SetLanguage(saved == -1 ? SprocketLanguageCode.EN : (SprocketLanguageCode)saved);
		PopulateAllLabels();
	}

	public void SwitchLanguage(SprocketLanguageCode code)
	{
		Debug.Log("Language " + code);
		Language.SetLanguage(code);
		GM.inst.currentSaveData.opt_language = (int)code;
		PopulateAllLabels();
		GM.inst.SaveGame(true, false);
	}

	void PopulateAllLabels()
	{
		foreach (LocalizationLabel_Format label in FindObjectsOfType<LocalizationLabel_Format>(true))
		{
			label.Repopulate();
		}
	}
}
