using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound manager. There is no audio device, so sounds and logo spin changes are only logged.
/// </summary>
public class SM : MonoBehaviour
{
	public static SM inst = null;

	[Serializable]
	public class LanguageLogo
	{
		public Language lang;
	}

	public List<LanguageLogo> languageLogos = new List<LanguageLogo>();

	void Awake()
	{
		inst = this;
	}

	public void PlaySFX(SFXType type)
	{
		Debug.Log("SFX " + type);
	}

	public void UpdateMainLogoSpin(int level, bool animated)
	{
		Debug.Log("Logo spin " + level);
	}
}
