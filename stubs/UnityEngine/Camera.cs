// Stand-in for the Unity engine: an orthographic camera whose world units are pixels; its position is the world point at the screen's bottom-left.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;

		/// <summary>The camera the host marks as main (Host.MainCamera).</summary>
		public static Camera main { get { return Host.MainCamera; } }

		/// <summary>Ray along z from the world point under that screen pixel (divided by a tk2dCamera's zoomScale on this object).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			tk2dCamera tk = GetComponent<tk2dCamera>();
			float scale = tk != null ? tk.zoomScale : 1;
			return new Ray(transform.position + new Vector3(position.x, position.y, 0) / scale, Vector3.forward);
		}
	}
}
