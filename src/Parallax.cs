/*
 * Moves the background with the camera: from its original position, by m_Ratio of the camera's
 * movement since the camera's original position (0 stays put in the world, 1 follows the camera).
 */
using UnityEngine;

[AddComponentMenu("Scripts/Camera/Parallax")]
public class Parallax : MonoBehaviour
{
	public float m_Ratio = 0.5f;

	private Vector3 m_OriginalCameraPosition;
	private Vector3 m_OriginalPosition;

	public void SetOriginalCameraPosition(Vector3 position)
	{
		m_OriginalCameraPosition = position;
		m_OriginalPosition = transform.position;
	}

	public void UpdateParallax(Vector3 cameraPosition)
	{
		Vector3 position = m_OriginalPosition + (cameraPosition - m_OriginalCameraPosition) * m_Ratio;
		position.z = m_OriginalPosition.z;
		transform.position = position;
	}
}
