// Stand-in for the Unity engine: a collider shaped by a mesh (its bounds are the box of the mesh's vertices).
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		/// <summary>Box of the mesh vertices, offset by the object's position.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 p = transform.position;
				if (sharedMesh == null || sharedMesh.vertices.Length == 0)
					return new Bounds(p, Vector3.zero);
				Vector3 min = sharedMesh.vertices[0], max = min;
				foreach (Vector3 v in sharedMesh.vertices)
				{
					min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
					max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
				}
				return new Bounds(p + (min + max) / 2, max - min);
			}
		}
	}
}
