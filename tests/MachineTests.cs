/*
 * Plays the example level's machines from typed commands: the security door and its card, the
 * photocopier broken by coffee or blade, the checkpoint retry, the radioactive barrel and the book
 * that stuns the guard. ToCopier and TakeCoffee share the walking and pick-up steps, so a test can
 * bring an item in slot 1 to (352,128) behind the guard. The asserts then check the order of
 * sounds, screens, positions and object states in the output.
 */
using System.Linq;
using Xunit;

/// <summary>The machines of the example's level (example/LevelMachines.cs). The guard runs the
/// photocopier from (320,160) for about 7.3 s after the start, facing west, then walks its loop (back after about 8 s); the
/// player uses the copier, the book and the blade from (352,128), behind it. Floor clicks: screen = (world - (0,128)) x 2.</summary>
public class MachineTests
{
	// (352,128): by the north of Wall_1 while the guard waits, by the south once it walks north
	const string ToCopier = "click 704 0;";
	/// <summary>
	/// Click 192,64 is world (96,160), where a coffee lies. Its action icon picks it up, and the
	/// coffee ends in slot 1, the slot the tests then click.
	/// </summary>
	const string TakeCoffee = "click 192 64;frames 45;click Pop_Action;frames 5;key Space;frames 10;";

	[Fact]
	public void NearTheDoorTheCardIsUsableItsClickOpensBothLeavesAndIsUsedWithoutItNothingOpens()
	{
		string output = Game.InLevel("click Inv_Card;frames 30;click Pop_Action;frames 5;key Space;key Return;frames 10;click SecurityDoor_R;frames 200;"
			+ "where Perso;show;click Cont_Slot1;frames 5;show SecurityDoor;show SecurityDoor_R;frames 15;click SecurityDoor_R;frames 20;where Perso;show");
		Game.InOrder(output, "Perso at (736.0, 608.0", "Txt_Icon1: Inv_Card_On", "sound: FX_IG_SECURITYDOOR_OPEN", "sound: FX_IG_SECURITYDOOR_OPEN",
			"SecurityDoor: Opening\n", "SecurityDoor_R: Opening\n", "Perso at (768.0, 608.0");
		// No Txt_Icon1 line follows the last position print, so the used card has left the bar.
		Assert.DoesNotContain("Txt_Icon1", output.Substring(output.LastIndexOf("Perso at")));

		// Without the card, the same door clicks leave the player at (736,608). The door only
		// shows its Light state and makes no opening sound.
		string without = Game.InLevel("click SecurityDoor_R;frames 200;click Cont_Slot1;frames 20;click SecurityDoor_R;frames 20;where Perso;show SecurityDoor");
		Game.InOrder(without, "Perso at (736.0, 608.0", "SecurityDoor: Light\n");
		Assert.DoesNotContain("SECURITYDOOR_OPEN", without);
	}

	[Fact]
	public void TheGuardRunsTheCopierCoffeeBreaksItForGoodAndTheGuardComingBackIsSurprised()
	{
		string output = Game.InLevel("show;" + TakeCoffee + "frames 160;" + ToCopier + "frames 80;show;click Cont_Slot1;frames 3;where Perso;frames 15;"
			+ "show Photocopier;show;click 448 128;frames 140;" + string.Concat(Enumerable.Repeat("frames 5;where Guard;", 6)) + "show Photocopier");
		Game.InOrder(output, "sound: FX_PNJ_PHOTOCOPIER", "audio: FX Source 0: FX_PNJ_PHOTOCOPIER", "Txt_Icon1: Inv_Coffee_On", "sound: FX_IG_SHORT_CIRCUIT",
			"Perso at (352.0, 128.0, 0.0) facing 120 playing Action_135", "Photocopier: Running Broken\n", "screen: InventoryGUI\naudio",
			"sound: FX_IG_PNJ_SURPRISED", "Guard at (320.0, 160.0, 0.0) facing 90 playing Surprised_090", "Photocopier: Running Broken\n");
	}

