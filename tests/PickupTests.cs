/*
 * Plays pick-ups, the obtention and dialog screens and the level triggers from typed commands,
 * then checks the printed output and the save file. Count tallies repeated lines, and Saved reads
 * profile 0 back from a data folder. SaveWith writes a profile into a folder before a run so that
 * Continue can open it. The two save helpers go through the static StaticSave.s_SaveData.
 */
using System;
using System.IO;
using Xunit;

/// <summary>Pick-ups, the obtention and dialog screens and the level's triggers, played from typed commands.
/// Floor clicks (screen = (world - (0,128)) x 2): (64,448) dialog trigger, (192,640) monolog, (64,320) cutscene,
/// (384,640) secret room, (192,384) the start point, (64,64) and (192,64) the coffees, (256,512) the projectile.</summary>
public class PickupTests
{
	/// <summary>
	/// ToLevel ends without a separator, so one is added before further commands are appended.
	/// </summary>
	const string Level = LevelTests.ToLevel + ";";
	// slot 1 of the continue list (a profile saved by the test): level selection at the level reached
	const string Continue = "frames 215;key Return;frames 20;click Cont_Continuer;click Slot_1;frames 20;";

	static int Count(string output, string part)
	{
		// Splitting on the part gives one more piece than there are occurrences. For example,
		// "xAyAz" split on "A" gives three pieces, so the count is 2, and an absent part gives 0.
		// Overlapping occurrences are not counted.
		return output.Split(part).Length - 1;
	}

	/// <summary>Profile 0 (slot 1) of the save file.</summary>
	static Profile Saved(string dataPath)
	{
		StaticSave.Load(Path.Combine(dataPath, "SaveData.ngo"));
		return StaticSave.s_SaveData.GetProfile(0);
	}

	/// <summary>Profile 0 of the data folder's save file (made when missing), changed by fill and saved.</summary>
	static string SaveWith(Action<Profile> fill, string dataPath = null)
	{
		dataPath = dataPath ?? Game.NewDataFolder();
		// Saved loads the folder's file into StaticSave, and the profile is created only when
		// missing. A second call on the same folder therefore adds to the earlier progress.
		if (!Saved(dataPath).IsCreated())
			StaticSave.s_SaveData.CreateProfile(0);
		fill(StaticSave.s_SaveData.GetProfile(0));
		StaticSave.Save(Path.Combine(dataPath, "SaveData.ngo"));
		return dataPath;
	}

	[Fact]
	public void AnObjectsIconTakesItThroughTheObtentionScreenAndItsDialogIntoTheBarAndTheSave()
	{
		string dataPath = Game.NewDataFolder();
		// The action icon is inactive until the card is clicked and the player walks to (64,224).
		// While the obtention screen is up, the floor click leaves the player there. A later click
		// on the card moves the player to (96,224).
		string output = Game.Run(Level + "where Pop_Action;click Inv_Card;frames 30;where Perso;where Pop_Action;click Pop_Action;frames 5;show;"
			+ "show Cont_object;click 768 384;frames 10;where Perso;key Space;show;key Return;show;click Inv_Card;frames 30;where Perso", dataPath);
		Game.InOrder(output, "no active object: Pop_Action", "Perso at (64.0, 224.0", "Pop_Action at (112.0, 256.0", "sound: FX_GUI_OBJECT_OBTENTION",
			"screen: ObjectObtentionGUI", "Txt_Desc: Security card: it opens the security doors.", "Cont_object: Inv_Card\n",
			"Perso at (64.0, 224.0", "screen: DialogGUI", "Txt_Face: Gary", "Txt_Quote: A card! Now the door should open.", "Txt_Icon1: Inv_Card_Off",
			"Perso at (96.0, 224.0");
		Assert.True(Saved(dataPath).IsItemUsed("Inv_Card"));
	}

	[Fact]
	public void TheToyIsSavedWithItsPhoneDialogThenIsGoneAndShownFound()
	{
		string dataPath = Game.NewDataFolder();
		Game.InOrder(Game.Run(Level + "click Toy_W1_L1;frames 60;click Pop_Action;frames 95;show DialogGUI;show;key Return;key Return;show", dataPath),
			"DialogGUI: Cont_Phone Txt_Face Txt_Quote\n", "Txt_Face: Boss", "Txt_Quote: A toy? There is one hidden in every level.");
		// The toy is saved as found. The Continue run then shows its mark on, the toy gone from
		// the level and the toys screen at 06%.
		Assert.True(Saved(dataPath).IsToyFound(1, 1));

		string output = Game.Run(Continue + "show Cont_Infos;key Return;frames 40;where Toy_W1_L1;key Escape;click Bt_Toys;frames 30;show", dataPath);
		Game.InOrder(output, "Cont_Toy Toy_On", "scene: ExWorld1_Lvl1", "no active object: Toy_W1_L1", "Txt_Name: Wind-up robot", "Total: 06%");
	}

	[Fact]
	public void AProfileWithAToyHearsNoToyDialogAgain()
	{
		// With a toy already found in level 1, the level 2 toy is a plain pick-up with no phone
		// dialog.
		string dataPath = SaveWith(p => { p.OnFinishedLevel(1, 1); p.OnToyFound(1, 1); });
		string output = Game.Run(Continue + "key Return;frames 40;click Toy_W1_L2;frames 60;click Pop_Action;frames 5;show;frames 95;show", dataPath);
		Game.InOrder(output, "scene: ExWorld1_Lvl2", "Txt_Desc: Yo-yo");
		Assert.DoesNotContain("screen: DialogGUI", output);
		Assert.True(Saved(dataPath).IsToyFound(1, 2));
	}

