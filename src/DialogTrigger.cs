/*
 * Posts OnActivateDialog with its id once, when the player first enters. When an OnDialogFinished
 * notification carries the same id, it posts OnUnPauseGame. The observer is added before
 * base.Start runs.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Trigger/DialogTrigger")]
public class DialogTrigger : TriggerBase {

	public int m_DialogID = 1;

	// Use this for initialization
	public override void Start () {
	
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDialogFinished");

		base.Start();
	}

	public override void Activate()
	{
		if (m_IsActivated)
			return;

		m_IsActivated = true;

		Hashtable hash = new Hashtable();
		hash.Add("dialogID", m_DialogID);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnActivateDialog", hash);
	}

	private void OnDialogFinished(NotificationCenter.Notification notif)
	{
		// The payload must hold an int under "dialogID", or the cast throws.
		int id = (int)notif.data["dialogID"];
		if (m_DialogID == id)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnUnPauseGame");
		}
	}
}
