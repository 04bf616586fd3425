///-----------------------------------------------------------------------------
// Class:	OptionsGUI
// Description:	Music on/off, sound effects on/off and back. Back (button or Escape)
//				saves, hides the screen and posts "OnOptionsHided"
///-----------------------------------------------------------------------------

using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/GUI/OptionsGUI")]
public class OptionsGUI : GUIScreen
{
	public override void Show()
	{
		base.Show();

		UpdateTexts();
	}

	public override void OnInteractiveItem(string item)
	{
		if(!m_IsActive)
		{
			return;
		}

		Hashtable parameters = new Hashtable();

		switch(item)
		{
			case "Bt_Music":
				// Toggles the flag with 1 - value, so it must hold 0 or 1 (1 becomes 0, 0 becomes
				// 1). It then posts the music volume StaticSave now reports, so listeners apply
				// the new setting at once.
				StaticSave.SetMusicOn(1 - StaticSave.GetMusicOn());
				parameters.Add("volume", StaticSave.GetMusicVolume());
				NotificationCenter.DefaultCenter.PostNotification(this, "OnChangeMusicVolume", parameters);
				UpdateTexts();
				break;
			case "Bt_FX":
				// Same toggle as the music, with the effects flag and the effects volume.
				StaticSave.SetFXOn(1 - StaticSave.GetFXOn());
				parameters.Add("volume", StaticSave.GetFXVolume());
				NotificationCenter.DefaultCenter.PostNotification(this, "OnChangeFXVolume", parameters);
				UpdateTexts();
				break;
			case "Bt_Back":
				StaticSave.Save();
				Hide();
				NotificationCenter.DefaultCenter.PostNotification(this, "OnOptionsHided");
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
			OnInteractiveItem("Bt_Back");
			// Returning true tells the caller Escape was handled here.
			return true;
		}

		return false;
	}

	private void UpdateTexts()
	{
		// Only a saved 1 shows the "On" text; any other value shows "Off".
		SetText("Bt_Music/Txt", m_TextManager.GetMenusText(StaticSave.GetMusicOn() == 1 ? "MusicOn" : "MusicOff"));
		SetText("Bt_FX/Txt", m_TextManager.GetMenusText(StaticSave.GetFXOn() == 1 ? "FXOn" : "FXOff"));
	}

	private void SetText(string path, string text)
	{
		// The path is relative to this screen, e.g. "Bt_FX/Txt" is the Txt child of Bt_FX. Commit
		// rebuilds the tk2d text mesh so the new text appears.
		tk2dTextMesh textMesh = transform.Find(path).GetComponent<tk2dTextMesh>();
		textMesh.text = text;
		textMesh.Commit();
	}
}
