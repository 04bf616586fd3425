// Stand-in for the Unity engine: float maths.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		/// <summary>1 for zero and positive values, as Unity (not 0 as Math.Sign).</summary>
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		/// <summary>Rounds .5 to even.</summary>
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}
}
