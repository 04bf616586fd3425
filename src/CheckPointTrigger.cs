/*
 * Records a checkpoint when the player enters its area by posting OnCheckPoint with the stored
 * player and camera positions. On the first activation it also unlocks its camera zone and posts
 * OnCameraZoneUnlocked.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Trigger/CheckPointTrigger")]
public class CheckPointTrigger : TriggerBase {

	public CameraZone m_CameraZone = null;
	public Vector3 m_PlayerPosition = Vector3.zero;
	public Vector3 m_CameraPosition = Vector3.zero;

	#region Functions

	public override void Activate ()
	{
		// If the player is already in there, there is no need to put a new CheckPoint
		if (m_PlayerIn)
			return;

		// Sets m_PlayerIn, so later calls return early while the player stays inside. The
		// checkpoint is posted once per entry.
		base.Activate ();

		if (! m_IsActivated && m_CameraZone != null)
		{
			m_CameraZone.m_Unlocked = true;
			NotificationCenter.DefaultCenter.PostNotification(this, "OnCameraZoneUnlocked");
		}

		// We add this position as the checkpoint
		Hashtable hash = new Hashtable();
		hash.Add("playerPosition", m_PlayerPosition);
		hash.Add("cameraPosition", m_CameraPosition);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnCheckPoint", hash);

		m_IsActivated = true;

	}

	#endregion
}
