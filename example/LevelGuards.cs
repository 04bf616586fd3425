// The room's guard: its patrol east of Wall_1 (it waits at its first nav point looking at the wall), its toilet in the
// room's south-east (544,64) where a laxative donut sends it, three donuts lying behind that wall at (192,224),
// (192,288) and (192,352) (the laxative one), and a checkpoint north of the pillar's west (64,512) that unlocks
// Zone_East.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The guard "Guard" under the room's PlayerLayer, its "Toilet" under the room's Objects, the donuts
	/// "Inv_Donut", "Inv_RadioactiveDonut" and "Inv_LaxativeDonut", the checkpoint "CheckPoint".</summary>
	static void Guards(GameObject room)
	{
		GameObject guard = Get(room, "PlayerLayer/Guard");
		guard.transform.position = new Vector3(320, 160, 0);
		guard.AddComponent<MovingObject>();
		guard.AddComponent<Item>();
		guard.AddComponent<VisionCone>().m_DisplayCone = true;
		guard.AddComponent<SecurityAgent>();
		GameObject toilet = Sprite(room, "Objects/Toilet");
		toilet.transform.position = new Vector3(544, 64, 0);
		toilet.renderer.size = new Vector3(32, 32, 0);
		guard.AddComponent<LaxativeSensibility>().m_ToiletPosition = toilet.transform.position;
		tk2dAnimatedSprite sprite = Animated(guard, new[] { "Stand_", "Walk_", "Stunned_", "Sick-Stand_000" },
			"Surprised_", "Eating_000", "Eating2_000", "Sick_000");
		Clip(guard, "Character_Pop", 0.5f);
		Clip(guard, "Character_PopFlip", 0.5f);
		// waits 10 s facing west, then walks north, south-east and back
		guard.AddComponent<NavPath>().m_NavPoints = new List<NavPoint>
		{
			new NavPoint { m_Position = new Vector3(320, 160, 0), m_Duration = 10, m_Animation = sprite.anim,
				m_Clip = sprite.GetClipIdByName("Stand_090"), m_EventToSend = "", m_EventToReceive = "",
				m_InteractiveObject = Get(room, "Objects/Photocopier").GetComponent<InteractiveObject>() },
			new NavPoint { m_Position = new Vector3(320, 544, 0), m_EventToSend = "", m_EventToReceive = "" },
			new NavPoint { m_Position = new Vector3(576, 384, 0), m_EventToSend = "", m_EventToReceive = "" },
		};

		GuardDonut(room, "Inv_Donut", 192, 224);
		GuardDonut(room, "Inv_RadioactiveDonut", 192, 288);
		GuardDonut(room, "Inv_LaxativeDonut", 192, 352);

		GameObject checkPoint = Get(room, "Triggers/CheckPoint");
		checkPoint.transform.position = new Vector3(64, 512, 0);
		checkPoint.AddComponent<BoxCollider>().size = new Vector3(96, 48, 10);
		checkPoint.AddComponent<Trigger>().m_Floor = room.GetComponent<Floor>();
		CheckPointTrigger trigger = checkPoint.AddComponent<CheckPointTrigger>();
		trigger.m_CameraZone = Get(room, "CameraZoneGroup/Zone_East").GetComponent<CameraZone>();
		trigger.m_PlayerPosition = new Vector3(64, 512, 0);
		trigger.m_CameraPosition = new Vector3(256, 448, 0);
	}

	/// <summary>A pickable donut lying at (x, y), picked up from 40 units around (no dialog after its obtention screen);
	/// a click on it walks the player there.</summary>
	static void GuardDonut(GameObject room, string name, float x, float y)
	{
		GameObject donut = Sprite(room, "Objects/" + name);
		donut.transform.position = new Vector3(x, y, 0);
		donut.renderer.size = new Vector3(24, 24, 0);
		donut.AddComponent<BoxCollider>().size = new Vector3(24, 24, 10);
		donut.AddComponent<Item>();
		tk2dSpriteDefinition definition = new tk2dSpriteDefinition { interactiveZoneType = tk2dSpriteDefinition.InteractiveZoneType.Set,
			interactiveZoneMin = new Vector2(-40, -40), interactiveZoneMax = new Vector2(40, 40) };
		donut.AddComponent<tk2dSprite>().collection = new tk2dSpriteCollectionData { spriteDefinitions = new[] { definition } };
		donut.AddComponent<PickableObjectInteraction>().m_DialogID = 0;
		donut.AddComponent<InteractiveObject>().m_InteractiveCollider = donut;
	}
}
