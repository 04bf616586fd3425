// Stand-in for the Unity engine: a component that can be disabled (no Start / Update / LateUpdate while disabled).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}
}
