// Stand-in for the Unity engine: the host's side (scenes, resources, frames, input, settings) and the world it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>For example/ and tests only: drives the engine stand-in.</summary>
	public static class Host
	{
		/// <summary>Fixed time step of a frame (Time.deltaTime and smoothDeltaTime).</summary>
		public static float FrameTime = 1f / 30f;

		public static SystemLanguage Language { get; set; } = SystemLanguage.English;
		public static string DataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-stand-in");
		public static Camera MainCamera { get; set; }
		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();	// live scene objects, in creation order
		internal static readonly List<Object> s_Destroy = new List<Object>();
		static readonly List<Component> s_Held = new List<Component>();
		static bool s_Building;
		static readonly Dictionary<string, (int index, Action builder)> s_Scenes = new Dictionary<string, (int, Action)>();
		static string s_Pending;
		static AsyncOperation s_PendingOp;
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		public static void RegisterScene(string name, int buildIndex, Action builder) => s_Scenes[name] = (buildIndex, builder);

		/// <summary>Resources.Load(path) returns the asset. A GameObject leaves the scene: a prefab for Instantiate.</summary>
		public static void RegisterResource(string path, Object asset)
		{
			Resources.s_Assets[path] = asset;
			if (asset is GameObject go)
			{
				Detach(go.transform);
				foreach (GameObject g in Tree(go))
				{
					s_Objects.Remove(g);
					foreach (Component c in g.m_Components)
						s_Held.Remove(c);
				}
			}
		}

		public static void LoadFirstScene(string name) => Application.LoadLevel(name);

		internal static AsyncOperation Load(string name)
		{
			s_Pending = name;
			return s_PendingOp = new AsyncOperation();
		}

		/// <summary>Runs one frame: pending load, Start, Update, LateUpdate, deferred Destroy, then time and input edges.</summary>
		public static void Frame()
		{
			if (s_Pending != null)
				LoadPending();
			foreach (Component c in All())
				if (c.m_Awoken && !c.m_Started && Runs(c))
				{
					c.m_Started = true;
					Call(c, "Start", null);
				}
			foreach (Component c in All())
				if (c.m_Started && Runs(c))
					Call(c, "Update", null);
			foreach (Component c in All())
				if (c.m_Started && Runs(c))
					Call(c, "LateUpdate", null);
			foreach (Object o in s_Destroy.ToArray())
				if (o is GameObject go)
					Remove(go);
				else if (o is Component c && !(c.m_GameObject is null))
				{
					c.m_GameObject.m_Components.Remove(c);
					c.m_Destroyed = true;
				}
			s_Destroy.Clear();
			Time.time += FrameTime;
			Time.frameCount++;
			Input.ClearEdges();
		}

		static void LoadPending()
		{
			string name = s_Pending;
			AsyncOperation op = s_PendingOp;
			s_Pending = null;
			List<GameObject> kept = new List<GameObject>();
			foreach (GameObject go in Roots())
				if (go.m_Kept)
					kept.Add(go);
				else
					Remove(go);
			(int index, Action builder) = s_Scenes[name];
			Log("scene: " + name);
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			s_Building = true;
			builder();
			s_Building = false;
			foreach (Component c in s_Held.ToArray())
				if (!c.m_Awoken && c.gameObject.activeInHierarchy)
					Awake(c);
			s_Held.Clear();
			foreach (GameObject root in kept)
				foreach (GameObject g in Tree(root))
					g.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
			op.isDone = true;
		}

		public static void KeyDown(KeyCode key)
		{
			if (Input.s_Keys.Add(key))
				Input.s_KeysDown.Add(key);
		}

		public static void KeyUp(KeyCode key)
		{
			if (Input.s_Keys.Remove(key))
				Input.s_KeysUp.Add(key);
		}

		public static void MouseDown(int button)
		{
			if (Input.s_Buttons.Add(button))
				Input.s_ButtonsDown.Add(button);
		}

		public static void MouseUp(int button)
		{
			if (Input.s_Buttons.Remove(button))
				Input.s_ButtonsUp.Add(button);
		}

		public static void MouseMove(Vector3 screenPixels) => Input.mousePosition = screenPixels;

		/// <summary>Every live root object, of the scene and kept ones.</summary>
		public static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in s_Objects)
				if (go.transform.m_Parent is null)
					roots.Add(go);
			return roots;
		}

		public static void Log(string line) => Console.WriteLine(line);

		// --- the world: life cycle, messages, destruction ---

		/// <summary>A new component: Awake now if its object is active, held back while a scene builder runs.</summary>
		internal static void Created(Component c)
		{
			if (s_Building)
				s_Held.Add(c);
			else if (c.gameObject.activeInHierarchy)
				Awake(c);
		}

		/// <summary>Awake for the components of an object just activated, not yet awoken.</summary>
		internal static void WakeTree(GameObject go)
		{
			if (s_Building)
				return;
			foreach (GameObject g in Tree(go))
				if (g.activeInHierarchy)
					foreach (Component c in g.m_Components.ToArray())
						if (!c.m_Awoken)
							Awake(c);
		}

		static void Awake(Component c)
		{
			c.m_Awoken = true;
			Call(c, "Awake", null);
		}

		internal static void Send(List<Component> components, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				received |= Call(c, name, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		/// <summary>Calls the method of that name (public or not, inherited too, no or one parameter); false when there is none.</summary>
		static bool Call(Component c, string name, object value)
		{
			Type type = c.GetType();
			if (!s_Methods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; method == null && t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length < 2)
						{
							method = m;
							break;
						}
				s_Methods[(type, name)] = method;
			}
			if (method == null)
				return false;
			try
			{
				method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
			catch (Exception e)
			{
				// As the engine does: the exception is logged and the frame goes on.
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + type.Name + "." + name + ")\n" + e.StackTrace);
			}
			return true;
		}

		static bool Runs(Component c) => (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy;

		static List<Component> All()
		{
			List<Component> all = new List<Component>();
			foreach (GameObject go in s_Objects)
				all.AddRange(go.m_Components);
			return all;
		}

		/// <summary>The object and its descendants, parents first.</summary>
		static List<GameObject> Tree(GameObject go)
		{
			List<GameObject> tree = new List<GameObject> { go };
			for (int i = 0; i < tree.Count; i++)
				foreach (Transform child in tree[i].transform.m_Children)
					tree.Add(child.gameObject);
			return tree;
		}

		static void Detach(Transform t)
		{
			t.localPosition = t.position;
			t.m_Parent?.m_Children.Remove(t);
			t.m_Parent = null;
		}

		static void Remove(GameObject go)
		{
			Detach(go.transform);
			foreach (GameObject g in Tree(go))
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components)
					c.m_Destroyed = true;
				s_Objects.Remove(g);
			}
		}
	}
}
