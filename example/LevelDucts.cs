// The duct: its entry in the room's south-west, and in the duct's north-west the go-down opening and the weak spot
// (the duct hides when the player leaves it and shows again when it climbs in). World positions, all shaded by Wall_1
// from the guard's post: entry (128,128), the player taken from there to the duct at (160,160); go-down (64,160),
// taken from there to the room at (96,141); weak spot (16,184), falls from (40,160) to the room at (48,101); the
// level's exit, a trigger square of 48 at the duct's east end (544,96).
using UnityEngine;

public static partial class Scenes
{
	/// <summary>"DuctEntry" under the room's Objects, "GoDown" and "WeakSpot" under the duct's, the fall clip
	/// "WeakSpotFall" in the room, the duct's art "DuctRender" (shown while the player is in the duct) and the exit
	/// "EndLevelTrigger" under the duct's Triggers.</summary>
	static void Ducts(GameObject room, GameObject duct)
	{
		Floor roomFloor = room.GetComponent<Floor>();
		Floor ductFloor = duct.GetComponent<Floor>();
		GameObject render = new GameObject("DuctRender");
		render.transform.position = new Vector3(288, 96, -10);
		render.AddComponent<Renderer>().size = new Vector3(576, 192, 0);
		render.SetActive(false);

		GameObject entry = Opening(room, "DuctEntry", 128, 128, -24, -16, 24, 16);
		entry.AddComponent<BoxCollider>().size = new Vector3(32, 32, 10);
		entry.GetComponent<InteractiveObject>().m_InteractiveCollider = entry;
		GoUpInteraction goUp = entry.AddComponent<GoUpInteraction>();
		goUp.m_GoUpAnimation = Animated(Get(entry, "Anim"), new string[0], "PipeIn");
		goUp.m_FloorToGo = ductFloor;
		goUp.m_RenderDataToShow = render;
		goUp.m_Offset = new Vector3(32, 32, 0);

		GoDownInteraction goDown = Opening(duct, "GoDown", 64, 160, -16, 0, 16, 32).AddComponent<GoDownInteraction>();
		goDown.m_GoDownAnimation = Animated(Get(goDown.gameObject, "Anim"), new string[0], "PipeOut");
		goDown.m_FloorToGo = roomFloor;
		goDown.m_FloorToHide = ductFloor;
		goDown.m_RenderDataToHide = render;

		GameObject weakSpot = Opening(duct, "WeakSpot", 16, 184, -16, -24, 24, 8);
		FallInteraction fall = weakSpot.AddComponent<FallInteraction>();
		fall.m_BrokenVersion = Sprite(weakSpot, "Broken");
		// out of the duct, which hides when the fall starts
		GameObject fallClip = Get(room, "GroundLayer/WeakSpotFall");
		fallClip.transform.position = new Vector3(48, 101, 0);
		fall.m_FallAnimation = Animated(fallClip, new string[0], "Fall");
		fall.m_FloorToGo = roomFloor;
		fall.m_FloorToHide = ductFloor;
		fall.m_RenderDataToHide = render;

		Area<EndLevelTrigger>(ductFloor, "EndLevelTrigger", 544, 96);
	}

	/// <summary>A 32 x 32 sprite under the floor's "Objects" with its interactive zone (sprite-local, from (x0, y0) to
	/// (x1, y1)); its interactive point is its position (the interactions say so).</summary>
	static GameObject Opening(GameObject floor, string name, float x, float y, float x0, float y0, float x1, float y1)
	{
		GameObject go = Sprite(floor, "Objects/" + name);
		go.transform.position = new Vector3(x, y, 0);	// the player, taken to it plus an offset, keeps z 0
		go.renderer.size = new Vector3(32, 32, 0);
		go.AddComponent<Item>();
		tk2dSpriteDefinition definition = new tk2dSpriteDefinition { interactiveZoneType = tk2dSpriteDefinition.InteractiveZoneType.Set,
			interactiveZoneMin = new Vector2(x0, y0), interactiveZoneMax = new Vector2(x1, y1) };
		go.AddComponent<tk2dSprite>().collection = new tk2dSpriteCollectionData { spriteDefinitions = new[] { definition } };
		go.AddComponent<InteractiveObject>();
		return go;
	}
}
