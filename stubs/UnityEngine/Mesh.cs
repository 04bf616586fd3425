// Stand-in for the Unity engine: a mesh (only its vertices are kept).
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
	}
}
