// Stand-in for the Unity engine: base of the game's scripts.
namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
	}
}
