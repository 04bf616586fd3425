/*
 * Announces an obtained object: SetObject activates the matching model under "Cont_object" and
 * writes its description, and Show plays a jingle. The screen hides itself when its animation
 * sends an event, when it is clicked or when Space is pressed.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/GUI/ObjectObtentionGUI")] 

public class ObjectObtentionGUI : GUIScreen
{
	private string m_ObjectName;
	private tk2dTextMesh[] m_TextMeshes;

	public override void Awake()
	{
		// Text meshes are cached once and later all receive the same description.
		m_TextMeshes = gameObject.GetComponentsInChildren<tk2dTextMesh>();
		// HACK: fly in GameObject
		if(m_TextManager == null)
		{
			m_TextManager = (TextManager)FindObjectOfType(typeof(TextManager));
		}

		base.Awake();
	}

	public override void Show()
	{
		base.Show ();
		SoundHelper.PlayJingle(this, SoundType.FXSoundType.FX_GUI_OBJECT_OBTENTION);
	}
	
	public override void OnAnimationEvent(string eventName)
	{
		// finished visualization jingle: take screen down
		Hashtable parameters = new Hashtable();
		parameters.Add("screenID", GUIManager.GUIType.ObjectObtentionGUI);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnHideScreen", parameters);
	}

	public override void OnInteractiveItem(string item)
	{
		switch (item)
		{
			case "Cont_Obtention_Obj":
				Hashtable parameters = new Hashtable();
				parameters.Add("screenID", GUIManager.GUIType.ObjectObtentionGUI);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnHideScreen", parameters);

				SoundHelper.StopJingle(this);
				break;
		}
	}

	public override bool OnInputKey()
	{
		if (!m_IsActive)
		{
			return false;
		}

		if (Input.GetKeyDown(KeyCode.Space))
		{
			OnInteractiveItem("Cont_Obtention_Obj");
			SoundHelper.StopJingle(this);
		}

		// Always returns false, even after Space closes the screen.
		return false;
	}

	public void SetObject(string objectName)
	{
		m_ObjectName = objectName;
		Transform allObjects = transform.Find("Cont_object");
		// Only the child whose name equals objectName stays active; if none matches, all are
		// hidden.
		for(int i = 0; i < allObjects.childCount; i++)
		{
			if(allObjects.GetChild(i).name == m_ObjectName)
			{
				allObjects.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				allObjects.GetChild(i).gameObject.SetActive(false);
			}
		}

		string desc = m_TextManager.GetObjectObtentionDesc(objectName);
		foreach (tk2dTextMesh textMesh in m_TextMeshes)
		{
			textMesh.text = desc;
			textMesh.Commit();
		}
	}
}
