/*
 * The camera zones of a floor: keeps the camera view inside them.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Camera/CameraZoneGroup")]
public class CameraZoneGroup : MonoBehaviour
{
	public Vector2 GetCollisionResponse(Vector2 p0, Vector2 p0Future, Vector2 p1, Vector2 p1Future, Vector2 p2, Vector2 p2Future, Vector2 p3, Vector2 p3Future)
	{
		throw new System.NotImplementedException();
	}

	public Vector2 GetCorrectionVector(Vector2 point)
	{
		throw new System.NotImplementedException();
	}
}
