// Stand-in for the Unity engine: assets the host registered by path (Host.RegisterResource).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		/// <summary>The asset registered under that path, or null.</summary>
		public static Object Load(string path) => s_Assets.TryGetValue(path, out Object asset) ? asset : null;
	}
}
