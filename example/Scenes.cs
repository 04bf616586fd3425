// The scenes of the build, made in code as the editor's scene files hold them. Art is blank: names, sizes, places.
using System;
using System.IO;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Registers every scene under its name and build index (AudioManager picks the music from the index).</summary>
	public static void Register()
	{
		Host.RegisterScene("SplashScreen", 0, SplashScreen);
		for (int w = 1; w <= Profile.WORLD_COUNT; w++)
		{
			for (int l = 1; l <= Profile.LEVELS_PER_WORLD; l++)
				Host.RegisterScene("ExWorld" + w + "_Lvl" + l, (w - 1) * Profile.LEVELS_PER_WORLD + l, LevelScene);
		}
		Host.RegisterScene("Menus", 21, Menus);
		Host.RegisterScene("LevelLoader", 22, LevelLoaderScene);
	}

	/// <summary>The first scene: the objects the game keeps over loads (the GUI first: it resets its screens on a load before the others show theirs).</summary>
	public static void SplashScreen()
	{
		GUI();

		GameObject audio = new GameObject("AudioManager");
		audio.AddComponent<AudioListener>();
		AudioManager audioManager = audio.AddComponent<AudioManager>();
		for (int i = 0; i < audioManager.m_MusicClips.Length; i++)
			audioManager.m_MusicClips[i] = new AudioClip(((SoundType.MusicSoundType)i).ToString(), 60);
		for (int i = 0; i < audioManager.m_FXClips.Length; i++)
			audioManager.m_FXClips[i] = new AudioClip(((SoundType.FXSoundType)i).ToString(), 1);

		new GameObject("StaticSave").AddComponent<StaticSave>();
		new GameObject("MenuScheduler").AddComponent<MenuScheduler>();
		new GameObject("SceneManager").AddComponent<SceneManager>();
	}

	/// <summary>The menus scene: its input scheduler and the intro pages (the other screens are kept from the first scene).</summary>
	public static void Menus()
	{
		new GameObject("InputScheduler").AddComponent<InputScheduler>();
		Intro();
	}

	/// <summary>The loading scene: its loader and the "loading" text.</summary>
	public static void LevelLoaderScene()
	{
		GameObject loader = new GameObject("LevelLoader");
		loader.AddComponent<LevelLoader>().m_LoadingText = Text(loader, "Txt_Chargement");
	}

	/// <summary>A data file of src/Data (copied beside the program).</summary>
	static TextAsset Data(string file)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));
	}

	/// <summary>The object at path under parent, made where missing (at its parent's place).</summary>
	static GameObject Get(GameObject parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			Transform child = parent.transform.Find(name);
			if (child == null)
			{
				child = new GameObject(name).transform;
				child.parent = parent.transform;
				child.localPosition = Vector3.zero;
			}
			parent = child.gameObject;
		}
		return parent;
	}

	static tk2dTextMesh Text(GameObject parent, string path)
	{
		GameObject go = Get(parent, path);
		go.AddComponent<Renderer>();
		return go.AddComponent<tk2dTextMesh>();
	}

	static GameObject Sprite(GameObject parent, string path)
	{
		GameObject go = Get(parent, path);
		go.AddComponent<Renderer>();
		return go;
	}

	/// <summary>Adds a clip to the object's Animation (the first clip is its default one). Events call
	/// GUIAnimationEvent.OnEvent, which passes them to the screen.</summary>
	static void Clip(GameObject go, string name, float length, GUIScreen screen = null, params (float time, string name)[] events)
	{
		Animation animation = go.GetComponent<Animation>();
		if (animation == null)
			animation = go.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip(name, length);
		foreach ((float time, string name) e in events)
			clip.AddEvent(e.time, "OnEvent", e.name);
		animation.AddClip(clip, name);
		if (screen != null && go.GetComponent<GUIAnimationEvent>() == null)
			go.AddComponent<GUIAnimationEvent>().m_MainScreen = screen;
	}
}
