/*
 * Shows a look icon while the player is in the area. DisplayDialog posts OnActivateDialog with
 * this trigger's id, and an OnDialogFinished notification with the same id posts OnUnPauseGame.
 * Start does not call base.Start, so this trigger is not registered with DynamicSave and stays
 * enabled.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Trigger/DialogTrigger")]
public class MonologTrigger : TriggerBase {

	public Vector2 m_RelativeIconPosition;
	public IconLoader m_IconLoader;
	private IconAction m_ActionIcon;
	public int m_DialogID = 1;
	
	// Use this for initialization
	public override void Start () {
		
		if (m_IconLoader == null)
			m_IconLoader = (IconLoader)GameObject.FindObjectOfType(typeof(IconLoader));
		// Needs an IconLoader in the scene. The icon is bound to this object at the given offset.
		m_ActionIcon = m_IconLoader.InstantiateIcon("Pop_Look").GetComponent<IconAction>(); 
		m_ActionIcon.Initialize(gameObject, m_RelativeIconPosition);
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDialogFinished");
	}
	
	public override void Activate()
	{
		if (m_IsActivated)
			return;
		
		m_IsActivated = true;

		m_ActionIcon.Activate();
	}

	/// <summary>
	/// Leaving the area clears m_IsActivated, so the icon shows again on every entry.
	/// </summary>
	public override void DeActivate()
	{
		if(! m_IsActivated)
			return;

		m_IsActivated = false;

		m_ActionIcon.DeActivate();
	}

	public void DisplayDialog()
	{
		Hashtable hash = new Hashtable();
		hash.Add("dialogID", m_DialogID);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnActivateDialog", hash);
	}
	
	private void OnDialogFinished(NotificationCenter.Notification notif)
	{
		int id = (int)notif.data["dialogID"];
		if (m_DialogID == id)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnUnPauseGame");
		}
	}
}