	[Fact]
	public void TheBarPutsANewItemFirstKeepsOneAtItsMaximumSwitchesTheBoxAndRefusesAnItemWithoutData()
	{
		// The box is on in slot 1 with one coffee in slot 2. Picking up the second coffee leaves
		// this text unchanged, so the count stays 1 and no third slot appears.
		const string bar = "Txt_Icon1: Inv_Box_On\n  Txt_Icon2: Inv_Coffee_Off\n  Txt_Count2: 1\n";
		string output = Game.Run(Level + "click 64 64;frames 40;click Pop_Action;frames 5;click Cont_Obtention_Obj;frames 20;"
			+ "click Inv_Box;frames 40;click Pop_Action;frames 5;key Space;frames 20;show;click 192 64;frames 30;click Pop_Action;frames 5;key Space;"
			+ "frames 20;show;click Cont_Slot1;show;click Cont_Slot1;show;click Inv_Drop_G;frames 40;click Pop_Action;frames 5;key Space");
		Game.InOrder(output, bar, "sound: FX_GUI_OBJECT_OBTENTION", bar, "Txt_Icon1: Inv_Box_Off", "Txt_Icon1: Inv_Box_On",
			"error: No data for object : Inv_Drop_G");
		Assert.DoesNotContain("Txt_Icon3", output);
	}

	[Fact]
	public void TheDialogTriggerShowsItsQuotesWithTheFacesOnceThenTheGameGoesOn()
	{
		// Click 64,448 is world (32,352). The trigger's three quotes give three dialog screens.
		// Walking out and back in gives no more, so the count stays 3.
		string output = Game.Run(Level + "click 64 448;frames 30;show;click Cont_Dialog;show;key Space;show;key Return;frames 10;where Perso;"
			+ "click 192 384;frames 30;click 64 448;frames 30;where Perso;show");
		Game.InOrder(output, "Txt_Face: Scientist\n  Txt_Quote: Hey! Who let a kid into the lab?", "Txt_Face: Gary\n  Txt_Quote: I am not a kid.",
			"Txt_Face: Scientist\n  Txt_Quote: Sure.", "Perso at (32.0, 352.0", "Perso at (32.0, 352.0");
		Assert.Equal(3, Count(output, "screen: DialogGUI"));
	}

	[Fact]
	public void TheMonologIconShowsInsideAndGivesItsDialogOnEveryEntry()
	{
		string output = Game.Run(Level + "where Pop_Look;click 192 640;frames 40;where Pop_Look;click Pop_Look;show;key Return;click 192 384;frames 40;"
			+ "where Pop_Look;click 192 640;frames 40;click Pop_Look;show");
		Game.InOrder(output, "no active object: Pop_Look", "Pop_Look at (96.0, 488.0", "Txt_Quote: This door is locked. I need a security card.",
			"no active object: Pop_Look", "Txt_Quote: This door is locked. I need a security card.");
	}

	[Fact]
	public void TheCutsceneTurnsTheBarOffAndTheCameraDeafOnceUntilItsEnd()
	{
		// During the cutscene the bar is off, and a drag leaves the camera at (0,128). Afterwards
		// the same drag moves it to (50,128), and entering again keeps the bar on.
		string output = Game.Run(Level + "click 64 320;frames 20;show Cont_Slots;drag -100 0;where GameCamera;frames 90;show Cont_Slots;"
			+ "drag -100 0;where GameCamera;click 192 384;frames 30;click 64 320;frames 30;show Cont_Slots");
		Game.InOrder(output, "no active object: Cont_Slots", "GameCamera at (0.0, 128.0", "Cont_Slots: Cont_Slot1", "GameCamera at (50.0, 128.0",
			"Cont_Slots: Cont_Slot1");
	}

	[Fact]
	public void TheSecretRoomPlaysItsJingleOnceWithTheMusicLowered()
	{
		// 240 frames: the level's music has faded in
		string output = Game.Run(Level + "frames 240;click 384 640;frames 40;show;frames 30;show;click 192 384;frames 40;click 384 640;frames 40");
		// Re-entering the secret room plays no second jingle.
		Game.InOrder(output, "sound: FX_IG_SECRET_ROOM", "MUSIC_WORLD_1 0.30", "MUSIC_WORLD_1 1.00");
		Assert.Equal(1, Count(output, "sound: FX_IG_SECRET_ROOM"));
	}

	[Fact]
	public void DialogsFollowTheLevelAndNegativeIdsTheGlobalOnesInTheSystemLanguage()
	{
		string output = Game.Run(Continue + "key Return;frames 40;click 64 448;frames 30;show;key Return;click 256 512;frames 40;click Pop_Action;"
			+ "frames 5;show;key Space;show", SaveWith(p => p.OnFinishedLevel(1, 1)), "French");
		Game.InOrder(output, "scene: ExWorld1_Lvl2", "Txt_Quote: Encore toi ? C'est le deuxième labo !", "Txt_Desc: Balle en caoutchouc",
			"Txt_Quote: Je l'ai !");
	}
}
