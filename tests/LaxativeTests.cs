using System;
using System.Linq;
using Xunit;

/// <summary>The laxative donut of the example's level. It lies behind Wall_1 at (192,352); the guard's
/// toilet is in the room's south-east at (544,64). Floor clicks (screen = (world - (0,128)) x 2).</summary>
public class LaxativeTests
{
	// the laxative donut picked up (obtention screen included), out of the guard's sight
	const string TakeLaxative = "click Inv_LaxativeDonut;frames 45;click Pop_Action;frames 100;";
	// once the guard walks north: to (288,160) behind it, the donut put down there, back to the start
	const string DropBehindGuard = "frames 180;click 576 64;frames 80;click Cont_Slot1;frames 2;click 192 384;";

	static string Watch(int times)
	{
		return string.Concat(Enumerable.Repeat("frames 10;where Guard;show IconLayer;", times));
	}

	[Fact]
	public void TheGuardEatsItShowsTheToiletWalksThereWaitsThenGoesBackToItsPost()
	{
		string output = Game.InLevel(TakeLaxative + DropBehindGuard + Watch(50));
		Game.InOrder(output, "sound: FX_IG_PNJ_SURPRISED", "IconLayer: Pop_Donut", "sound: FX_IG_PNJ_EATDONUT",
			"Guard at (288.0, 160.0, 0.0) facing 53 playing Eating_000", "sound: FX_IG_LAXATIVE", "sound: FX_IG_GO_TO_TOILET",
			"IconLayer: Pop_Toilet", "Guard at (544.0, 64.0, 0.0)", "IconLayer:\n", "Guard at (320.0, 160.0, 0.0) facing 90 playing Stand_090");
		var guard = LevelTests.Where(output, "Guard");
		// the wait (5 s: 15 looks 10 frames apart), and no jump: 128 units a second at most
		Assert.InRange(guard.Count(p => p == (544f, 64f)), 14, 16);
		for (int i = 1; i < guard.Count; i++)
			Assert.True(Math.Sqrt(Math.Pow(guard[i].x - guard[i - 1].x, 2) + Math.Pow(guard[i].y - guard[i - 1].y, 2)) < 45, "jump at " + guard[i]);
	}

	[Fact]
	public void OnItsWayToTheToiletTheGuardPassesADonutByAndGoesForItOnlyOnceBack()
	{
		// while the guard waits at its post (facing west): the laxative donut put down north of Wall_1 (288,448), which it sees
		// when it turns north, a plain one at (448,256), which it sees only on its way to the toilet; hidden behind the wall
		string output = Game.InLevel(TakeLaxative + "click Inv_Donut;frames 45;click Pop_Action;frames 100;frames 340;"
			+ "click 576 640;frames 70;click Cont_Slot2;frames 2;click 896 256;frames 70;click Cont_Slot1;frames 2;click 448 448;"
			+ "where Inv_Donut;" + Watch(65));
		Game.InOrder(output, "Inv_Donut at (448.0, 256.0, 0.0)", "sound: FX_IG_LAXATIVE", "Guard at (544.0, 64.0, 0.0)",
			"sound: FX_IG_PNJ_SURPRISED", "IconLayer: Pop_Donut", "Guard at (448.0, 256.0, 0.0) facing 153 playing Eating_000");
		int start = output.IndexOf("sound: FX_IG_LAXATIVE");
		string trip = output.Substring(start, output.LastIndexOf("IconLayer: Pop_Toilet") - start);
		Assert.DoesNotContain("SURPRISED", trip);
		Assert.DoesNotContain("Pop_Donut", trip);
		Assert.Contains(LevelTests.Where(trip, "Guard"), p => Math.Abs(p.x - 448) + Math.Abs(p.y - 256) < 64);
	}

	[Fact]
	public void AGameOverAtTheToiletThenRetryPutsTheGuardBackOnItsPatrol()
	{
		// once it heads for the toilet: the camera to (192,0), the player round the wall's south end to (600,48), in front of it
		string output = Game.InLevel(TakeLaxative + DropBehindGuard + "frames 160;drag -400 300;click 816 94;frames 160;show IconLayer;"
			+ "frames 90;click Cont_GO;frames 20;where Guard;show IconLayer;frames 320;where Guard");
		Game.InOrder(output, "sound: FX_IG_LAXATIVE", "sound: FX_IG_PNJ_GAMEOVER", "Pop_Toilet", "sound: FX_GUI_GO",
			"Guard at (320.0, 160.0, 0.0) facing 90 playing Stand_090", "IconLayer:\n", "facing 180 playing Walk_180");
		Assert.DoesNotContain("Pop_Toilet", output.Substring(output.LastIndexOf("sound: FX_GUI_GO")));
	}
}
