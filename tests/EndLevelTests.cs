/*
 * Each test plays the example in its own process, through the duct to the exit, with a data folder
 * it can read back afterwards; Game.InOrder checks the printed lines in sequence, and
 * MenuTests.Saved reads the level reached from the saved profile.
 */
using Xunit;

/// <summary>The level's exit at the duct's east end (544,96), reached by crawling from the duct's entry, and the
/// level selection's end-of-level animation in the level scene.</summary>
public class EndLevelTests
{
	/// <summary>
	/// Ends in a semicolon, so whatever is appended after it needs no separator of its own.
	/// </summary>
	const string ToExit = DuctTests.ClimbIn + ";click 960 384;frames 90;click 832 256;frames 150;show;show Cont_Levels;where Cont_Gary;";

	[Fact]
	public void TheExitSavesTheLevelUnlocksTheNextAsksBeforeGoingBackAndGoLoadsTheNext()
	{
		string dataPath = Game.NewDataFolder();
		string output = Game.Run(LevelTests.ToLevel + ";" + ToExit + "click Cont_BackPc;frames 5;show;click Bt_Choice2;key Return;frames 60",
			dataPath);
		Game.InOrder(output, "scene: ExWorld1_Lvl1", "sound: FX_IG_ENDLEVELDOOR_OPEN", "sound: FX_GUI_CONGRATULATIONS",
			"sound: FX_GUI_LEVEL_UNLOCKED", "screen: LevelSelectionGUI", "Txt_World: World 1",
			"Cont_Levels: Cont_Level1 Base_On Cont_Level2 Base_On Cont_Level3 Base_Off", "Cont_Gary at (462.0, 598.0, 0.0)",
			"Txt_Body: Go back to the main menu?", "sound: FX_GUI_GO", "scene: ExWorld1_Lvl2");
		Assert.Equal(1, MenuTests.Saved(dataPath).GetProfile(0).GetLevelReached());
	}

	[Fact]
	public void TheExitOfAWorldsLastLevelUnlocksTheNextWorldAndBackLoadsTheMenus()
	{
		// Levels 1 to 4 of world 1 are finished in the save beforehand, so Continue reaches level
		// 5, the world's last, as the expected scene line shows.
		string dataPath = MenuTests.SaveWith(p => { for (int l = 1; l <= 4; l++) p.OnFinishedLevel(1, l); });
		string output = Game.Run(MenuTests.Continue + "key Return;frames 60;" + ToExit + "click Cont_BackPc;click Bt_Choice1;frames 60",
			dataPath);
		Game.InOrder(output, "scene: ExWorld1_Lvl5", "sound: FX_GUI_CONGRATULATIONS", "Txt_World: World 2",
			"Cont_Levels: Cont_Level1 Base_On Cont_Level2 Base_Off", "scene: Menus");
		Assert.Equal(5, MenuTests.Saved(dataPath).GetProfile(0).GetLevelReached());
	}
}
