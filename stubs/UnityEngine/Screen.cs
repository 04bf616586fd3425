// Stand-in for the Unity engine: a screen of fixed size.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 1024;
		public static int height => 768;
	}
}
