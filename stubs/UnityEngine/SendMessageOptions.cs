// Stand-in for the Unity engine: whether SendMessage logs an error when no component has the method.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
