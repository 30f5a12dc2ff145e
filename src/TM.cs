using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Themes, characters and trails, read from Resources/Themes.json, Characters.json and
/// Trails.json. The character and preview prefabs are built from that data and kept under an
/// inactive child, so they never wake and never count as the live player.
/// </summary>
public class TM : MonoBehaviour
{
	public static TM inst = null;

	[System.Serializable]
	public class ThemeItem
	{
		public TileTheme theme;
		/// <summary>
		/// Store page of another game this theme comes from; empty for the game's own themes.
		/// </summary>
		public string storeURL = string.Empty;
	}

	[System.Serializable]
	public class CharacterItem
	{
		public PlayerSkin skinType;
		public string skinName;
		public float shipVersion;
		/// <summary>
		/// Store page of another game this character comes from; empty for the game's own.
		/// </summary>
		public string storeURL = string.Empty;
	}

	public List<ThemeItem> themeItems = new List<ThemeItem>();
	public List<Digger_Player> players = new List<Digger_Player>();
	public List<PlayerTrail> playerTrails = new List<PlayerTrail>();

	/// <summary>
	/// The applied theme, as the int value of its ThemeTypes.
	/// </summary>
	public int currentIndex;

	List<CharacterItem> characterItems = new List<CharacterItem>();
	Transform prefabRoot;

	void Awake()
	{
		inst = this;

		prefabRoot = new GameObject("Prefabs").transform;
		prefabRoot.SetParent(transform, false);
		prefabRoot.gameObject.SetActive(false);

		themeItems = TinyJSON.JSON.Load<List<ThemeItem>>(Resources.Load<TextAsset>("Themes").text);
		characterItems = TinyJSON.JSON.Load<List<CharacterItem>>(Resources.Load<TextAsset>("Characters").text);
		playerTrails = TinyJSON.JSON.Load<List<PlayerTrail>>(Resources.Load<TextAsset>("Trails").text);

		for (int i = 0; i < characterItems.Count; i++)
		{
			players.Add(BuildPlayer(characterItems[i]));
		}

		for (int i = 0; i < playerTrails.Count; i++)
		{
			playerTrails[i].preview = BuildTrailPreview(playerTrails[i]);
		}
	}

	/// <summary>
	/// Applies the saved theme, or a random one with shuffle on, and spawns the live player in the
	/// saved skin.
	/// </summary>
	void Start()
	{
		SaveData save = GM.inst.currentSaveData;

		if (save.shuffleTheme == true)
		{
			SetTheme(GetRandomTheme().themeType);
		}
		else
		{
			SetTheme(save.CurrentTheme);
		}

		CM.inst.theCamera.backgroundColor = GetBackgroundColor();

		if (save.shuffleSkin == true)
		{
			Instantiate(GetRandomPlayer(save.CurrentPlayerSkin), Vector3.zero, Quaternion.identity);
		}
		else
		{
			Instantiate(GetPlayer(save.CurrentPlayerSkin), Vector3.zero, Quaternion.identity);
		}
	}

	/// <summary>
	/// The GameObject is parented under the inactive root before any component is added, so no
	/// Awake runs on the prefab.
	/// </summary>
	GameObject NewPrefabObject(string objectName, Transform parent)
	{
		GameObject go = new GameObject(objectName);
		go.transform.SetParent(parent, false);
		return go;
	}

	Digger_Player BuildPlayer(CharacterItem item)
	{
		Digger_Player player = NewPrefabObject(item.skinType.ToString(), prefabRoot).AddComponent<Digger_Player>();
		player.skinType = item.skinType;
		player.skinName = item.skinName;
		player.shipVersion = item.shipVersion;
		player.skinIcon = Resources.Load<Sprite>("Characters/" + item.skinType);

		SkinPreview preview = NewPrefabObject(item.skinType + "_Preview", prefabRoot).AddComponent<SkinPreview>();
		preview.skinType = item.skinType;
		preview._root = preview.transform;
		preview._offset = NewPrefabObject("Offset", preview._root).transform;
		GameObject model = NewPrefabObject("Model", preview._offset);
		preview._animator = model.AddComponent<Animator>();
		preview._drill = NewPrefabObject("Drill", model.transform);

		player.skinPreview = preview;
		return player;
	}

	TrailPreview BuildTrailPreview(PlayerTrail trail)
	{
		TrailPreview preview = NewPrefabObject(trail.trailType + "_Preview", prefabRoot).AddComponent<TrailPreview>();
		preview.trailType = trail.trailType;
		preview.trailNameKey = trail.trailNameKey;
		preview.root = preview.transform;
		preview.effect = NewPrefabObject("Trail", preview.root);
		preview.effect.SetActive(false);
		return preview;
	}

	/// <summary>
	/// Null for Random and for themes missing from the data.
	/// </summary>
	public TileTheme GetTheme(ThemeTypes t)
	{
		ThemeItem item = themeItems.Find(i => i.theme.themeType == t);
		return item != null ? item.theme : null;
	}

	/// <summary>
	/// The prefab to spawn for a skin. A skin missing from the data falls back to the first
	/// character, so there is always someone to spawn.
	/// </summary>
	public Digger_Player GetPlayer(PlayerSkin s)
	{
		Digger_Player player = GetPlayer_Customise(s);
		return player != null ? player : players[0];
	}

	/// <summary>
	/// Null for Random, which the customisation screen shows as its own entry.
	/// </summary>
	public Digger_Player GetPlayer_Customise(PlayerSkin s)
	{
		return players.Find(p => p.skinType == s);
	}

	public PlayerTrail GetTrail_Customise(TrailType t)
	{
		return playerTrails.Find(p => p.trailType == t);
	}

	/// <summary>
	/// Any theme the player's level has unlocked.
	/// </summary>
	public TileTheme GetRandomTheme()
	{
		List<ThemeItem> unlocked = themeItems.FindAll(i => i.theme.levelUnlock <= GM.inst.currentSaveData.level);
		return unlocked[Random.Range(0, unlocked.Count)].theme;
	}

	/// <summary>
	/// Shuffle picks among the player's own skins, other than the one passed. With only that one
	/// owned, it is the one returned.
	/// </summary>
	public Digger_Player GetRandomPlayer(PlayerSkin notThis)
	{
		List<Digger_Player> owned = players.FindAll(p => p.skinType != notThis && GM.inst.currentSaveData.DoesOwnSkin(p.skinType));
		if (owned.Count == 0)
		{
			return GetPlayer(notThis);
		}

		return owned[Random.Range(0, owned.Count)];
	}

	public void SetTheme(ThemeTypes t)
	{
		currentIndex = (int)t;
	}

	public Color GetBackgroundColor()
	{
		return GetTheme((ThemeTypes)currentIndex).backgroundColor;
	}

	public Sprite GetCurrentThemeSprite()
	{
		return Resources.Load<Sprite>("Themes/" + (ThemeTypes)currentIndex);
	}

	public Sprite GetStoreIconByTheme(ThemeTypes t)
	{
		return Resources.Load<Sprite>("StoreIcons/" + t);
	}

	public Sprite GetStoreIconByCharacter(PlayerSkin s)
	{
		return Resources.Load<Sprite>("StoreIcons/" + s);
	}

	public string GetStoreURLByTheme(ThemeTypes t)
	{
		return themeItems.Find(i => i.theme.themeType == t).storeURL;
	}

	public string GetStoreURLByCharacter(PlayerSkin s)
	{
		return characterItems.Find(i => i.skinType == s).storeURL;
	}
}
