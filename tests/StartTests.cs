/*
 * Runs xUnit tests against the game through Game and the host data folder: a scripted run showing
 * the splash screen, saving and reloading profiles and settings, refusing a save file that holds
 * another serialized type, and writing a playtest log. Tests that touch saved files first call
 * Game.StartHere or Game.NewDataFolder.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheExampleShowsTheSplashScreenAndQuits()
	{
		string output = Game.Run("frames 10;show");
		Assert.Contains("scene: SplashScreen", output);
		Assert.Contains("screen: SplashScreenGUI", output);
	}

	[Fact]
	public void ProfilesAndSettingsSavedToTheDataFolderAreReadBack()
	{
		Game.StartHere();
		StaticSave.Load();
		StaticSave.s_SaveData.CreateProfile(1);
		StaticSave.SetMusicOn(0);
		StaticSave.Save();
		Assert.True(File.Exists(Path.Combine(Host.DataPath, "SaveData.ngo")));

		// Clearing the loaded data makes the next Load read back what Save wrote to disk rather
		// than keep the object in memory.
		StaticSave.s_SaveData = null;
		StaticSave.Load();
		Assert.True(StaticSave.s_SaveData.GetProfile(1).IsCreated());
		Assert.False(StaticSave.s_SaveData.GetProfile(0).IsCreated());
		Assert.Equal(0, StaticSave.GetMusicOn());
	}

	[Fact]
	public void ASaveFileHoldingAnotherTypeIsRefusedAndLeavesDefaults()
	{
		string path = Path.Combine(Game.NewDataFolder(), "SaveData.ngo");
		using (Stream stream = File.Open(path, FileMode.Create))
			new BinaryFormatter().Serialize(stream, new ArrayList { 1 });

		StaticSave.SetMusicOn(0);
		Assert.Throws<SerializationException>(() => StaticSave.Load(path));
		// Music was set to 0 before the failed load yet reads 1 here, and no profile exists.
		Assert.Equal(1, StaticSave.GetMusicOn());
		Assert.False(StaticSave.GetCurrentProfile().IsCreated());
	}

	[Fact]
	public void ThePlaytestLogWritesFinishedLevelsBesideAnEarlierLog()
	{
		Game.StartHere();
		PlaytestLogger logger = new GameObject("PlaytestLogger").AddComponent<PlaytestLogger>();
		Object.DontDestroyOnLoad(logger.gameObject);
		logger.Initialize();
		Application.LoadLevel("ExWorld1_Lvl2");
		Game.Frames(31);
		logger.OnFinishedLevel(1, 2, true, false);
		logger.Flush();
		string log = File.ReadAllText(Path.Combine(Host.DataPath, "PlaytestLogger.txt"));
		Assert.Contains("Monde 1 Level 2", log);
		Assert.Contains("Temps : 1", log);
		Assert.Contains("Toy trouve : True", log);
		Assert.DoesNotContain("Monde 1 Level 1", log);

		// A second Initialize finds the earlier log, so Flush writes a numbered file beside it.
		logger.Initialize();
		logger.Flush();
		Assert.True(File.Exists(Path.Combine(Host.DataPath, "PlaytestLogger1.txt")));
		Object.Destroy(logger.gameObject);
	}
}
