/*
 * The camera zones of a floor (its CameraZone children): keeps the camera view inside the
 * unlocked ones. Each corner of the view must lie in an unlocked zone; a corner outside is
 * brought back into the nearest one.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Camera/CameraZoneGroup")]
public class CameraZoneGroup : MonoBehaviour
{
	/// <summary>
	/// The correction to add to the movement of the view whose corners go from p to pFuture
	/// (bottom-left, top-left, top-right, bottom-right); zero when the view stays inside.
	/// </summary>
	public Vector2 GetCollisionResponse(Vector2 p0, Vector2 p0Future, Vector2 p1, Vector2 p1Future, Vector2 p2, Vector2 p2Future, Vector2 p3, Vector2 p3Future)
	{
		CameraZone[] zones = GetComponentsInChildren<CameraZone>();
		Vector2 response = Vector2.zero;

		foreach (Vector2 p in new Vector2[] { p0Future, p1Future, p2Future, p3Future })
		{
			Vector2 correction = GetCorrectionVector(p, zones);
			if (Mathf.Abs(correction.x) > Mathf.Abs(response.x))
				response.x = correction.x;
			if (Mathf.Abs(correction.y) > Mathf.Abs(response.y))
				response.y = correction.y;
		}

		return response;
	}

	/// <summary>
	/// The displacement that brings the point back inside the unlocked zones (zero when inside).
	/// </summary>
	public Vector2 GetCorrectionVector(Vector2 point)
	{
		return GetCorrectionVector(point, GetComponentsInChildren<CameraZone>());
	}

	private Vector2 GetCorrectionVector(Vector2 point, CameraZone[] zones)
	{
		Vector2 nearest = Vector2.zero;
		bool found = false;

		foreach (CameraZone zone in zones)
		{
			if (!zone.m_Unlocked)
				continue;

			Vector2 correction = zone.GetCorrectionVector(point);
			if (!found || correction.sqrMagnitude < nearest.sqrMagnitude)
			{
				nearest = correction;
				found = true;
			}
		}

		return nearest;
	}
}
