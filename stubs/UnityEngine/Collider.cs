// Stand-in for the Unity engine: a collider, hit by rays through its bounds' x,y area.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;

		/// <summary>World box of the collider.</summary>
		public abstract Bounds bounds { get; }

		/// <summary>Hits when the collider is enabled, its object active, and the ray's origin x,y lie in the bounds.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy)
				return false;
			Bounds b = bounds;
			Vector3 p = ray.origin, min = b.min, max = b.max;
			if (p.x < min.x || p.x > max.x || p.y < min.y || p.y > max.y)
				return false;
			hitInfo.collider = this;
			hitInfo.point = p;
			return true;
		}
	}
}
