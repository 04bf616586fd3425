using Xunit;

/// <summary>The box and its loading zone, the projectile and the scanner, from typed commands in the example's level
/// (example/LevelGadgets.cs). Floor clicks: screen = (world - camera) x 2, the camera at (0,128) unless dragged.</summary>
public class GadgetTests
{
	// the box picked up at (160,160) (behind Wall_1) and got into from the bar
	const string IntoBox = "click Inv_Box;frames 40;click Pop_Action;frames 5;key Space;frames 20;click Cont_Slot1;";
	// the projectile picked up at (128,384), its obtention screen and dialog closed
	const string TakeProjectile = "click 256 512;frames 40;click Pop_Action;frames 5;key Space;frames 5;key Return;frames 5;";

	/// <summary>Plays the level from its start with these commands; no script fails meanwhile.</summary>
	static string Run(string commands)
	{
		string output = Game.InLevel(commands);
		return output.Substring(output.IndexOf("scene: ExWorld1_Lvl1"));
	}

	[Fact]
	public void TheBoxStopsHiddenOnTheLoadingZoneWhileTheGuardPassesAndOutOfItThePlayerMovesAgain()
	{
		// in the box toward (320,488): stopped on the zone; a floor click does not move it; the guard walks north past it
		string output = Run(IntoBox + "click 640 720;frames 80;where Perso;click 400 700;frames 30;where Perso;frames 150;where Guard;"
			+ "click Cont_Slot1;frames 2;click 400 700;frames 30;where Perso");
		Game.InOrder(output, "sound: FX_IG_BOX_IN", "Perso at (291.0, 475.0, 0.0) facing 236 playing BoxStand_135",
			"Perso at (291.0, 475.0, 0.0)", "sound: FX_IG_BOX_OUT", "Perso at (");
		Assert.True(LevelTests.Where(output, "Guard")[0].y > 475);
		Assert.NotEqual((291f, 475f), LevelTests.Where(output, "Perso")[2]);
		Assert.DoesNotContain("GAMEOVER", output);
	}

	[Fact]
	public void TheBoxHidesFromAPlainGuardBeyondItsBoxRadiusButNeverFromASecurityAgent()
	{
		// in the watcher's cone 146 units off (the camera dragged up to (0,256)): unseen in the box, caught out of it
		string watcher = Run(IntoBox + "drag 0 -400;click 352 688;frames 120;where Perso;show IconLayer;click Cont_Slot1;frames 5;"
			+ "where Pop_GameOver");
		Game.InOrder(watcher, "Perso at (160.0, 608.0, 0.0) facing 225 playing BoxStand_135", "IconLayer:\n", "sound: FX_IG_BOX_OUT",
			"sound: FX_IG_PNJ_GAMEOVER", "Pop_GameOver at (16.0,");
		// the guard, a security agent, sees the box in its near zone
		string guard = Run(IntoBox + "click 576 0;frames 45;where Perso");
		Game.InOrder(guard, "sound: FX_IG_PNJ_GAMEOVER", "playing BoxStand_090");
	}

	[Fact]
	public void TheProjectileIconIsOnWithAGuardInRangeAndSightAndAClickStunsItUntilItGoesOn()
	{
		// off out of range, off behind Wall_1, on behind the guard walking north (in range); the shot, then 3 s stunned
		string output = Run(TakeProjectile + "show;click 448 128;frames 45;show;frames 125;click 576 0;frames 30;show;"
			+ "click Cont_Slot1;frames 5;where Perso;where Guard;frames 80;where Guard;frames 20;where Guard");
		Game.InOrder(output, "Txt_Icon1: Inv_Projectile_Off", "Txt_Icon1: Inv_Projectile_Off", "Txt_Icon1: Inv_Projectile_On",
			"sound: FX_IG_PROJECTILE", "Perso at (288.0, 128.0, 0.0) facing", "playing Shoot_180", "playing Stunned_000",
			"playing Stunned_000", "playing Walk_180");
		var guard = LevelTests.Where(output, "Guard");
		Assert.Equal(guard[0], guard[1]);
		Assert.True(guard[2].y > guard[1].y + 10);
		Assert.DoesNotContain("GAMEOVER", output);
	}

	[Fact]
	public void TheLureSetsOffTheScannersAlarmTheGuardWalkingThroughSetsItsScreenGoingAndAGameOverStopsTheAlarm()
	{
		string output = Run("frames 60;where AlarmLight;show;frames 170;where ScannerScreen;frames 30;where ScannerScreen;where Guard;"
			+ "frames 220;click 576 0;frames 90;show");
		Game.InOrder(output, "sound: FX_IG_BOSS1_ALARM", "AlarmLight at (320.0, 320.0, 0.0) playing Alarm", "FX_IG_BOSS1_ALARM 1.00",
			"no active object: ScannerScreen", "sound: FX_IG_CONVEYORBELT_SCANNER", "ScannerScreen at (320.0, 320.0, 0.0) playing Scan",
			"Guard at (320.0, 3", "sound: FX_IG_PNJ_GAMEOVER");
		Assert.DoesNotContain("BOSS1_ALARM", output.Substring(output.IndexOf("GAMEOVER")));
	}
}
