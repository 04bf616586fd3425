// The level scenes "ExWorld{w}_Lvl{l}": every name builds the same small level (a room and a duct
// above it), its game camera and managers, and the prefabs the scripts load. Art is blank: names,
// sizes, places. Grids start at the world origin; wall edges stay off the 32-unit lines.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] s_Angles = { "000", "045", "090", "135", "180" };

	/// <summary>"Main" with the level's managers, the room (the player "Perso" in it) and the duct,
	/// the game camera with its background, the icon loader and its layer.</summary>
	public static void LevelScene()
	{
		if (Resources.Load("PathMaterial") == null)
			Prefabs();

		GameObject main = new GameObject("Main");
		main.AddComponent<GameManager>();
		main.AddComponent<InputScheduler>();
		main.AddComponent<InteractionManager>();
		main.AddComponent<TimeManager>();
		main.AddComponent<DynamicSave>();
		main.AddComponent<Inventory>().m_InventoryDataFile = Data("InventoryData.xml");
		main.AddComponent<DonutsManager>();

		// the room, 960 x 640: a wall to walk around, a pillar, a wall in the east part (whose camera zone a checkpoint unlocks)
		GameObject room = Floor("Room", Vector3.zero, 30, 20);
		Wall(room, "Wall_1", 240, 144, 272, 400);
		Wall(room, "Pillar", 144, 464, 208, 528);
		Wall(room, "Wall_2", 592, 464, 816, 496);
		CameraZone start = Zone(room, "Zone_Room", 0, 0, 704, 640, true);
		Zone(room, "Zone_East", 448, 0, 960, 640, false);

		// the duct, 576 x 192: a ring around one wall
		GameObject duct = Floor("Duct", new Vector3(0, 0, -10), 18, 6);
		Wall(duct, "DuctWall", 48, 48, 528, 144);
		Zone(duct, "Zone_Duct", 0, 0, 576, 384, true);

		GameObject perso = Get(room, "PlayerLayer/Perso");
		perso.transform.position = new Vector3(96, 320, 0);
		perso.AddComponent<MovingObject>();
		perso.AddComponent<Item>();
		Animated(perso, new[] { "Stand_", "Walk_", "BoxStand_", "BoxWalk_", "CrawlStand_", "CrawlWalk_" }, "Action_", "Shoot_");
		Machines(room);	// before the guard: its first nav point runs the photocopier
		Guards(room);
		Objects(room);
		Ducts(room, duct);
		Gadgets(room);

		// placed at the view's centre: it moves to the view's bottom-left when it wakes (zoom 2: a view of 512 x 384)
		GameObject camera = new GameObject("GameCamera");
		camera.transform.position = new Vector3(256, 320, 0);
		camera.AddComponent<tk2dCamera>();
		Host.MainCamera = camera.AddComponent<Camera>();
		GameCameraTablet tablet = camera.AddComponent<GameCameraTablet>();
		tablet.m_CurrentZone = start;
		GameObject background = new GameObject("Background");
		background.transform.position = new Vector3(480, 320, 10);
		background.AddComponent<Renderer>().size = new Vector3(960, 640, 0);
		tablet.m_Background = background.AddComponent<Parallax>();

		new GameObject("IconLoader").AddComponent<IconLoader>();
		new GameObject("IconLayer");
	}

	/// <summary>A floor with its layers, its grid of width x height cells, its camera zone group and its shadow manager.</summary>
	static GameObject Floor(string name, Vector3 position, int width, int height)
	{
		GameObject floor = new GameObject(name);
		floor.transform.position = position;
		floor.AddComponent<Floor>();
		Get(floor, "PlayerLayer");
		Get(floor, "GroundLayer");
		Grid grid = Get(floor, "Grid").AddComponent<Grid>();
		grid.m_Width = width;
		grid.m_Height = height;
		Get(floor, "CameraZoneGroup").AddComponent<CameraZoneGroup>();
		Get(floor, "ShadowManager").AddComponent<ShadowManager>().m_ShadowPrefab = (GameObject)Resources.Load("Prefabs/Shadow");
		return floor;
	}

	/// <summary>A wall from (x0, y0) to (x1, y1) under the floor's "Walls": an occluding Item with its box collider.</summary>
	static void Wall(GameObject floor, string name, float x0, float y0, float x1, float y1)
	{
		GameObject wall = Sprite(floor, "Walls/" + name);
		wall.transform.position = new Vector3((x0 + x1) / 2, (y0 + y1) / 2, floor.transform.position.z);
		wall.renderer.size = new Vector3(x1 - x0, y1 - y0, 0);
		wall.AddComponent<Item>().m_IsOccluder = true;
		wall.AddComponent<BoxCollider>().size = new Vector3(x1 - x0, y1 - y0, 10);
	}

	/// <summary>A camera zone from (x0, y0) to (x1, y1) in the floor's group.</summary>
	static CameraZone Zone(GameObject floor, string name, float x0, float y0, float x1, float y1, bool unlocked)
	{
		GameObject go = Get(floor, "CameraZoneGroup/" + name);
		go.transform.position = new Vector3((x0 + x1) / 2, (y0 + y1) / 2, 0);
		CameraZone zone = go.AddComponent<CameraZone>();
		zone.m_Size = new Vector2(x1 - x0, y1 - y0);
		zone.m_Unlocked = unlocked;
		return zone;
	}

	/// <summary>A renderer and an animated sprite on its first clip: the looped clips, then the ones
	/// played once (half a second); a name ending in "_" stands for its five angles, 000 to 180.</summary>
	static tk2dAnimatedSprite Animated(GameObject go, string[] looped, params string[] once)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		foreach (string[] names in new[] { looped, once })
		{
			foreach (string name in names)
			{
				foreach (string angle in name.EndsWith("_") ? s_Angles : new[] { "" })
					clips.Add(new tk2dSpriteAnimationClip { name = name + angle, frameCount = 15, loop = names == looped });
			}
		}
		go.AddComponent<Renderer>().size = new Vector3(32, 48, 0);
		tk2dAnimatedSprite sprite = go.AddComponent<tk2dAnimatedSprite>();
		sprite.anim = new tk2dSpriteAnimation { clips = clips.ToArray() };
		return sprite;
	}

	/// <summary>The prefabs the scripts load, made in the first level load: registered, they leave the
	/// scene and stay for the process.</summary>
	static void Prefabs()
	{
		foreach (string name in new[] { "Action", "Look" })
		{
			GameObject go = new GameObject("Pop_" + name);
			go.AddComponent<BoxCollider>().size = new Vector3(48, 48, 10);
			IconAction icon = go.AddComponent<IconAction>();
			icon.m_Stand = Animated(Get(go, "Stand"), new[] { "Stand" });
			icon.m_Clic = Animated(Get(go, "Clic"), new string[0], "Clic");
			Register("Prefabs/Pop/" + go.name, go);
		}
		foreach (string name in new[] { "Callout", "GameOver" })
		{
			GameObject go = new GameObject("Pop_" + name);
			go.AddComponent<IconAlarm>().m_Stand = Sprite(go, "Stand");
			Register("Prefabs/Pop/" + go.name, go);
		}
		foreach (string name in new[] { "Getout", "Sleep", "Donut", "Question", "Sick", "Toilet", "Coffee" })
		{
			GameObject go = new GameObject("Pop_" + name);
			go.AddComponent<BaseIcon>();
			Register("Prefabs/Pop/" + go.name, go);
		}
		GameObject dizzy = new GameObject("Pop_Dizzy");
		Animated(dizzy, new[] { "FX_Stars_01", "FX_Stars_02", "FX_Stars_03", "FX_Stars_04" });
		dizzy.AddComponent<IconDizzy>();
		Register("Prefabs/Pop/Pop_Dizzy", dizzy);

		GameObject flash = new GameObject("VisionCone");
		flash.AddComponent<Flash>();
		Register("Prefabs/VisionCone", flash);
		GameObject shadow = new GameObject("Shadow");
		shadow.AddComponent<Shadow>();
		Register("Prefabs/Shadow", shadow);
		Host.RegisterResource("PathMaterial", new Material { name = "PathMaterial" });
	}

	/// <summary>Registers a prefab, with a blank 48 x 48 renderer on its root where it has none.</summary>
	static void Register(string path, GameObject go)
	{
		if (go.renderer == null)
			go.AddComponent<Renderer>().size = new Vector3(48, 48, 0);
		Host.RegisterResource(path, go);
	}
}
