/*
 * An area the camera centre may be in. Zones of a group are siblings; a locked zone is
 * skipped until a checkpoint unlocks it.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Camera/CameraZone")]
public class CameraZone : MonoBehaviour
{
	public bool m_Unlocked;

	public bool IsInside(Vector2 point)
	{
		throw new System.NotImplementedException();
	}
}
