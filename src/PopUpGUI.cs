///-----------------------------------------------------------------------------
// Class:	PopUpGUI
// Description:	Shows a text and two choices. A click on a choice, or Escape (back),
//				hides it and calls the matching callback by name on the caller
///-----------------------------------------------------------------------------

using UnityEngine;

[AddComponentMenu("Scripts/GUI/PopUpGUI")]
public class PopUpGUI : GUIScreen
{
	private GameObject m_Caller;
	private string m_Choice1CB;
	private string m_Choice2CB;
	private string m_BackCB;

	/// <summary>
	/// The texts are shown as given (the callers pass translated texts).
	/// </summary>
	public void SetParameters(GameObject caller, string bodyText, string choice1Text, string choice2Text, string choice1CB, string choice2CB, string backCB)
	{
		m_Caller = caller;
		m_Choice1CB = choice1CB;
		m_Choice2CB = choice2CB;
		m_BackCB = backCB;

		SetText("Txt_Body", bodyText);
		SetText("Bt_Choice1/Txt", choice1Text);
		SetText("Bt_Choice2/Txt", choice2Text);
	}

	public override void OnInteractiveItem(string item)
	{
		if(!m_IsActive)
		{
			return;
		}

		switch(item)
		{
			case "Bt_Choice1":
				Answer(m_Choice1CB);
				break;
			case "Bt_Choice2":
				Answer(m_Choice2CB);
				break;
		}
	}

	public override bool OnInputKey()
	{
		if(!m_IsActive)
		{
			return false;
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Answer(m_BackCB);
			return true;
		}

		return false;
	}

	private void Answer(string callback)
	{
		Hide();
		m_Caller.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
	}

	private void SetText(string path, string text)
	{
		tk2dTextMesh textMesh = transform.Find(path).GetComponent<tk2dTextMesh>();
		textMesh.text = text;
		textMesh.Commit();
	}
}
