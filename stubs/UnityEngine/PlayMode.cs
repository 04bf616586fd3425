// Stand-in for the Unity engine: how Animation.Play treats the other clips (here both stop them all: one layer).
namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}
}
