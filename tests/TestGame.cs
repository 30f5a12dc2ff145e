using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene on a new or prepared save in a folder of its own and runs the example's commands,
/// returning what they printed.
/// </summary>
public static class TestGame
{
	public static string SaveDir { get; private set; }

	public static string Start(string preparedSave = null, float seconds = 6f)
	{
		SaveDir = Path.Combine(Path.GetTempPath(), "digtest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(SaveDir);
		if (preparedSave != null)
		{
			File.WriteAllText(Path.Combine(SaveDir, GM.SAVE_FILE_NAME), preparedSave);
		}
		return Restart(seconds);
	}

	/// <summary>
	/// A new session on the same save folder.
	/// </summary>
	public static string Restart(float seconds = 6f)
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
		EngineHost.Reset();
		SprocketInputModule.realTimeBlocker = 0;
		return Run(() => ExampleScene.Build(), "wait " + seconds);
	}

	public static string Run(params string[] commands)
	{
		return Run(null, commands);
	}

	static string Run(Action first, params string[] commands)
	{
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			first?.Invoke();
			foreach (string c in commands)
			{
				Program.Run(c);
			}
		}
		finally
		{
			Console.SetOut(old);
		}
		return output.ToString();
	}

	public static string SaveFile()
	{
		return File.ReadAllText(Path.Combine(SaveDir, GM.SAVE_FILE_NAME));
	}

	public static SaveData Save
	{
		get { return GM.inst.currentSaveData; }
	}
}
