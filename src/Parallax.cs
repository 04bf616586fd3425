/*
 * Moves the background with the camera.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Camera/Parallax")]
public class Parallax : MonoBehaviour
{
	public void SetOriginalCameraPosition(Vector3 position)
	{
		throw new System.NotImplementedException();
	}

	public void UpdateParallax(Vector3 cameraPosition)
	{
		throw new System.NotImplementedException();
	}
}
