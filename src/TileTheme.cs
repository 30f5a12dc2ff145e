using UnityEngine;

/// <summary>
/// One tile theme as listed in Resources/Themes.json. A theme is available once the player's level
/// reaches levelUnlock; shipVersion 1.5 marks it as new.
/// </summary>
[System.Serializable]
public class TileTheme
{
	public ThemeTypes themeType;
	public string themeName;
	public int levelUnlock;
	public float shipVersion;
	public Color backgroundColor;
}
