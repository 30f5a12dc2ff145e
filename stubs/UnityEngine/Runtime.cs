// Stand-in for the Unity engine: Time, Screen, Application, Debug, Random and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float m_TimeScale = 1f;

		public static float timeScale
		{
			get { return m_TimeScale; }
			set { m_TimeScale = Math.Max(0f, value); }
		}

		public static float deltaTime
		{
			get { return (float)(EngineHost.FrameSeconds * m_TimeScale); }
		}

		public static float unscaledDeltaTime
		{
			get { return (float)EngineHost.FrameSeconds; }
		}

		public static float time
		{
			get { return (float)EngineHost.scaledTime; }
		}

		public static float unscaledTime
		{
			get { return (float)EngineHost.unscaledTime; }
		}

		public static int frameCount
		{
			get { return EngineHost.frameCount; }
		}
	}

	public static class Screen
	{
		internal static int m_Width = 1080;
		internal static int m_Height = 1920;

		public static int width
		{
			get { return m_Width; }
		}

		public static int height
		{
			get { return m_Height; }
		}

		public static float dpi
		{
			get { return 0f; }
		}

		/// <summary>
		/// The fullscreen argument is ignored here, and the new width and height are stored at
		/// once.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			m_Width = width;
			m_Height = height;
		}
	}

	public static class Application
	{
		/// GAME_SAVE_DIR when set, else "save" under the current directory; created on first use.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				if (string.IsNullOrEmpty(dir))
				{
					dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
				}
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		/// <summary>
		/// This stub only logs the link, while Unity opens it in the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Write(Format(message));
		}

		public static void LogWarning(object message)
		{
			Write("Warning: " + Format(message));
		}

		/// <summary>
		/// The context object is dropped here; in Unity it ties the message to that object in the
		/// Editor.
		/// </summary>
		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Write("Error: " + Format(message));
		}

		static string Format(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		static void Write(string line)
		{
			Console.Out.WriteLine(line);
			Console.Out.Flush();
		}
	}

	/// One seeded generator, so a run repeats; EngineHost.Reset seeds it again.
	public static class Random
	{
		internal const int DefaultSeed = 0;
		static System.Random rng = new System.Random(DefaultSeed);

		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		public static float value
		{
			get { return (float)rng.NextDouble(); }
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			return maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
		}
	}

	/// Text assets are the files under <app base dir>/Resources, whatever their extension; art is
	/// not shipped, so sprites and textures load as blank ones.
	public static class Resources
	{
		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static T Load<T>(string path) where T : Object
		{
			Type t = typeof(T);
			if (t == typeof(Sprite))
			{
				return (T)(Object)new Sprite { name = Path.GetFileName(path) };
			}
			if (t == typeof(Texture2D) || t == typeof(Texture))
			{
				return (T)(Object)new Texture2D(1, 1) { name = Path.GetFileName(path) };
			}
			// Any type other than Sprite, Texture, Texture2D, TextAsset or Object loads as null in
			// this stub, even where Unity would load an asset of that type.
			if (t != typeof(TextAsset) && t != typeof(Object))
			{
				return null;
			}
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full);
			string file = Path.GetFileName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			List<string> matches = new List<string>();
			foreach (string f in Directory.GetFiles(dir))
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase) && Path.GetExtension(f) != ".meta")
				{
					matches.Add(f);
				}
			}
			if (matches.Count == 0)
			{
				return null;
			}
			matches.Sort(StringComparer.Ordinal);
			return (T)(Object)ReadText(matches[0]);
		}

		static TextAsset ReadText(string file)
		{
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
		}
	}
}
