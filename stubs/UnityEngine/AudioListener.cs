// Stand-in for the Unity engine: where sound is heard from (only its transform is used).
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
	}
}
