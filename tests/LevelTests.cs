/*
 * Checks the first level, reached from a fresh start through ToLevel: its starting state, walking
 * around Wall_1, dragging the camera, the pause menu and the toys screen. Each test runs typed
 * commands through Game.Run and reads the printed output. Where turns the `where NAME` lines into
 * positions for the asserts to compare.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class LevelTests
{
	/// <summary>From a fresh start: new game in slot 1, the intro, then the level ExWorld1_Lvl1.</summary>
	public const string ToLevel = "frames 200;key Return;frames 30;click Cont_NouvellePartie;frames 30;click Slot_1;frames 60;"
		+ "click Bt_Right;frames 30;click Bt_Right;frames 30;click Bt_Right;frames 90";

	/// <summary>The positions that `where NAME` printed, in order.</summary>
	public static List<(float x, float y)> Where(string output, string name)
	{
		List<(float, float)> found = new List<(float, float)>();
		// The pattern captures only x and y and skips z, and the name goes into it as typed.
		// Parsing with InvariantCulture reads the printed '.' decimals in any system locale. With
		// no match the list is empty, so a caller indexing [0] throws.
		foreach (Match m in Regex.Matches(output, name + @" at \(([-\d.]+), ([-\d.]+),"))
			found.Add((float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)));
		return found;
	}

	[Fact]
	public void TheLevelStartsWithItsHudMusicCameraInItsZoneAndShadows()
	{
		string output = Game.Run(ToLevel + ";show;where GameCamera;show ShadowManager;where Shadow");
		Assert.Contains("scene: ExWorld1_Lvl1", output);
		Assert.Contains("sound: MUSIC_WORLD_1", output);
		Assert.Contains("screen: IngameGUI", output);
		Assert.Contains("screen: InventoryGUI", output);
		Assert.Equal((0f, 128f), Where(output, "GameCamera")[0]);
		Assert.Equal((96f, 320f), Where(output, "Shadow")[0]);
	}

	[Fact]
	public void AClickOnTheFloorWalksAroundTheWallAndAClickInAWallWalksToTheNearestFreePoint()
	{
		string walk = "click 768 384";
		for (int i = 0; i < 20; i++)
			walk += ";frames 5;where Perso";
		// Floor clicks map screen to world as (x/2, y/2 + 128). So 768,384 gives (384,320), which
		// the 20th sample reaches. 520,304 gives (260,280), inside the wall's box checked below,
		// so the player stops at the free point (288,288).
		string output = Game.Run(ToLevel + ";" + walk + ";click 520 304;frames 90;where Perso");
		List<(float x, float y)> steps = Where(output, "Perso");
		foreach ((float x, float y) in steps)
			Assert.False(x > 240 && x < 272 && y > 144 && y < 400, "inside Wall_1 at " + x + ", " + y);
		Assert.Equal((384f, 320f), steps[19]);
		Assert.Equal((288f, 288f), steps[20]);
	}

	[Fact]
	public void DraggingScrollsTheCameraWithinTheUnlockedZones()
	{
		string output = Game.Run(ToLevel + ";drag -100 0;where GameCamera;drag -400 0;where GameCamera;drag 800 800;where GameCamera");
		List<(float x, float y)> camera = Where(output, "GameCamera");
		// A drag of -100 screen pixels moves the camera 50 world units. The next -400 would reach
		// 250 but stops at 192, and the diagonal drag back ends near the zone's corner at (0,0).
		Assert.Equal((50f, 128f), camera[0]);
		Assert.Equal((192f, 128f), camera[1]);
		Assert.True(camera[2].x <= 1 && camera[2].y <= 1);
	}

	[Fact]
	public void PauseStopsTheGameResumeGoesOnAndMainMenuAsksThenLoadsTheMenus()
	{
		string output = Game.Run(ToLevel + ";click 768 384;frames 10;key Escape;where Perso;frames 30;where Perso;show;"
			+ "key Escape;frames 10;where Perso;click Bt_Pause;frames 5;click Bt_MainMenu;frames 5;show;click Bt_Choice1;frames 60");
		List<(float x, float y)> player = Where(output, "Perso");
		// The first two samples are 30 frames apart during the pause and must match. The third,
		// taken after Escape again, must differ.
		Assert.Equal(player[0], player[1]);
		Assert.NotEqual(player[1], player[2]);
		Assert.Contains("screen: PauseGUI", output);
		Assert.Contains("Txt_Body: Go back to the main menu?", output);
		Assert.True(output.LastIndexOf("scene: Menus") > output.LastIndexOf("scene: ExWorld1_Lvl1"));
	}

	[Fact]
	public void TheToysScreenFromThePauseBrowsesTheToysAndGoesBack()
	{
		string output = Game.Run(ToLevel + ";key Escape;click Bt_Toys;frames 30;show;click Cont_ArrowL;frames 15;click Cont_ArrowR;frames 15;"
			+ "click Cont_Back;frames 30;show");
		Assert.Contains("Txt_Name: ???", output);
		Assert.Contains("Total: 00%", output);
		Assert.Contains("sound: FX_GUI_ERROR", output);
		Assert.Contains("sound: FX_GUI_ARROW", output);
		Assert.Single(Regex.Matches(output, "screen: ToyGUI"));
		Assert.Equal(2, Regex.Matches(output, "screen: PauseGUI").Count);
	}
}