	[Fact]
	public void ARetryFromACheckpointTakenBeforeRestoresTheCopierAndForgetsTheUsableCoffee()
	{
		// Click 128,760 is world (64,508), a checkpoint passed before the coffee is used. The
		// retry after the game over puts the player back at (64,512), with the copier running
		// again and the coffee off.
		string output = Game.InLevel(TakeCoffee + "click 128 760;frames 80;click 448 128;frames 120;" + ToCopier + "frames 50;click Cont_Slot1;frames 20;"
			+ "show Photocopier;frames 240;click Cont_GO;frames 20;where Perso;show Photocopier;show");
		Game.InOrder(output, "Photocopier: Running Broken\n", "sound: FX_IG_PNJ_GAMEOVER", "sound: FX_GUI_GO", "sound: FX_PNJ_PHOTOCOPIER",
			"Perso at (64.0, 512.0", "Photocopier: Running\n", "Txt_Icon1: Inv_Coffee_Off");
	}

	[Fact]
	public void TheBarrelsLookIconGivesItsDialogAndWithADonutItsActionMakesTheRadioactiveDonut()
	{
		string look = Game.InLevel("click RadioactiveBarrel;frames 170;show IconLayer;click Pop_Look;frames 5;show;key Return;frames 5;show");
		Game.InOrder(look, "IconLayer: Pop_Look Stand\n", "Txt_Quote: Radioactive waste. Better not touch it.", "screen: InventoryGUI\naudio");

		string action = Game.InLevel("click Inv_Donut;frames 45;click Pop_Action;frames 100;show;click RadioactiveBarrel;frames 170;show IconLayer;click Pop_Action;"
			+ "frames 5;where Perso;show;frames 15;show;key Space;frames 5;show;key Return;frames 5;show");
		Game.InOrder(action, "Txt_Icon1: Inv_Donut_On", "IconLayer: Pop_Action Stand\n", "Perso at (640.0, 608.0, 0.0) facing 180 playing Action_180",
			"screen: InventoryGUI\naudio", "screen: ObjectObtentionGUI", "Txt_Desc: Radioactive donut", "Txt_Quote: My donut glows now.",
			"Txt_Icon1: Inv_RadioactiveDonut_On");
	}

	[Fact]
	public void TheBookStunsTheGuardInReachShakingTheCameraAndTheBladeBreaksTheCopierInReach()
	{
		// Shared by the book and blade runs: it finishes picking up the clicked item, walks to the
		// copier spot and uses slot 1 from there.
		const string pickUp = "frames 100;click Pop_Action;frames 5;key Space;frames 10;show;" + ToCopier + "frames 100;show;click Cont_Slot1;";
		string book = Game.InLevel("click Inv_Book;" + pickUp + "where Perso;where Guard;frames 1;where GameCamera;frames 1;where GameCamera");
		Game.InOrder(book, "Txt_Icon1: Inv_Book_Off", "Txt_Icon1: Inv_Book_On", "sound: FX_IG_HIT_WITH_BOOK", "playing Shoot_135",
			"Guard at (320.0, 160.0, 0.0) facing 315 playing Stunned_045");
		// The camera starts at (0,128), so a frame sample away from it shows the shake.
		Assert.Contains(LevelTests.Where(book, "GameCamera"), camera => camera != (0f, 128f));

		string blade = Game.InLevel("click Inv_Blade;" + pickUp + "frames 2;where Perso;show Photocopier");
		Game.InOrder(blade, "Txt_Icon1: Inv_Blade_Off", "Txt_Icon1: Inv_Blade_On", "sound: FX_IG_SHORT_CIRCUIT", "sound: FX_IG_LASER_BLADE",
			"playing Shoot_135", "Photocopier: Running Broken Explosion\n");
	}
}
