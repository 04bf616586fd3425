using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The guard of the example's level. It waits 10 s at (320,160) facing Wall_1, then walks north
/// to (320,544), south-east to (576,384) and back; at the level start about 7.3 s of its wait are left.
/// Floor clicks (screen = (world - (0,128)) x 2).</summary>
public class GuardTests
{
	// behind Wall_1 at (224,192) (in Inv_Donut's zone), in reach of the waiting guard but out of its sight
	const string BehindWall = "click 448 128;frames 45;";
	// around the wall's south end into the waiting guard's near zone (stopped there at once)
	const string IntoNearZone = "click 576 0;frames 45;";
	// in the open north of Wall_1 (288,448): out of the waiting guard's cone, in its far band once it turns north
	const string NorthOfWall = "click 576 640;frames 200;";
	// the donut picked up (obtention screen included), out of the guard's sight
	const string TakeDonut = "click Inv_Donut;frames 45;click Pop_Action;frames 100;";
	// once the guard walks north: to (288,160) behind it, the donut put down there, back to the start
	const string DropBehindGuard = "frames 180;click 576 64;frames 80;click Cont_Slot1;frames 2;click 192 384;";

	[Fact]
	public void TheGuardWaitsAtItsNavPointThenWalksItsLoopTurningItsCone()
	{
		string output = Game.InLevel("where Guard;frames 200;where Guard;frames 60;where Guard;frames 90;where Guard;frames 60;where Guard;"
			+ "frames 60;where Guard;frames 280;where Guard;frames 60;where Guard");
		Game.InOrder(output, "Guard at (320.0, 160.0, 0.0) facing 90 playing Stand_090", "Guard at (320.0, 160.0, 0.0) facing 90",
			"facing 180 playing Walk_180", "facing 302 playing Walk_045", "facing 49 playing Walk_045",
			"Guard at (320.0, 160.0, 0.0) facing 90 playing Stand_090", "Guard at (320.0, 160.0, 0.0) facing 90", "facing 180 playing Walk_180");

		// in this process: a path of one nav point held 0 s (the watcher's) keeps it there, looking the same way
		Game.StartHere();
		Game.Frames(300);
		Application.LoadLevel("ExWorld1_Lvl1");
		Game.Frames(5);
		GameObject watcher = GameObject.Find("Watcher");
		watcher.GetComponent<NavPath>().m_NavPoints[0].m_Duration = 0;
		Game.Frames(5);
		Assert.Equal(new Vector3(16, 632, 0), watcher.transform.position);
		Assert.Equal("Stand_090", watcher.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
	}

	[Fact]
	public void ThePlayerBehindTheWallIsNotSeenInTheNearZoneWithNothingBetweenEndsTheGameAtOnce()
	{
		string output = Game.InLevel(BehindWall + "where Perso;show IconLayer;" + IntoNearZone + "where Perso;"
			+ "click 192 384;frames 30;where Perso;click Bt_Pause;frames 5;show IconLayer;show");
		var player = LevelTests.Where(output, "Perso");
		Assert.Equal((224f, 192f), player[0]);
		Game.InOrder(output, "IconLayer: Pop_Action Stand\n", "sound: FX_IG_PNJ_GAMEOVER", "IconLayer: Pop_GameOver");
		Assert.Equal(player[1], player[2]);
		Assert.DoesNotContain("PauseGUI", output);
	}

	[Fact]
	public void FromAfarTheGuardStopsSuspiciousThenCatchesOrGoesOnOnceThePlayerHides()
	{
		string stay = Game.InLevel(NorthOfWall + "show IconLayer;frames 40;where Guard;show IconLayer;frames 30;where Guard;frames 40;show IconLayer");
		Game.InOrder(stay, "IconLayer:\n", "sound: FX_IG_PNJ_SUSPICIOUS", "IconLayer: Pop_Callout", "sound: FX_IG_PNJ_GAMEOVER", "IconLayer: Pop_GameOver");
		var guard = LevelTests.Where(stay, "Guard");
		Assert.Equal(guard[0], guard[1]);

		string hide = Game.InLevel(NorthOfWall + "frames 40;where Guard;show IconLayer;click 192 384;frames 10;show IconLayer;frames 70;where Guard;frames 30;where Guard");
		guard = LevelTests.Where(hide, "Guard");
		Game.InOrder(hide, "IconLayer: Pop_Callout", "IconLayer:\n", "facing 180 playing Walk_180");
		Assert.Equal(guard[0], guard[1]);
		Assert.True(guard[2].y > guard[1].y + 10);
		Assert.DoesNotContain("GAMEOVER", hide);
	}

	[Fact]
	public void TheGameOverScreenShowsOnceItsButtonsAnswerAfterTheShakeRetryRestartsTheLevelAndMenuGoesBack()
	{
		string output = Game.InLevel(TakeDonut + "show;" + IntoNearZone + "frames 30;show;click Cont_GO;frames 50;show;click Cont_GO;frames 20;"
			+ "where Perso;where Guard;where GameCamera;show;click Inv_Donut;frames 45;show IconLayer;" + IntoNearZone + "frames 90;"
			+ "click Cont_BackPc;frames 5;show;click Bt_Choice1;frames 60");
		output = output.Substring(output.IndexOf("scene: ExWorld1_Lvl1"));
		Game.InOrder(output, "Txt_Icon1: Inv_Donut_On", "sound: FX_IG_PNJ_GAMEOVER", "Caught!", "Txt_Retry: Retry",
			"sound: FX_GUI_GO", "Perso at (96.0, 320.0, 0.0)", "Guard at (320.0, 160.0, 0.0) facing 90", "GameCamera at (0.0, 128.0, 0.0)",
			"IconLayer: Pop_Action", "sound: FX_IG_PNJ_GAMEOVER", "Txt_Body: Go back to the main menu?", "scene: Menus");
		string shaking = output.Substring(0, output.IndexOf("Txt_Retry"));
		Assert.DoesNotContain("FX_GUI_GO", shaking);
		Assert.Contains("Caught!", shaking);
		Assert.Equal(2, output.Split("sound: FX_GUI_GAMEOVER_PUNCH").Length - 1);
		Assert.DoesNotContain("Txt_Icon1", output.Substring(output.IndexOf("sound: FX_GUI_GO")));
	}

	[Fact]
	public void TheCheckPointRecordedOnEntryUnlocksItsZoneAndARetryStartsThere()
	{
		string output = Game.InLevel("drag -800 0;where GameCamera;drag 800 0;" + TakeDonut + "click 128 760;frames 75;where Perso;"
			+ "click Cont_Slot1;frames 2;where Inv_Donut;drag -800 0;where GameCamera;drag 800 0;frames 330;click 448 128;frames 100;" + IntoNearZone
			+ "frames 90;click Cont_GO;frames 20;"
			+ "where Perso;where GameCamera;where Inv_Donut;show");
		var camera = LevelTests.Where(output, "GameCamera");
		Assert.True(camera[0].x <= 193 && camera[1].x > 193, output);
		Assert.Equal((64f, 512f), LevelTests.Where(output, "Perso")[0]);
		Game.InOrder(output, "Inv_Donut at (64.0, 512.0, 0.0)", "sound: FX_IG_PNJ_GAMEOVER", "sound: FX_GUI_GO", "Perso at (64.0, 512.0, 0.0)",
			"GameCamera at (0.0, 256.0, 0.0)", "no active object: Inv_Donut", "Txt_Icon1: Inv_Donut_On");
	}

	[Fact]
	public void TheGuardGoesForADroppedDonutInSightEatsItAndGoesOnButNotForDonutsBehindTheWall()
	{
		string output = Game.InLevel("frames 30;where Guard;show IconLayer;" + TakeDonut + DropBehindGuard + "frames 100;show IconLayer;"
			+ string.Concat(Enumerable.Repeat("frames 10;where Guard;", 12)) + "where Inv_Donut;frames 60;where Guard");
		Game.InOrder(output, "Guard at (320.0, 160.0, 0.0) facing 90 playing Stand_090", "IconLayer:\n", "sound: FX_IG_PUT_DONUT",
			"sound: FX_IG_PNJ_SURPRISED", "IconLayer: Pop_Donut", "sound: FX_IG_PNJ_EATDONUT", "Guard at (288.0, 160.0, 0.0) facing 53 playing Eating_000",
			"no active object: Inv_Donut", "Guard at (320.0, 160.0, 0.0) facing 90 playing Stand_090");

		// two donuts north of Wall_1 (288,448) and (352,448), seen in one frame as the guard turns north: it goes for the
		// first, then for the other
		string two = Game.InLevel("click Inv_RadioactiveDonut;frames 45;click Pop_Action;frames 100;" + TakeDonut + "frames 340;"
			+ "click 576 640;frames 70;click Cont_Slot1;frames 2;click 704 640;frames 30;click Cont_Slot1;frames 2;click 448 448;"
			+ string.Concat(Enumerable.Repeat("frames 10;where Guard;", 40)));
		Game.InOrder(two, "sound: FX_IG_PNJ_SURPRISED", "sound: FX_IG_PNJ_EATDONUT", "Guard at (288.0, 448.0, 0.0) facing 174 playing Eating_000",
			"sound: FX_IG_PNJ_SURPRISED", "Guard at (352.0, 448.0, 0.0)", "sound: FX_PNJ_ILL");
	}

	/// <summary>The sight grid: a grid away from the world origin, a side longer than 20 cells, a mesh of odd vertex count.</summary>
	[Fact]
	public void TheSightGridFindsTheWallsCrossed()
	{
		RaycastGrid grid = new RaycastGrid(new Vector2(1000, 1000), 10, 10, 32, 32);
		RaycastZone wall = new RaycastZone(1);
		wall.AddSegment(0, new Vector2(1100, 1080), new Vector2(1100, 1100));
		grid.AddRaycastZone(wall);
		Assert.True(grid.Raycast(new Vector2(1010, 1020), new Vector2(1300, 1250)));

		grid = new RaycastGrid(Vector2.zero, 40, 3, 32, 32);
		wall = new RaycastZone(1);
		wall.AddSegment(0, new Vector2(16, 48), new Vector2(1264, 48));
		grid.AddRaycastZone(wall);
		Assert.True(grid.Raycast(new Vector2(1200, 16), new Vector2(1200, 80)));

		MeshCollider collider = new GameObject("Pentagon").AddComponent<MeshCollider>();
		collider.sharedMesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(64, 0, 0), new Vector3(64, 0, 1), new Vector3(32, 64, 0) } };
		RaycastZone pentagon = RaycastZone.CreateFromMeshCollider(collider);
		Assert.True(pentagon.IsInside(new Vector3(32, 16, 0)));
	}

	[Fact]
	public void ARadioactiveDonutMakesTheGuardSickThenDizzyAndBlindUntilItGoesOn()
	{
		string output = Game.InLevel("click Inv_RadioactiveDonut;frames 45;click Pop_Action;frames 100;" + DropBehindGuard + "frames 200;"
			+ "where Pop_Dizzy;click 576 0;frames 75;where Perso;where Pop_Dizzy;show IconLayer;click 192 384;frames 75;where Pop_Dizzy;frames 40;where Guard");
		Game.InOrder(output, "sound: FX_IG_PNJ_EATDONUT", "sound: FX_PNJ_ILL", "Pop_Dizzy at (288.0, 260.0, 0.0) playing FX_Stars_04",
			"Perso at (288.0, 128.0, 0.0)", "playing FX_Stars_02", "IconLayer: Pop_Dizzy\n", "no active object: Pop_Dizzy",
			"Guard at (320.0, 160.0, 0.0) facing 90 playing Stand_090");
		Assert.DoesNotContain("GAMEOVER", output);
	}

	[Fact]
	public void AGameOverAddsADeathWithThePlayersPositionAndTheGuardsName()
	{
		Game.StartHere();
		string dataPath = Host.DataPath;
		Host.DataPath = Game.NewDataFolder();
		PlaytestLogger logger = new GameObject("PlaytestLogger").AddComponent<PlaytestLogger>();
		Object.DontDestroyOnLoad(logger.gameObject);
		logger.Initialize();
		Application.LoadLevel("ExWorld1_Lvl3");
		Game.Frames(2);
		foreach (string command in (BehindWall + IntoNearZone).Split(';'))
			Program.Execute(command);
		logger.OnFinishedLevel(1, 3, false, false);
		logger.Flush();
		string log = File.ReadAllText(Path.Combine(Host.DataPath, "PlaytestLogger.txt"));
		Object.Destroy(logger.gameObject);
		Host.DataPath = dataPath;
		Assert.Contains("Monde 1 Level 3", log);
		Assert.Contains("Nombre de morts : 1", log);
		Assert.Contains("position : (228.3, 128.0, 0.0), PNJ : Guard", log);
	}
}
