// The host's part of the start (what Unity's scene and inspector would hold): builds the scene with the
// managers and panels, fills every reference left unset, sets the few layout values the jobs need, then
// loads it (Awake, OnEnable); Start and the rest come from the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class ExampleScene
{
	/// <summary>
	/// Each manager gets its own root object named after its type and is registered in singletons,
	/// so any field anywhere typed exactly as one of them is wired to that one instance.
	/// </summary>
	static readonly Type[] managers =
	{
		typeof(GM), typeof(LM), typeof(SM), typeof(MusicM), typeof(LocM), typeof(CM), typeof(TM), typeof(DBM),
		typeof(CardM), typeof(MM), typeof(AchievementManager), typeof(SprocketInputModule),
	};

	/// <summary>
	/// Panels are made as RectTransform children of Canvas and registered in singletons like the
	/// managers, so one panel's field that names another panel gets the real one.
	/// </summary>
	static readonly Type[] panels =
	{
		typeof(Panel_PreGame), typeof(UICardSlotManager), typeof(UIArrowMenuController), typeof(Panel_Tutorial),
		typeof(Panel_TutorialInGame), typeof(Panel_GiftPackAward), typeof(Panel_CardInventory), typeof(Panel_CardSets),
		typeof(Panel_Customisation), typeof(Panel_Missions), typeof(Panel_MissionsDaily), typeof(Panel_Wheel),
		typeof(Panel_Language), typeof(Panel_RateUs), typeof(Panel_ConfirmPrompt), typeof(Panel_TextPopup),
		typeof(Panel_WhatsNew), typeof(Panel_Settings), typeof(Panel_Shop), typeof(Panel_Digbots),
	};

	/// <summary>
	/// Array lengths that the jobs index into: the inspector would hold these.
	/// </summary>
	static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
	{
		{ "Panel_PreGame.defaultColors", 4 }, { "Panel_PreGame.updateColors", 4 },
		{ "UICardSlot.uberBig_Frame", 3 }, { "UICardSlot.uberBig_Names", 3 }, { "UICardSlot.uberBig_Family", 3 },
		{ "UICardSlot.uberBig_Icon", 3 }, { "UICardSlot.uberSmall_Family", 3 }, { "UICardSlot.uberSmall_Icon", 3 },
		{ "UICardSlot.uberSmall_Frame", 3 }, { "UICardSlot.raritiesBig", 4 }, { "UICardSlot.raritiesSmall", 4 },
		{ "Panel_GiftPackAward.cardPosRects", 6 }, { "Panel_GiftPackAward.giftCards", 6 },
		{ "Panel_Customisation.storeButton", 2 }, { "Panel_Customisation.storeButtonIcon", 2 },
		{ "Panel_Customisation.storeButtonGameIcon", 2 }, { "Panel_Customisation.storeButtonSprites", 2 },
		{ "UIPlatformIcon.platformSprites", 2 }, { "UIDigbyRandomAnimator.lookSprites", 3 },
		{ "WheelDisplayController.wheelStopTargets", 8 }, { "Panel_Wheel.cardSlots", 3 }, { "UICardSet.slots", 3 },
		{ "UIMissionWidget.starsOn", 3 }, { "UIMissionWidget.starsOff", 3 }, { "UICardSlotManager.slots", 3 },
		{ "UISpriteRandomAnimator.sprites", 3 },
	};

	/// <summary>
	/// Widgets that no panel's field holds, placed where their panel shows them.
	/// </summary>
	static readonly (Type, string)[] widgets =
	{
		(typeof(UICanvasScaler), "Canvas"),
		(typeof(UICurrentCoinDisplayAnimate), "Canvas"),
		(typeof(UIGifPreview), "Canvas"),
		(typeof(UIDigbyRandomAnimator), "Panel_PreGame/_root/mainCanvasGroup/digbyCanvas"),
		(typeof(UIFancyFlash), "Panel_PreGame/_root/mainCanvasGroup/buttonGift"),
		(typeof(UIPlatformIcon), "Panel_PreGame/_root/mainCanvasGroup/buttonShop"),
		(typeof(UINewCard), "Panel_GiftPackAward/_root/_canvas/giftCards0/root/mainCanvas/newRoot"),
	};

	static readonly Dictionary<Type, Component> singletons = new Dictionary<Type, Component>();

	public static void Build()
	{
		// Emptied first, so a second Build never hands out components from an earlier scene.
		singletons.Clear();
		EngineHost.BeginScene();

		foreach (Type t in managers)
		{
			singletons[t] = new GameObject(t.Name).AddComponent(t);
		}
		new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
		GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
		foreach (Type t in panels)
		{
			GameObject go = new GameObject(t.Name, typeof(RectTransform));
			go.transform.SetParent(canvas.transform, false);
			singletons[t] = go.AddComponent(t);
		}
		// LogoContainer sits on its own root object, outside Canvas, but is shared like the
		// managers and panels.
		singletons[typeof(LogoContainer)] = new GameObject("Logo").AddComponent<LogoContainer>();

		// Every manager and panel exists before any is filled, so cross-references always find
		// their target; depth 0 lets blank children be filled down to eight levels below each one.
		foreach (Component c in singletons.Values.ToList())
		{
			Fill(c, 0);
		}
		// Runs after the fill because paths such as Panel_PreGame/_root/mainCanvasGroup/... name
		// objects that ContentParent and Reference created and named after fields; if Find returns
		// null, SetParent(null) leaves the widget at the scene root.
		foreach ((Type type, string path) in widgets)
		{
			GameObject go = new GameObject(type.Name, typeof(RectTransform));
			go.transform.SetParent(path == "Canvas" ? canvas.transform : canvas.transform.Find(path), false);
			Fill(go.AddComponent(type), 1);
		}
		// Throws if no UICurrentCoinDisplayAnimate was placed under Canvas, which the widgets list
		// guarantees.
		canvas.GetComponentInChildren<UICurrentCoinDisplayAnimate>().animate = true;

		EngineHost.EndScene();
	}

	/// <summary>
	/// Each serialized field left unset gets the scene's panel or manager of its type, a UIKey's container is the
	/// panel above it, and anything else a blank child object of its type (prefabs under an inactive holder).
	/// </summary>
	static void Fill(Component c, int depth)
	{
		// Runs before the field loop: it fills the root and canvas fields and returns the deepest
		// of them, so every other blank child is made beneath it and hides along with it.
		Transform parent = ContentParent(c);
		foreach (FieldInfo f in SerializedFields(c.GetType()))
		{
			Type t = f.FieldType;
			object value = f.GetValue(c);
			// Keyed by the declaring type, so an inherited field is looked up under its base class
			// name: UICardSlot.raritiesBig applies to every subclass of UICardSlot.
			string key = f.DeclaringType.Name + "." + f.Name;
			if (IsSceneRef(t))
			{
				// Unity's overloaded null check, so a destroyed reference counts as unset as well;
				// a field that is already set is kept.
				if ((value as Object) == null)
				{
					f.SetValue(c, Reference(c, f.Name, t, parent, depth));
				}
			}
			else if (t.IsArray && (IsSceneRef(t.GetElementType()) || lengths.ContainsKey(key)))
			{
				Type e = t.GetElementType();
				Array old = value as Array;
				int n = lengths.TryGetValue(key, out int len) ? len : (old == null ? 0 : old.Length);
				Array a = Array.CreateInstance(e, n);
				for (int i = 0; i < n; i++)
				{
					object item = old != null && i < old.Length ? old.GetValue(i) : null;
					if (IsSceneRef(e) && (item as Object) == null)
					{
						item = Reference(c, f.Name + i, e, parent, depth);
					}
					// Old items are copied over; a slot with no old item and no new reference
					// keeps its element default.
					if (item != null)
					{
						a.SetValue(item, i);
					}
				}
				// The field always gets a new array, even when the length is unchanged.
				f.SetValue(c, a);
			}
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSceneRef(t.GetGenericArguments()[0]))
			{
				IList list = (IList)(value ?? Activator.CreateInstance(t));
				int n = lengths.TryGetValue(key, out int len) ? len : list.Count;
				for (int i = 0; i < n; i++)
				{
					if (i >= list.Count)
					{
						list.Add(null);
					}
					if ((list[i] as Object) == null)
					{
						list[i] = Reference(c, f.Name + i, t.GetGenericArguments()[0], parent, depth);
					}
				}
				f.SetValue(c, list);
			}
			else if (value == null && t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				f.SetValue(c, Activator.CreateInstance(t));
			}
		}
		// Layout runs only after every field is set, because it moves and sizes those objects.
		Layout(c);
	}

	static object Reference(Component owner, string name, Type t, Transform parent, int depth)
	{
		// Walks up from the key's own object to the first UIContainer, and gives null rather than
		// a new container when there is none; this works because callers parent the object before
		// filling it.
		if (t == typeof(UIContainer) && owner is UIKey)
		{
			for (Transform p = owner.transform; p != null; p = p.parent)
			{
				if (p.GetComponent<UIContainer>() != null)
				{
					return p.GetComponent<UIContainer>();
				}
			}
			return null;
		}
		if (singletons.TryGetValue(t, out Component single))
		{
			return single;
		}
		// Any other UnityEngine.Object that is neither a Component nor a GameObject is made with
		// its parameterless constructor, or left null when the type is abstract.
		if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
		{
			return t.IsAbstract ? null : Activator.CreateInstance(t);
		}
		// A name containing prefab in any case (setPrefab, or setPrefab0 for array items) goes
		// under the owner's single inactive Prefabs child, not under the content parent, so the
		// template stays inactive and each copy must be activated by its user, as
		// Panel_CardSets.Populate does.
		if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0)
		{
			Transform holder = owner.transform.Find("Prefabs");
			if (holder == null)
			{
				holder = new GameObject("Prefabs").transform;
				holder.SetParent(owner.transform, false);
				holder.gameObject.SetActive(false);
			}
			parent = holder;
		}
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		if (t == typeof(GameObject))
		{
			return go;
		}
		// Transform and RectTransform fields get the new object's own transform; every other
		// component type is added to it.
		Component made = typeof(Transform).IsAssignableFrom(t) ? go.transform : go.AddComponent(t);
		// Only MonoBehaviours are filled, so built-in parts like Text or CanvasGroup are left as
		// added, and the depth cap ends chains of types that refer to each other.
		if (depth < 8 && made is MonoBehaviour)
		{
			Fill(made, depth + 1);
		}
		return made;
	}

	/// <summary>
	/// An object's content sits under its main canvas group, and that under its root, so hiding either hides it;
	/// a panel's root is shown when the panel gains focus.
	/// </summary>
	static Transform ContentParent(Component c)
	{
		Transform parent = c.transform;
		// The order of the names sets the nesting: each field found is made under the one before
		// it. For Panel_CardSets, _canvas's object goes under _root, and _canvas's transform is
		// returned, which matches widget paths such as Panel_GiftPackAward/_root/_canvas.
		foreach (string name in new[] { "_root", "root", "mainCanvasGroup", "_mainCanvasGroup", "mainCanvas", "_canvas", "canvas", "_canvasGroup" })
		{
			FieldInfo f = c.GetType().GetField(name);
			// GetField sees public fields only; a private, non-scene or already set field is
			// skipped and does not deepen the chain.
			if (f == null || !IsSceneRef(f.FieldType) || (f.GetValue(c) as Object) != null)
			{
				continue;
			}
			Component made;
			if (f.FieldType == typeof(GameObject))
			{
				GameObject go = new GameObject(name, typeof(RectTransform));
				go.transform.SetParent(parent, false);
				// A UIContainer's root object starts inactive; the roots of other objects start
				// active.
				go.SetActive(!(c is UIContainer));
				f.SetValue(c, go);
				made = go.transform;
			}
			else
			{
				made = (Component)Reference(c, name, f.FieldType, parent, 8);
				f.SetValue(c, made);
			}
			parent = made.transform;
		}
		return parent;
	}

	static void Layout(Component c)
	{
		// Places the stop targets on a unit circle around the spinner, 45 degrees apart, clockwise
		// from the top: i 0 is (0, 1), and i 2 at 90 degrees is (1, 0). Rewards cycle through the
		// enum values by i % count. wheelRewards must hold at least as many items as
		// wheelStopTargets, whose length of 8 comes from lengths.
		if (c is WheelDisplayController wheel)
		{
			Array values = Enum.GetValues(typeof(WheelRewards));
			for (int i = 0; i < wheel.wheelStopTargets.Length; i++)
			{
				float angle = i * 45f * Mathf.Deg2Rad;
				wheel.wheelRewards[i] = (WheelRewards)values.GetValue(i % values.Length);
				wheel.wheelStopTargets[i].SetParent(wheel.wheelSpinner, false);
				wheel.wheelStopTargets[i].localPosition = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0);
			}
			wheel.wheelPointer.localPosition = new Vector3(0, 1.2f, 0);
			wheel.prizeDropperEndPoint.localPosition = new Vector3(0, -2f, 0);
		}
		if (c is Panel_Customisation customisation)
		{
			// Puts the level label under the locked theme, so hiding the theme hides its level as
			// well.
			customisation.lockedThemeLevel.transform.SetParent(customisation.lockedTheme.transform, false);
		}
		if (c is Panel_CardSets sets)
		{
			// Gives the visible scroll area a height of 1920, against which the list's height is
			// compared.
			sets.canvasRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1920);
		}
		if (c is Panel_GiftPackAward gift)
		{
			gift.coinsCanvas.alpha = 0;
		}
		if (c is Panel_Language language)
		{
			// Makes one UIKey per SprocketLanguageCode name under the panel's _root and replaces
			// whatever Fill put in languageButtons; depth 1 lets each key be filled, so its
			// UIContainer resolves to Panel_Language.
			string[] codes = Enum.GetNames(typeof(SprocketLanguageCode));
			UIKey[] buttons = new UIKey[codes.Length];
			for (int i = 0; i < codes.Length; i++)
			{
				buttons[i] = (UIKey)Reference(c, codes[i], typeof(UIKey), language._root.transform, 1);
			}
			language.languageButtons = buttons;
		}
	}

	static bool IsSceneRef(Type t)
	{
		// Every UnityEngine.Object except ScriptableObject: fields of ScriptableObject types are
		// left as they are, with no blank object.
		return typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
	}

	static IEnumerable<FieldInfo> SerializedFields(Type t)
	{
		// Walks from the concrete type up to, but not including, MonoBehaviour; DeclaredOnly
		// yields each level's fields once, so inherited fields are not listed twice.
		for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Readonly and [NonSerialized] fields are skipped, then only public or
				// [SerializeField] instance fields are kept, which is Unity's own rule for
				// serialized fields.
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
				{
					continue;
				}
				if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
				{
					yield return f;
				}
			}
		}
	}
}
