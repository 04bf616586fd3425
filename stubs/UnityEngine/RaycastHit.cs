// Stand-in for the Unity engine: what Collider.Raycast hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}
}
