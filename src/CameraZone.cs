/*
 * An area the camera view may be in: a rectangle of m_Size centred on the zone's position. Zones
 * of a group are siblings; a locked zone is skipped until a checkpoint unlocks it.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Camera/CameraZone")]
public class CameraZone : MonoBehaviour
{
	public Vector2 m_Size;
	public bool m_Unlocked;

	public bool IsInside(Vector2 point)
	{
		return GetCorrectionVector(point) == Vector2.zero;
	}

	/// <summary>
	/// The shortest displacement that brings the point inside the zone (zero when inside).
	/// </summary>
	public Vector2 GetCorrectionVector(Vector2 point)
	{
		Vector2 min = (Vector2)transform.position - m_Size / 2;
		Vector2 max = min + m_Size;
		Vector2 correction = Vector2.zero;

		if (point.x < min.x)
			correction.x = min.x - point.x;
		else if (point.x > max.x)
			correction.x = max.x - point.x;
		if (point.y < min.y)
			correction.y = min.y - point.y;
		else if (point.y > max.y)
			correction.y = max.y - point.y;

		return correction;
	}
}
