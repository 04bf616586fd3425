// Stand-in for the Unity engine: a box collider (center and size set by the host, around the object's position).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center, size;

		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}
}
