/*
 * Drives the front end through typed commands: splash and title, main menu, new game and continue
 * slots, level selection, options, system language and music. SaveWith writes a save file through
 * StaticSave into a fresh data folder before the game runs on it. Saved reads a folder's file back
 * after the run. Both go through the static StaticSave.s_SaveData, so what one call builds or
 * loads is what the next StaticSave call sees. Two tests call Game.StartHere and then work on the
 * running scene directly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The front end, played from typed commands.</summary>
public class MenuTests
{
	// the title is over and the menu open
	const string Menu = "frames 215;key Return;frames 20;";
	// slot 1 of the continue list: level selection at the level reached
	internal const string Continue = Menu + "click Cont_Continuer;click Slot_1;frames 20;";

	/// <summary>A data folder whose save file holds profile 1 (slot 1) made by fill.</summary>
	internal static string SaveWith(Action<Profile> fill)
	{
		string dataPath = Game.NewDataFolder();
		// A new SaveData comes first, so fill only sees the profile made here and nothing an
		// earlier test left in the static state.
		StaticSave.s_SaveData = new SaveData();
		StaticSave.s_SaveData.CreateProfile(0);
		fill(StaticSave.GetCurrentProfile());
		StaticSave.Save(Path.Combine(dataPath, "SaveData.ngo"));
		return dataPath;
	}

	internal static SaveData Saved(string dataPath)
	{
		// Loading puts the file's data into StaticSave, and the returned object is that static
		// field, which the asserts read at once.
		StaticSave.Load(Path.Combine(dataPath, "SaveData.ngo"));
		return StaticSave.s_SaveData;
	}

	[Fact]
	public void TheSplashScreenFadesIntoTheTitleWithMenuMusic()
	{
		Game.InOrder(Game.Run("frames 115;show;frames 100;show"), "screen: SplashScreenGUI", "scene: Menus", "sound: MUSIC_MENU",
			"screen: MainMenuGUI", "Txt_TouchScreen: Press Enter");
	}

	[Fact]
	public void TheMainMenuOpensMovesChoosesAndAsksBeforeQuitting()
	{
		Game.InOrder(Game.Run("frames 215;click Cont_PressStart;frames 20;key DownArrow;key Return;show Cont_Slots;"
			+ "key Escape;key Escape;show;click Bt_Choice2;key Escape;click Bt_Choice1;show"),
			"sound: FX_GUI_GO", "sound: FX_GUI_CHOICE", "Cont_InfosNewGame Txt_InfosNewGame", "Txt_Body: Quit the game?", "Txt: No",
			"sound: FX_GUI_CLOSE", "quit: the game asked to quit");
	}

	[Fact]
	public void ANewGameSavesItsProfileThenTheIntroPagesLeadToTheFirstLevel()
	{
		string dataPath = Game.NewDataFolder();
		string output = Game.Run(Menu + "click Cont_NouvellePartie;click Slot_3;frames 20;show;key LeftArrow;click Bt_Right;frames 30;"
			+ "key RightArrow;frames 30;key RightArrow" + string.Concat(Enumerable.Repeat(";frames 1;show", 12)), dataPath);
		Game.InOrder(output, "screen: IntroGUI", "sound: FX_GUI_ERROR", "sound: FX_GUI_ARROW", "sound: FX_GUI_ARROW", "sound: FX_GUI_ARROW",
			"scene: LevelLoader", "text: Txt_Chargement: Loading...", "scene: ExWorld1_Lvl1");
		Assert.True(Saved(dataPath).GetProfile(2).IsCreated());
	}

	[Fact]
	public void ContinueListsTheProfilesAndOpensLevelSelectionAtTheLevelReached()
	{
		string off = Game.Run(Menu + "click Cont_Continuer;show");
		Assert.Contains("Txt_LoadGame_Off", off);
		Assert.DoesNotContain("Txt_InfosLoadGame", off);

		// i/5+1 and i%5+1 give world 1 levels 1 to 5, then world 2 levels 1 and 2. That makes
		// seven levels, so the slot shows Level 07 and selection opens on World 2.
		string dataPath = SaveWith(p => { for (int i = 0; i < 7; i++) p.OnFinishedLevel(i / 5 + 1, i % 5 + 1); p.OnToyFound(1, 2); });
		string output = Game.Run(Menu + "show;click Cont_Continuer;show;show Slot_2;click Slot_2;click Slot_1;frames 20;show", dataPath);
		Game.InOrder(output, "Txt_LoadGame_On: Continue", "Level: Level 07", "Total: 15%", "Level: New game", "Slot_2: Cont_txt Level Total LockBar",
			"sound: FX_GUI_ERROR", "screen: LevelSelectionGUI", "Txt_World: World 2");
	}

	[Fact]
	public void LevelSelectionMovesAmongUnlockedLevelsShowsTheMarksAndLoadsTheLevel()
	{
		// Selection opens on level 3, showing the toy mark on and the secret mark off. The left
		// arrow moves to level 2, where only the secret mark is on.
		string dataPath = SaveWith(p => { p.OnFinishedLevel(1, 1); p.OnFinishedLevel(1, 2); p.OnSecretFound(1, 2); p.OnToyFound(1, 3); });
		string output = Game.Run(Continue + "show Cont_Infos;key LeftArrow;frames 30;show Cont_Infos;show;click Cont_Level1;frames 30;"
			+ "key Return;frames 40", dataPath);
		Game.InOrder(output, "Cont_Infos: Cont_Toy Toy_On Cont_Secret Secret_Off", "sound: FX_GUI_CHOICE",
			"Cont_Infos: Cont_Toy Toy_Off Cont_Secret Secret_On", "Txt_World: World 1", "Total: 30%", "sound: FX_GUI_CHOICE",
			"scene: LevelLoader", "scene: ExWorld1_Lvl1");
	}

	[Fact]
	public void ALockedLevelOrWorldRefusesAndBackReturnsToTheMainMenu()
	{
		// On an empty profile, level 2 and the next world are locked. Both clicks give the error
		// sound, and World 1 stays shown.
		string output = Game.Run(Continue + "click Cont_Level2;click ArrowR;show;key Escape;frames 30;show", SaveWith(p => { }));
		Game.InOrder(output, "sound: FX_GUI_ERROR", "sound: FX_GUI_ERROR", "Txt_World: World 1", "sound: FX_GUI_CLOSE", "screen: MainMenuGUI");
		Assert.DoesNotContain("screen: LevelSelectionGUI", output.Substring(output.LastIndexOf("FX_GUI_CLOSE")));
	}

	[Fact]
	public void ANewGameOnAnExistingProfileAsksBeforeErasingIt()
	{
		string dataPath = SaveWith(p => { p.OnFinishedLevel(1, 1); p.OnFoundItem("Inv_Donut"); });
		Game.InOrder(Game.Run(Menu + "click Cont_NouvellePartie;click Slot_1;show;click Bt_Choice1;frames 20;show", dataPath),
			"Txt_Body: Erase this profile?", "screen: IntroGUI");
		// Accepting the erase resets the slot's profile: no level is reached and the donut is no
		// longer used.
		Assert.Equal(0, Saved(dataPath).GetProfile(0).GetLevelReached());
		Assert.False(Saved(dataPath).GetProfile(0).IsItemUsed("Inv_Donut"));
	}

	[Fact]
	public void OptionsSwitchMusicAndSoundsAtOnceAndSaveThem()
	{
		string dataPath = Game.NewDataFolder();
		string output = Game.Run("frames 430;key Return;click Cont_Options;frames 20;show;click Bt_Music;click Bt_FX;show;key Escape;"
			+ "key UpArrow;key Return;frames 20;show", dataPath);
		Game.InOrder(output, "MUSIC_MENU 1.00", "Txt: Music: off", "Txt: Sound effects: off", "audio: Music Source 1: MUSIC_MENU 0.00", "FX_GUI_GO 0.00",
			"sound: FX_GUI_CHOICE", "screen: OptionsGUI");
		// GetFXOn reads StaticSave's data, which Saved has just loaded from the same file.
		Assert.Equal((0, 0), (Saved(dataPath).GetMusicOn(), StaticSave.GetFXOn()));
	}

	[Fact]
	public void TheMenusSpeakTheSystemLanguage()
	{
		Game.InOrder(Game.Run("frames 215;key Space;click Cont_Options;frames 20;show;key Escape;key Escape;show", null, "French"),
			"Txt_NewGame: Nouvelle partie", "Txt: Musique : oui", "Txt_Back: Retour", "Txt_Body: Quitter le jeu ?", "Txt: Oui");
	}

	[Fact]
	public void CatalanGetsTheSpanishTexts()
	{
		Assert.Contains("Txt_NewGame: Nueva partida", Game.Run(Menu + "show", null, "Catalan"));
	}

	[Fact]
	public void AnIdWithoutAnEntryShowsNoText()
	{
		Game.StartHere();
		// A missing id yields the fixed text No Text.
		Assert.Equal("No Text", ((TextManager)UnityEngine.Object.FindObjectOfType(typeof(TextManager))).GetMenusText("Txt_Missing"));
	}

	[Fact]
	public void EachWorldHasItsMusicCrossFadedAndTheSavedVolumesApply()
	{
		string dataPath = SaveWith(p => { for (int l = 1; l <= 4; l++) p.OnFinishedLevel(1, l); });
		// FX is switched off in the data SaveWith left loaded, then saved again. The file then
		// holds four finished levels and no sound effects, so the run loads level 5.
		StaticSave.SetFXOn(0);
		StaticSave.Save(Path.Combine(dataPath, "SaveData.ngo"));
		string output = Game.Run("frames 430;show;key Return;frames 20;click Cont_Continuer;click Slot_1;show;frames 20;key Return;"
			+ "frames 60;show;frames 300;show", dataPath);
		Game.InOrder(output, "audio: Music Source 1: MUSIC_MENU 1.00", "audio: FX Source 0: FX_GUI_GO 0.00", "audio: FX Source 1: FX_GUI_GO 0.00",
			"scene: ExWorld1_Lvl5", "audio: Music Source 0: MUSIC_BOSS 0.00", "audio: Music Source 1: MUSIC_MENU 0.6", "audio: Music Source 0: MUSIC_BOSS 1.00");
		// The last menu music print comes before the boss music reaches 1.00, so the cross-fade
		// has ended by then.
		Assert.True(output.LastIndexOf("MUSIC_MENU") < output.IndexOf("MUSIC_BOSS 1.00"), output);
	}

	[Fact]
	public void AJingleLowersTheMusicAndTheSoundsUntilItEnds()
	{
		Game.StartHere();
		StaticSave.s_SaveData = new SaveData();
		// The parameterless Save and Load put fresh data in place before the menus load.
		StaticSave.Save();
		StaticSave.Load();
		Application.LoadLevel("Menus");
		Game.Frames(450);
		Component sender = GameObject.Find("AudioManager").transform;
		SoundHelper.PlayFXSound(sender, SoundType.FXSoundType.FX_GUI_GO);
		SoundHelper.PlayJingle(sender, SoundType.FXSoundType.FX_GUI_CONGRATULATIONS);
		// While the jingle plays, the music and the FX already playing drop to 0.3 and the jingle
		// plays at 1. After 31 frames the music is back at 1.
		Assert.Equal(new[] { 0.3f, 0.3f, 1f }, Volumes("MUSIC_MENU", "FX_GUI_GO", "FX_GUI_CONGRATULATIONS"));
		Game.Frames(31);
		Assert.Equal(new[] { 1f }, Volumes("MUSIC_MENU"));
	}

	static float[] Volumes(params string[] clips)
	{
		AudioSource[] sources = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().ToArray();
		// Single throws unless exactly one playing source holds the clip, so a missing or doubled
		// sound fails the test.
		return clips.Select(c => sources.Single(s => s.isPlaying && s.clip.name == c).volume).ToArray();
	}

	[Fact]
	public void ANewGameAfterALevelShowsTheIntroAgain()
	{
		string output = Game.Run(Menu + "click Cont_NouvellePartie;click Slot_1;frames 20;key RightArrow;frames 30;key RightArrow;frames 30;"
			+ "key RightArrow;frames 30;key Escape;click Bt_MainMenu;click Bt_Choice1;" + Menu + "click Cont_NouvellePartie;click Slot_2;frames 20;show");
		Game.InOrder(output, "scene: ExWorld1_Lvl1", "scene: Menus", "screen: IntroGUI");
	}
}
