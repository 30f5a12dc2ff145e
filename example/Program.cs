// The start: plays Unity's part for the game's scripts. It builds the scene, runs the player loop and reads
// commands from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main()
	{
		// The scene is built and loaded before the first line is read, so every command sees live
		// objects.
		ExampleScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Run(line);
		}
	}

	public static void Run(string line)
	{
		// Splits on spaces; blank lines and lines starting with # are dropped before the echo, so
		// they leave no trace in the output.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		Console.WriteLine("> " + line.Trim());
		switch (words[0])
		{
			case "click":
				// Form: click Type[#N].Method [arg], for example click Panel_Wheel.OnClickedSpin.
				Click(words[1], words.Length > 2 ? words[2] : null);
				break;
			case "tap":
				// Presses at the screen centre for one frame, then releases there on the next.
				Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
				EngineHost.SetMouse(true, centre);
				EngineHost.Frame();
				EngineHost.SetMouse(false, centre);
				EngineHost.Frame();
				break;
			case "swipe":
				Swipe(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
				break;
			case "key":
				Key(words[1]);
				break;
			case "wait":
				EngineHost.Run(Number(words[1]));
				break;
			case "screen":
				foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
				{
					PrintScreen(root.transform, root.name);
				}
				break;
			case "save":
				// Prints the whole of every file in the persistent data folder, one after another.
				foreach (string file in Directory.GetFiles(Application.persistentDataPath))
				{
					Console.WriteLine(File.ReadAllText(file));
				}
				break;
			default:
				Console.WriteLine("Unknown command: " + words[0]);
				break;
		}
	}

	static float Number(string s)
	{
		// Invariant culture, so 0.5 parses the same on every machine locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// What a UI button does: calls the public method on the first (or N-th) active object of the type.
	/// </summary>
	static void Click(string target, string arg)
	{
		string[] parts = target.Split('.');
		string[] typeAndIndex = parts[0].Split('#');
		// Looked up by full name in the assembly that holds GM; the game classes here declare no
		// namespace, so the bare class name is enough.
		Type type = typeof(GM).Assembly.GetType(typeAndIndex[0]);
		int index = typeAndIndex.Length > 1 ? int.Parse(typeAndIndex[1]) : 0;
		if (type == null)
		{
			Console.WriteLine("No type " + typeAndIndex[0]);
			return;
		}
		List<Component> found = new List<Component>();
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			// Only active objects count, collected root by root, depth first; UICardSet#2 is the
			// third active UICardSet in that order.
			found.AddRange(root.GetComponentsInChildren(type, false).Where(c => c.gameObject.activeInHierarchy));
		}
		if (index >= found.Count)
		{
			Console.WriteLine($"No active {typeAndIndex[0]} #{index}");
			return;
		}
		// The first public instance method with that name and 0 parameters, or 1 when an argument
		// is given; other overloads with the same count are never reached.
		MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
		if (method == null)
		{
			Console.WriteLine($"No method {parts[1]} on {type.Name}");
			return;
		}
		object[] args = arg == null ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
		try
		{
			method.Invoke(found[index], args);
		}
		catch (TargetInvocationException e)
		{
			// Exceptions thrown inside the method are unwrapped and logged, so the command loop
			// goes on.
			Debug.LogError(e.InnerException);
		}
	}

	static object Convert(string s, Type t)
	{
		if (t.IsEnum)
		{
			// Enums parse by member name, case-sensitively; other types go through ChangeType, so
			// 3 becomes int 3 and true becomes bool true.
			return Enum.Parse(t, s);
		}
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static void Swipe(float x0, float y0, float x1, float y1)
	{
		const int steps = 10;
		// Eleven held frames move from the start to the end in ten equal steps (t = 0, 0.1, ...
		// 1), then one more frame releases at the end point.
		for (int i = 0; i <= steps; i++)
		{
			EngineHost.SetMouse(true, Vector2.Lerp(new Vector2(x0, y0), new Vector2(x1, y1), i / (float)steps));
			EngineHost.Frame();
		}
		EngineHost.SetMouse(false, new Vector2(x1, y1));
		EngineHost.Frame();
	}

	/// <summary>
	/// Presses and releases the key that the named input action of the game's input module is bound to.
	/// </summary>
	static void Key(string action)
	{
		object binding = SprocketInputModule.inst.interfaceBinding;
		// The action is a public field or property of interfaceBinding, and its key is the first
		// KeyCode field of the action's object, whatever its visibility.
		object act = binding.GetType().GetField(action)?.GetValue(binding) ?? binding.GetType().GetProperty(action)?.GetValue(binding);
		FieldInfo keyField = act?.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(f => f.FieldType == typeof(KeyCode));
		if (keyField == null)
		{
			Console.WriteLine("No input action " + action);
			return;
		}
		KeyCode key = (KeyCode)keyField.GetValue(act);
		EngineHost.PressKey(key);
		EngineHost.Frame();
		EngineHost.ReleaseKey(key);
		EngineHost.Frame();
	}

	/// <summary>
	/// Every active Text with its text and every CanvasGroup above alpha 0, leaving out what a hidden group holds.
	/// </summary>
	static void PrintScreen(Transform t, string path)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		CanvasGroup group = t.GetComponent<CanvasGroup>();
		if (group != null)
		{
			// A transparent group hides its whole subtree; groups inside a visible group print
			// their own alpha, not one multiplied through, for example
			// Canvas/Panel_Wheel/_root/_mainCanvasGroup [alpha 1.00].
			if (group.alpha <= 0f)
			{
				return;
			}
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} [alpha {1:0.00}]", path, group.alpha));
		}
		Text text = t.GetComponent<Text>();
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
		{
			Console.WriteLine($"{path} \"{text.text}\"");
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			PrintScreen(child, path + "/" + child.name);
		}
	}
}
