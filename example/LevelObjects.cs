// The level's pickable objects and triggers, west of Wall_1 (out of the guard's sight; world positions, crosses
// every 32): Inv_Coffee (32,160) and (96,160), Inv_Box (160,160), Inv_Drop_G (224,160), Inv_Card (96,224: an
// occluder, taken from (64,224)), Inv_Projectile (128,384), the level's toy (32,448); trigger squares of 48 around
// (32,288) cutscene, (32,352) dialog, (96,448) monolog, (192,448) secret room.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The pickable objects (named as their items, the toy as its level's) and the four triggers.</summary>
	static void Objects(GameObject room)
	{
		Pickable(room, "Inv_Coffee", 32, 160, 0);
		Pickable(room, "Inv_Coffee", 96, 160, 0);
		Pickable(room, "Inv_Box", 160, 160, 0);
		Pickable(room, "Inv_Drop_G", 224, 160, 0);	// no inventory data
		Pickable(room, "Inv_Card", 96, 224, LevelDialog(3), -48, -16).GetComponent<Item>().m_IsOccluder = true;
		Pickable(room, "Inv_Projectile", 128, 384, -1);
		string level = Application.loadedLevelName;	// "ExWorld{w}_Lvl{l}"
		GameObject toy = Pickable(room, "Toy_W" + level[7] + "_L" + level.Substring(level.IndexOf("_Lvl") + 4), 32, 448, LevelDialog(4));
		toy.GetComponent<PickableObjectInteraction>().m_AnimatedObject = Sprite(toy, "Anim");

		Floor floor = room.GetComponent<Floor>();
		if (LevelDialog(1) != 0)
			Area<DialogTrigger>(floor, "DialogTrigger", 32, 352).m_DialogID = 1;
		if (LevelDialog(2) != 0)
		{
			MonologTrigger monolog = Area<MonologTrigger>(floor, "MonologTrigger", 96, 448);
			monolog.m_DialogID = 2;
			monolog.m_RelativeIconPosition = new Vector2(0, 40);
		}
		// the authored timeline: three seconds, then its end
		USSequencer sequence = new GameObject("Sequence").AddComponent<USSequencer>();
		sequence.Duration = 3;
		sequence.OnFinished = () => NotificationCenter.DefaultCenter.PostNotification(sequence, "OnEndCutscene");
		Area<CutsceneTrigger>(floor, "CutsceneTrigger", 32, 288).m_Sequence = sequence;
		Area<SecretRoomTrigger>(floor, "SecretRoomTrigger", 192, 448);
	}

	/// <summary>The id when the dialogs file holds that dialog for this level (key "(world-1)*5+level_id"), else 0 (none):
	/// the levels share this layout, not their texts.</summary>
	static int LevelDialog(int id)
	{
		string level = Application.loadedLevelName;
		int key = (level[7] - '1') * Profile.LEVELS_PER_WORLD + int.Parse(level.Substring(level.IndexOf("_Lvl") + 4));
		return Data("Dialogs.xml").text.Contains("<ID>" + key + "_" + id + "</ID>") ? id : 0;
	}

	/// <summary>A pickable object of 24 x 24 under the floor's "Objects"; its interactive zone (sprite-local) is the
	/// square of 32 at (zoneX, zoneY) from it, centred on its interactive point. Dialog 0 is none.</summary>
	static GameObject Pickable(GameObject room, string name, float x, float y, int dialog, float zoneX = -16, float zoneY = -16)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = Get(room, "Objects").transform;
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<Renderer>().size = new Vector3(24, 24, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(24, 24, 10);
		go.AddComponent<Item>();
		tk2dSpriteDefinition definition = new tk2dSpriteDefinition();
		definition.interactiveZoneType = tk2dSpriteDefinition.InteractiveZoneType.Set;
		definition.interactiveZoneMin = new Vector2(zoneX, zoneY);
		definition.interactiveZoneMax = new Vector2(zoneX + 32, zoneY + 32);
		definition.interactivePoint = new Vector2(zoneX + 16, zoneY + 16);
		go.AddComponent<tk2dSprite>().collection = new tk2dSpriteCollectionData { spriteDefinitions = new[] { definition } };
		go.AddComponent<InteractiveObject>().m_InteractiveCollider = go;
		go.AddComponent<PickableObjectInteraction>().m_DialogID = dialog;
		return go;
	}

	/// <summary>A trigger: a square of 48 at (x, y) under the floor's "Triggers", watching the player on that floor.</summary>
	static T Area<T>(Floor floor, string name, float x, float y) where T : TriggerBase
	{
		GameObject go = Get(floor.gameObject, "Triggers/" + name);
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(48, 48, 10);
		go.AddComponent<Trigger>().m_Floor = floor;
		return go.AddComponent<T>();
	}
}
