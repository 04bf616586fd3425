// Stand-in for the tk2d plug-in: the camera's pixel zoom; the engine's Camera reads zoomScale.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public float zoomScale = 1;

	/// <summary>Visible area in world units: the screen size divided by the zoom.</summary>
	public Vector2 ScaledResolution
	{
		get { return new Vector2(Screen.width / zoomScale, Screen.height / zoomScale); }
	}

	/// <summary>Nothing to recompute: ScaledResolution and Camera read zoomScale directly.</summary>
	public void UpdateCameraMatrix()
	{
	}
}
