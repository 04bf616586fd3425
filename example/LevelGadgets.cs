// The box's loading zone, a watcher and the security scanner (world positions): the loading zone from (256,448) to
// (326,502) north of Wall_1, on the guard's walk north (a boxed player entering it is put at (291,475)); the watcher, a
// PNJ with a vision cone but no SecurityAgent, in the north-west corner (16,632) looking east (the pillar shades the
// room's west from it); the scanner on the guard's walk north at (320,320) (zone of 32), on a belt (its id only) whose
// load, a lure, goes once through it, from (288,320) to (384,320), 4 s after the start (a nav path stands in for the belt).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>"LoadingZone" and "Scanner" (children "AlarmLight", "ScannerScreen") with its "Belt" under the room's
	/// Objects, "Watcher" and "Lure" under its PlayerLayer.</summary>
	static void Gadgets(GameObject room)
	{
		Opening(room, "LoadingZone", 256, 448, 0, 0, 70, 54).AddComponent<LoadingZoneInteraction>();

		GameObject watcher = Get(room, "PlayerLayer/Watcher");
		watcher.AddComponent<MovingObject>();
		watcher.AddComponent<Item>();
		watcher.AddComponent<VisionCone>();
		tk2dAnimatedSprite sprite = Animated(watcher, new[] { "Stand_", "Stunned_" });
		NavPoint east = GadgetPoint(16, 632, 10);
		east.m_Animation = sprite.anim;
		east.m_Clip = sprite.GetClipIdByName("Stand_090");
		east.m_Flip = true;
		watcher.AddComponent<NavPath>().m_NavPoints = new List<NavPoint> { east };

		GameObject belt = Get(room, "Objects/Belt");
		belt.transform.position = new Vector3(336, 320, 0);
		SecurityScannerInteraction scanner = Opening(room, "Scanner", 320, 320, -16, -16, 16, 16).AddComponent<SecurityScannerInteraction>();
		scanner.m_ConveyorBelt = belt.AddComponent<ConveyorBelt>();
		scanner.m_ConveyorBelt.m_ID = 1;
		scanner.m_AlarmLight = Animated(Get(scanner.gameObject, "AlarmLight"), new[] { "Alarm" });
		scanner.m_ScannerScreen = Animated(Get(scanner.gameObject, "ScannerScreen"), new string[0], "Scan");

		GameObject lure = Get(room, "PlayerLayer/Lure");
		lure.AddComponent<MovingObject>().m_Speed = 64;
		lure.AddComponent<Item>();
		lure.AddComponent<Lure>();
		Animated(lure, new[] { "Stand_", "Walk_" });
		lure.AddComponent<NavPath>().m_NavPoints = new List<NavPoint> { GadgetPoint(288, 320, 4), GadgetPoint(384, 320, 1e6f) };
	}

	/// <summary>A nav point at (x, y) held for that many seconds.</summary>
	static NavPoint GadgetPoint(float x, float y, float duration)
	{
		return new NavPoint { m_Position = new Vector3(x, y, 0), m_Duration = duration, m_EventToSend = "", m_EventToReceive = "" };
	}
}
