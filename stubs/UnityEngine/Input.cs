// Stand-in for the Unity engine: keyboard and mouse as the host sets them; "Down"/"Up" are true in the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Reads key and button sets filled by Host calls, not by hardware; Host.Frame clears the Down
	/// and Up sets when each frame ends.
	/// </summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
		internal static readonly HashSet<int> s_Buttons = new HashSet<int>(), s_ButtonsDown = new HashSet<int>(), s_ButtonsUp = new HashSet<int>();

		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKeyDown => s_KeysDown.Count + s_ButtonsDown.Count > 0;

		public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_KeysUp.Contains(key);
		public static bool GetMouseButton(int button) => s_Buttons.Contains(button);
		public static bool GetMouseButtonDown(int button) => s_ButtonsDown.Contains(button);
		public static bool GetMouseButtonUp(int button) => s_ButtonsUp.Contains(button);

		internal static void ClearEdges()
		{
			s_KeysDown.Clear();
			s_KeysUp.Clear();
			s_ButtonsDown.Clear();
			s_ButtonsUp.Clear();
		}
	}
}
