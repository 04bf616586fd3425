// Stand-in for the Unity engine: a scene load under way.
namespace UnityEngine
{
	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}
