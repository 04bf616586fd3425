///-----------------------------------------------------------------------------
// Class:	PauseGUI
// Description:	Shown by the IngameGUI (the game is paused then): resume, the toys
//				screen, or back to the main menu after a pop-up
///-----------------------------------------------------------------------------

using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/GUI/PauseGUI")]
public class PauseGUI : GUIScreen
{
	/// <summary>
	/// Set only when this screen opened the toys screen, so that only the "OnToysHided" that
	/// follows reactivates it.
	/// </summary>
	private bool m_ShowingToys;

	public override void Reset()
	{
		base.Reset();

		// AddObserver skips a component already registered for a name, so repeated Reset calls
		// never deliver a notification twice.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFadeOutStart");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnToysHided");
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
			case "Bt_Resume":
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CLOSE);
				parameters.Add("screenID", GUIManager.GUIType.PauseGUI);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnHideScreen", parameters);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnUnPauseGame");
				break;
			case "Bt_Toys":
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_GO);
				// Inactive while the toys screen is on top, so clicks and Escape here do nothing
				// until "OnToysHided".
				m_IsActive = false;
				m_ShowingToys = true;
				parameters.Add("screenID", GUIManager.GUIType.ToyGUI);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
				break;
			case "Bt_MainMenu":
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CLOSE);
				// Inactive while the pop-up is shown. The callbacks are method names sent to the
				// caller object: "Yes" leads to OnGoBackToMainMenu, and "No" or Escape to
				// OnStayInThisMenu.
				m_IsActive = false;
				parameters.Add("caller", gameObject);
				parameters.Add("bodyText", m_TextManager.GetMenusText("BackToMainMenu"));
				parameters.Add("choice1Text", m_TextManager.GetMenusText("Yes"));
				parameters.Add("choice2Text", m_TextManager.GetMenusText("No"));
				parameters.Add("choice1CB", "OnGoBackToMainMenu");
				parameters.Add("choice2CB", "OnStayInThisMenu");
				parameters.Add("backCB", "OnStayInThisMenu");
				NotificationCenter.DefaultCenter.PostNotification(this, "OnActivatePopUp", parameters);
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
			OnInteractiveItem("Bt_Resume");
			return true;
		}

		return false;
	}

	private void OnToysHided()
	{
		if(m_ShowingToys)
		{
			m_ShowingToys = false;
			m_IsActive = true;
		}
	}

	private void OnGoBackToMainMenu()
	{
		// Marks the fade as requested by this screen, so OnFadeOutStart ignores fades that other
		// screens start.
		m_Fading = true;

		Hashtable parameters = new Hashtable();
		parameters.Add("screenID", GUIManager.GUIType.FadeGUI);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
	}

	private void OnStayInThisMenu()
	{
		m_IsActive = true;
	}

	private void OnFadeOutStart()
	{
		if(!m_Fading)
		{
			return;
		}

		// Cleared first, so a second fade-out start does nothing.
		m_Fading = false;

		Hashtable parameters = new Hashtable();
		parameters.Add("screenID", GUIManager.GUIType.PauseGUI);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnHideScreen", parameters);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnUnPauseGame");

		// The same Hashtable is reused. It still holds screenID, so OnSetMenuState receives
		// screenID and state, and OnLoadScene receives all three keys. Delivery is synchronous, so
		// each handler reads the table before the next key is added.
		parameters.Add("state", MenuScheduler.MenuState.MainMenu);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSetMenuState", parameters);
		parameters.Add("scene", "Menus");
		NotificationCenter.DefaultCenter.PostNotification(this, "OnLoadScene", parameters);
	}
}
