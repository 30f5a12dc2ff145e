using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's strings, read from Resources/Localization.txt: tab-separated, a header line
/// "KEY" followed by one column per language named after its SprocketLanguageCode.
/// </summary>
public class Language
{
	private static SprocketLanguageCode currentLanguage = SprocketLanguageCode.EN;

	private static Dictionary<SprocketLanguageCode, Dictionary<string, string>> strings;

	public static SprocketLanguageCode CurrentLanguage()
	{
		return currentLanguage;
	}

	public static void SetLanguage(SprocketLanguageCode code)
	{
		currentLanguage = code;
	}

	/// <summary>
	/// The current language's text for the key, or the key itself when that language has none.
	/// </summary>
	public static string Get(string key)
	{
		if (strings == null)
		{
			Load();
		}

		Dictionary<string, string> table;
		string text;
		if (strings.TryGetValue(currentLanguage, out table) && table.TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	/// <summary>
	/// Empty cells are left out, so a string missing in one language falls back to the key.
	/// </summary>
	private static void Load()
	{
		strings = new Dictionary<SprocketLanguageCode, Dictionary<string, string>>();

		string[] lines = Resources.Load<TextAsset>("Localization").text.Split('\n');
		string[] header = lines[0].TrimEnd('\r').Split('\t');
		SprocketLanguageCode[] columns = new SprocketLanguageCode[header.Length];
		bool[] isLanguage = new bool[header.Length];
		for (int c = 1; c < header.Length; c++)
		{
			isLanguage[c] = Enum.TryParse(header[c], out columns[c]);
			if (isLanguage[c])
			{
				strings[columns[c]] = new Dictionary<string, string>();
			}
		}

		for (int i = 1; i < lines.Length; i++)
		{
			string[] cells = lines[i].TrimEnd('\r').Split('\t');
			if (cells[0].Length == 0)
			{
				continue;
			}
			for (int c = 1; c < cells.Length && c < header.Length; c++)
			{
				if (isLanguage[c] && cells[c].Length > 0)
				{
					strings[columns[c]][cells[0]] = cells[c];
				}
			}
		}
	}
}
