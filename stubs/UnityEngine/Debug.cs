// Stand-in for the Unity engine: log lines through Host.Log.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Host.Log("log: " + message);
		public static void LogWarning(object message) => Host.Log("warning: " + message);
		public static void LogError(object message) => Host.Log("error: " + message);
	}
}
