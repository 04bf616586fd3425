// Stand-in for the Unity engine: random numbers, from a fixed seed so that runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_Random = new System.Random(1);

		/// <summary>From min to max, max excluded.</summary>
		public static int Range(int min, int max) => s_Random.Next(min, max);
	}
}
