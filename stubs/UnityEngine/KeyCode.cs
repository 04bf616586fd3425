// Stand-in for the Unity engine: the keys the game reads, with the engine's numbers (they are in save files).
namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		A = 97,
		D = 100,
		Q = 113,
		S = 115,
		W = 119,
		Z = 122,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}
}
