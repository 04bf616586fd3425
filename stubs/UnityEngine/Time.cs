// Stand-in for the Unity engine: a fixed step a frame (Host.FrameTime).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime => Host.FrameTime;
		public static float smoothDeltaTime => Host.FrameTime;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
