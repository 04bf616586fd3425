// The room's machines (world positions, crosses every 32): the photocopier between Wall_1 and the guard's first nav point,
// which the guard runs from (320,160) and the player uses from x 304-368, y 112-176; in the north-east a vault (x 776-944,
// y 496-640) closed by Wall_3 and two security door leaves (x 744-776, y 496-572 and 572-648), whose card is used from the
// lobby before them (x 704-744); the radioactive barrel in that lobby (640,616), used from x 608-672, y 576-624; the book
// (416,416) and the blade (480,416) east of Wall_1's north end, behind the guard waiting at its first nav point, as (352,128)
// is, where the player uses the copier, the book and the blade.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>"Photocopier", "SecurityDoor" (its m_RightDoor "SecurityDoor_R") and "RadioactiveBarrel" under the room's
	/// Objects, with "Wall_3"; the pickable "Inv_Book" and "Inv_Blade". Built before the guard, whose first nav point holds
	/// the photocopier.</summary>
	static void Machines(GameObject room)
	{
		GameObject copier = Opening(room, "Photocopier", 296, 160, 8, -48, 72, 16);
		copier.GetComponent<tk2dSprite>().collection.spriteDefinitions[0].interactivePoint = new Vector2(24, 0);
		PhotocopierPNJInteraction photocopier = copier.AddComponent<PhotocopierPNJInteraction>();
		photocopier.m_AnimatedSprite = Animated(Get(copier, "Running"), new[] { "Copy" }).gameObject;
		photocopier.m_BrokenAnimation = Animated(Get(copier, "Broken"), new[] { "Smoke" }).gameObject;
		photocopier.m_ExplosionAnimation = Animated(Get(copier, "Explosion"), new string[0], "Explosion").gameObject;

		Wall(room, "Wall_3", 816, 464, 944, 496);
		Door(room, "SecurityDoor", 534).m_RightDoor = Door(room, "SecurityDoor_R", 610);

		GameObject barrel = Opening(room, "RadioactiveBarrel", 640, 616, -32, -40, 32, 8);
		barrel.AddComponent<BoxCollider>().size = new Vector3(32, 32, 10);
		barrel.GetComponent<InteractiveObject>().m_InteractiveCollider = barrel;
		RadioactiveBarrelInteraction radioactive = barrel.AddComponent<RadioactiveBarrelInteraction>();
		radioactive.m_LookDialogID = LevelDialog(5) != 0 ? 5 : -1;
		radioactive.m_ActionDialogID = LevelDialog(6) != 0 ? 6 : -1;

		Pickable(room, "Inv_Book", 416, 416, 0);
		Pickable(room, "Inv_Blade", 480, 416, 0);
	}

	/// <summary>A closed door leaf of 32 x 76 centred at (760, y): an occluder whose click walks the player to it, its light
	/// and its hidden opening clip; its card is used from the lobby x 704-744, y 496-640.</summary>
	static SecurityDoorInteraction Door(GameObject room, string name, float y)
	{
		GameObject go = Opening(room, name, 760, y, -56, 496 - y, -16, 640 - y);
		go.renderer.size = new Vector3(32, 76, 0);
		go.GetComponent<Item>().m_IsOccluder = true;
		go.AddComponent<BoxCollider>().size = new Vector3(32, 76, 10);
		go.GetComponent<InteractiveObject>().m_InteractiveCollider = go;
		SecurityDoorInteraction door = go.AddComponent<SecurityDoorInteraction>();
		door.m_LightAnim = Animated(Get(go, "Light"), new[] { "Light" });
		door.m_CloseDoorAnim = Animated(Get(go, "Opening"), new string[0], "Open");
		door.m_CloseDoorAnim.gameObject.SetActive(false);
		return door;
	}
}
