///-----------------------------------------------------------------------------
// Class:	DialogGUI
// Description:	Shows a dialog quote by quote, then posts "OnDialogFinished"
//				(the caller unpauses the game)
///-----------------------------------------------------------------------------

using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/GUI/DialogGUI")]
public class DialogGUI : GUIScreen
{
	private GameObject m_Box;
	private GameObject m_Phone;
	private GameObject m_Part;
	private Dialog m_Dialog;
	private int m_DialogID;

	public override void Awake()
	{
		m_Box = transform.Find("Cont_Dialog").gameObject;
		m_Phone = transform.Find("Cont_Phone").gameObject;

		base.Awake();
	}

	/// <summary>
	/// Called by the GUIManager right after Show().
	/// </summary>
	public void ActivateDialog(int dialogID)
	{
		m_DialogID = dialogID;
		m_Dialog = m_TextManager.GetDialog(dialogID);

		NotificationCenter.DefaultCenter.PostNotification(this, "OnPauseGame");

		m_Part = m_Dialog.IsPhoneRequired() ? m_Phone : m_Box;
		m_Box.SetActive(m_Part == m_Box);
		m_Phone.SetActive(m_Part == m_Phone);

		ShowQuote();
	}

	/// <summary>
	/// A click on the dialog (box or phone) shows the next quote.
	/// </summary>
	public override void OnInteractiveItem(string item)
	{
		if(!m_IsActive)
		{
			return;
		}

		NextQuote();
	}

	public override bool OnInputKey()
	{
		if(!m_IsActive)
		{
			return false;
		}

		if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
		{
			NextQuote();
			return true;
		}

		return false;
	}

	private void NextQuote()
	{
		m_Dialog.Increment();
		ShowQuote();
	}

	private void ShowQuote()
	{
		if(m_Dialog.IsFinished())
		{
			// hidden first: the end of a dialog may start another one
			Hide();

			Hashtable parameters = new Hashtable();
			parameters.Add("dialogID", m_DialogID);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDialogFinished", parameters);
			return;
		}

		SetText("Txt_Face", m_Dialog.GetCurrentFace());
		SetText("Txt_Quote", m_Dialog.GetCurrentQuote());
	}

	private void SetText(string path, string text)
	{
		tk2dTextMesh textMesh = m_Part.transform.Find(path).GetComponent<tk2dTextMesh>();
		textMesh.text = text;
		textMesh.Commit();
	}
}
