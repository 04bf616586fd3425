// The host: settings, scenes, then one command a line from standard input (README lists them).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		if (!string.IsNullOrEmpty(dataPath))
			Host.DataPath = dataPath;
		string language = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
		if (!string.IsNullOrEmpty(language))
		{
			if (!Enum.TryParse(language, true, out SystemLanguage known))
			{
				Console.Error.WriteLine("GAME_LANGUAGE: unknown language " + language + "; it takes " + string.Join(", ", Enum.GetNames<SystemLanguage>()));
				Environment.Exit(1);
			}
			Host.Language = known;
		}

		Scenes.Register();
		Host.LoadFirstScene("SplashScreen");

		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null && Execute(line))
		{
		}
		if (Host.QuitRequested)
			Console.WriteLine("quit: the game asked to quit");
	}

	/// <summary>Runs one typed command; false on `quit`.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		switch (words[0])
		{
			case "frames":
				Frames(int.Parse(words[1]));
				break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(words[1], true);
				Host.KeyDown(key);
				Host.Frame();
				Host.KeyUp(key);
				Host.Frame();
				break;
			case "click":
				float x, y;
				if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					Click(new Vector3(x, y, 0));
				else
					ClickObject(line.Substring(line.IndexOf("click") + 5).Trim());
				break;
			case "drag":
				Drag(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "show":
				if (words.Length > 1)
					ShowObject(words[1]);
				else
					Show();
				break;
			case "where":
				GameObject found = GameObject.Find(words[1]);
				Console.WriteLine(found == null ? "no active object: " + words[1] : words[1] + " at " + found.transform.position + Facing(found));
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
		return true;
	}

	/// <summary>The angle a moving object faces and the clip its animated sprite plays, where it has them.</summary>
	static string Facing(GameObject go)
	{
		MovingObject mover = go.GetComponent<MovingObject>();
		tk2dAnimatedSprite sprite = go.GetComponent<tk2dAnimatedSprite>();
		return (mover != null ? " facing " + mover.GetAngle().ToString("0") : "") + (sprite != null ? " playing " + sprite.CurrentClip.name : "");
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !Host.QuitRequested; i++)
			Host.Frame();
	}

	static void Click(Vector3 pixel)
	{
		Host.MouseMove(pixel);
		Host.MouseDown(0);
		Host.Frame();
		Host.MouseUp(0);
		Host.Frame();
	}

	/// <summary>Clicks the centre of an active object's collider, seen through the GUI camera for
	/// objects under the GUI root, else through the main camera.</summary>
	static void ClickObject(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null || go.collider == null)
		{
			Console.WriteLine("no active object with a collider: " + name);
			return;
		}
		Transform root = go.transform;
		while (root.parent != null)
			root = root.parent;
		Camera camera = root.GetComponent<GUIManager>() != null ? root.Find("GUICamera").GetComponent<Camera>() : Host.MainCamera;
		tk2dCamera tk = camera.GetComponent<tk2dCamera>();
		Vector3 pixel = (go.collider.bounds.center - camera.transform.position) * (tk != null ? tk.zoomScale : 1);
		pixel.z = 0;
		Click(pixel);
	}

	static void Drag(float dx, float dy)
	{
		Vector3 start = Input.mousePosition;
		Host.MouseDown(0);
		Host.Frame();
		for (int i = 1; i <= 5; i++)
		{
			Host.MouseMove(start + new Vector3(dx, dy, 0) * (i / 5f));
			Host.Frame();
		}
		Host.MouseUp(0);
		Host.Frame();
	}

	/// <summary>Prints the active GUI screens and the texts their active text meshes show, the texts
	/// outside the screens (the loading text), and the sounds playing with their volumes.</summary>
	static void Show()
	{
		foreach (GameObject root in Host.Roots())
		{
			GUIScreen[] screens = root.GetComponentsInChildren<GUIScreen>();
			foreach (GUIScreen screen in screens)
			{
				Console.WriteLine("screen: " + screen.m_Type);
				ShowTexts(screen.gameObject, "  ");
			}
			if (screens.Length == 0)
				ShowTexts(root, "text: ");
			AudioSource source = root.GetComponent<AudioSource>();
			if (source != null && source.isPlaying)
				Console.WriteLine("audio: " + root.name + ": " + source.clip.name + " " + source.volume.ToString("0.00", CultureInfo.InvariantCulture));
		}
	}

	static void ShowTexts(GameObject go, string prefix)
	{
		foreach (tk2dTextMesh text in go.GetComponentsInChildren<tk2dTextMesh>())
		{
			if (!string.IsNullOrEmpty(text.CommittedText) && (text.renderer == null || text.renderer.enabled))
				Console.WriteLine(prefix + text.name + ": " + text.CommittedText);
		}
	}

	/// <summary>Prints the names of the active objects under an active object (which marks are on).</summary>
	static void ShowObject(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			Console.WriteLine("no active object: " + name);
			return;
		}
		Console.Write(name + ":");
		foreach (Transform t in go.GetComponentsInChildren<Transform>())
			Console.Write(t == go.transform ? "" : " " + t.name);
		Console.WriteLine();
	}
}
