using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game: in a process of its own from typed commands, or once in this process.</summary>
public static class Game
{
	static bool s_Started;

	/// <summary>A new empty data folder.</summary>
	public static string NewDataFolder()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	/// <summary>Runs the example with these commands typed in (one a line); returns what it printed.</summary>
	public static string Run(string commands, string dataPath = null, string language = null)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\"");
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.Environment["GAME_DATA_PATH"] = dataPath ?? NewDataFolder();
		if (language != null)
			info.Environment["GAME_LANGUAGE"] = language;
		using (Process process = Process.Start(info))
		{
			process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.True(process.ExitCode == 0, output);
			return output;
		}
	}

	/// <summary>Plays the level from its start (LevelTests.ToLevel) with these commands; no script fails meanwhile.</summary>
	public static string InLevel(string commands)
	{
		string output = Run(LevelTests.ToLevel + ";" + commands);
		Assert.DoesNotContain("error:", output);
		return output;
	}

	/// <summary>Each part is printed, after the one before.</summary>
	public static void InOrder(string output, params string[] parts)
	{
		int at = 0;
		foreach (string part in parts)
		{
			at = output.IndexOf(part, at);
			Assert.True(at >= 0, "missing in order: " + part + "\n" + output);
			at += part.Length;
		}
	}

	/// <summary>Starts the game once in this process (the engine stand-in is one world a process), with its own data folder.</summary>
	public static void StartHere()
	{
		if (s_Started)
			return;
		s_Started = true;
		Host.DataPath = NewDataFolder();
		Scenes.Register();
		Host.LoadFirstScene("SplashScreen");
		Frames(10);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Host.Frame();
	}
}
