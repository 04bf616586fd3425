using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The duct (example/LevelDucts.cs): in from the room's entry, out by the go-down opening or the weak spot.</summary>
public class DuctTests
{
	// the view dragged down to the entry (128,128), a click on it walks the player there, its action icon climbs in; in the
	// duct the camera centres the player at (160,160): a click at pixel (512,384) + 2 * offset crawls there
	internal const string ClimbIn = "drag 0 300;click DuctEntry;frames 75;click Pop_Action;frames 25";
	const string ToWeakSpot = "click 254 382";	// (32,160): falls at (40,160), in the weak spot

	static void CameraOn((float x, float y) camera, (float x, float y) player)
	{
		Assert.True(Math.Abs(camera.x - player.x + 256) <= 1 && Math.Abs(camera.y - player.y + 192) <= 1, camera + " " + player);
	}

	[Fact]
	public void ThePlayerClimbsInCrawlsGoesDownClimbsAgainAndFallsThroughTheWeakSpotWithTheCameraFollowing()
	{
		string output = Game.Run(LevelTests.ToLevel + ";" + ClimbIn + ";where Perso;where GameCamera;where DuctRender"
			+ ";click 318 382;frames 30;where Perso;where GameCamera;click Pop_Action;frames 30;where Perso;where GameCamera;where Duct"
			+ ";click 64 448;frames 60;where Perso;where GameCamera;" + ClimbIn + ";where Duct"
			+ ";" + ToWeakSpot + ";frames 30;show IconLayer;frames 60;where Perso;where GameCamera");
		List<(float x, float y)> player = LevelTests.Where(output, "Perso");
		List<(float x, float y)> camera = LevelTests.Where(output, "GameCamera");
		Assert.Contains("sound: FX_IG_PIPE_IN", output);
		Assert.Equal((160f, 160f), player[0]);
		Assert.Contains("playing CrawlStand_000", output);
		Assert.Contains("DuctRender at", output);
		CameraOn(camera[0], player[0]);
		Assert.Equal((64f, 160f), player[1]);
		CameraOn(camera[1], player[1]);
		// down to the room, the duct hidden; the camera keeps to the room's zones, then follows the player up
		Assert.Contains("sound: FX_IG_PIPE_OUT", output);
		Assert.Contains("Perso at (96.0, 141.0, 0.0) facing 90 playing Stand_090", output);
		Assert.Contains("no active object: Duct", output);
		Assert.Equal((0f, 0f), camera[2]);
		Assert.Equal((32f, 224f), player[3]);
		Assert.Equal((0f, 32f), camera[3]);
		// in again (the entry works again), then the weak spot: its question icon, the fall to the room below
		Assert.Contains("Duct at", output);
		Assert.Contains("IconLayer: Pop_Question", output);
		Assert.Contains("sound: FX_IG_PIPE_FALL", output);
		Assert.Equal((48f, 101f), player[4]);
		Assert.Equal((0f, 0f), camera[4]);
		Assert.DoesNotContain("error:", output);
	}

	/// <summary>In this process, to see the inventory bar (off in the duct), the weak spot's renderers and the duct: broken
	/// and hidden by the fall, whole and shown again after a retry (posted as the game over's retry button does), and so
	/// again after another fall, back at a checkpoint taken before it.</summary>
	[Fact]
	public void ARetryRestoresTheWeakSpotAlsoForALaterCheckpoint()
	{
		Game.StartHere();
		Game.Frames(300);	// past the splash screen, which goes on to the menus
		Application.LoadLevel("ExWorld1_Lvl1");
		Game.Frames(5);
		Renderer weakSpot = GameObject.Find("WeakSpot").renderer;
		Renderer broken = weakSpot.transform.Find("Broken").renderer;
		GameObject duct = GameObject.Find("Duct");
		InventoryGUI inventory = (InventoryGUI)UnityEngine.Object.FindObjectOfType(typeof(InventoryGUI));
		Run(ClimbIn);
		Assert.False(inventory.IsActive());
		Run(ToWeakSpot + ";frames 120");
		Assert.True(inventory.IsActive());
		Assert.False(weakSpot.enabled);
		Assert.True(broken.enabled);
		Assert.False(duct.activeSelf);
		NotificationCenter.DefaultCenter.PostNotification(new Component(), "OnRetryLevel");
		Assert.True(weakSpot.enabled);
		Assert.False(broken.enabled);
		Assert.True(duct.activeSelf);
		Hashtable checkPoint = new Hashtable { { "playerPosition", new Vector3(64, 512, 0) }, { "cameraPosition", new Vector3(256, 448, 0) } };
		NotificationCenter.DefaultCenter.PostNotification(new Component(), "OnCheckPoint", checkPoint);
		Run(ClimbIn + ";" + ToWeakSpot + ";frames 120");
		Assert.False(duct.activeSelf);
		NotificationCenter.DefaultCenter.PostNotification(new Component(), "OnLoadCheckPoint");
		Assert.Equal(new Vector3(64, 512, 0), GameObject.Find("Perso").transform.position);
		Assert.True(weakSpot.enabled);
		Assert.False(broken.enabled);
		Assert.True(duct.activeSelf);
	}

	static void Run(string commands)
	{
		foreach (string command in commands.Split(';'))
			Program.Execute(command);
	}
}
