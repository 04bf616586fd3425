// Stand-in for the Unity engine: scene loading and the settings the host gives.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		/// <summary>Host.DataPath (created if missing; no trailing separator).</summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Host.DataPath);
				return Host.DataPath;
			}
		}

		public static SystemLanguage systemLanguage => Host.Language;

		public static void Quit() => Host.QuitRequested = true;

		/// <summary>The load happens at the start of the next frame.</summary>
		public static void LoadLevel(string name) => Host.Load(name);
		public static AsyncOperation LoadLevelAsync(string levelName) => Host.Load(levelName);
	}
}
