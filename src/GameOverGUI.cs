/*
 * The game-over screen keeps its buttons disabled until the intro animation raises OnEndShake,
 * then offers continue or return to the main menu. Both choices open the fade screen with m_Fading
 * set. When OnFadeOutStart arrives, the screen hides itself, unpauses the game, and uses
 * m_CurrentEntry to reload the checkpoint, retry the level or load the Menus scene. Returning to
 * the menu first asks through the pop-up screen, whose callbacks name methods of this class.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/GUI/GameOverGUI")]
public class GameOverGUI : GUIScreen
{
	public GameManager m_GameManager;

	/// <summary>
	/// 0 means continue was chosen and 1 means back to the main menu; OnFadeOutStart reads it.
	/// </summary>
	private int m_CurrentEntry;
	private GUISpecialButton[] m_SpecialButtons ;

	public override void Awake()
	{
		if(m_GameManager == null)
		{
			m_GameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		}

		m_SpecialButtons = GetComponentsInChildren<GUISpecialButton> ();
		base.Awake();
	}
	
	public override void Reset()
	{
		base.Reset();
		
		m_GameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		
		// The observer is added here because the manager calls Reset on every screen at each level
		// load.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFadeOutStart");
	}

	public override void Show()
	{
		base.Show();

		for(int i = 0; i < m_SpecialButtons.Length ; i ++)
		{
			m_SpecialButtons[i].DeActivate();
		}
	}

	public override void OnButton(string item)
	{
		if(!m_IsActive)
		{
			return;
		}

        Hashtable notifDatas = new Hashtable();

		switch(item)
		{
		case "Cont_GO":
			m_CurrentEntry = 0;
			m_Fading = true;
			// Going inactive blocks further button presses while the fade runs.
			m_IsActive = false;
			
			notifDatas.Add("screenID", GUIManager.GUIType.FadeGUI);
			NotificationCenter.DefaultCenter.PostNotification(this , "OnDisplayScreen" , notifDatas);
			SoundHelper.PlayFXSound(this , SoundType.FXSoundType.FX_GUI_GO);
			break;
		case "Cont_BackPc":
			m_CurrentEntry = 1;
			// The screen stays inactive while the pop-up is open. Each callback below sets it
			// active again.
			m_IsActive = false;
			
			notifDatas.Add("caller", gameObject);
			notifDatas.Add("bodyText" , m_TextManager.GetMenusText("BackToMainMenu"));
			notifDatas.Add("choice1Text" , m_TextManager.GetMenusText("Yes"));
			notifDatas.Add("choice2Text" , m_TextManager.GetMenusText("No"));
			// These strings name methods of this class for the pop-up to invoke.
			notifDatas.Add("choice1CB" , "OnGoBackToMainMenu");
			notifDatas.Add("choice2CB" , "OnStayInThisMenu");
			notifDatas.Add("backCB" , "OnStayInThisMenu");
			NotificationCenter.DefaultCenter.PostNotification(this ,"OnActivatePopUp" , notifDatas);
			SoundHelper.PlayFXSound(this , SoundType.FXSoundType.FX_GUI_CLOSE);
			break;
		default:
			break;
		}
	}

	public override bool OnInputKey()
	{
		if(!m_IsActive)
		{
			return false;
		}

		// Always false, so key presses fall through to the screens after this one.
		return false;
	}
	
	public override void OnAnimationEvent(string eventName)
	{
		switch(eventName)
		{
		case "OnEndShake":
			for(int i = 0; i < m_SpecialButtons.Length ; i ++)
			{
				m_SpecialButtons[i].Activate();
			}
			break;
		case "Punch":
			SoundHelper.PlayFXSoundByPassJingle(this , SoundType.FXSoundType.FX_GUI_GAMEOVER_PUNCH);
			break;
		default:
			break;
		}
	}

	private void OnFadeOutStart()
    {

        Hashtable notifDatas = new Hashtable();

		// Fades that this screen did not start are ignored.
		if(m_Fading)
		{
			m_Fading = false;
			
			notifDatas.Add("screenID", GUIManager.GUIType.GameOverGUI);
			NotificationCenter.DefaultCenter.PostNotification(this , "OnHideScreen" , notifDatas);
			NotificationCenter.DefaultCenter.PostNotification(this , "OnUnPauseGame");
			
			switch(m_CurrentEntry)
			{
			case 0:
				if(m_GameManager.CheckPointTriggered())
				{
					NotificationCenter.DefaultCenter.PostNotification(this , "OnLoadCheckPoint");
				}
				else
				{
					NotificationCenter.DefaultCenter.PostNotification(this , "OnRetryLevel");
				}
				break;
			case 1:
				notifDatas.Add("state", MenuScheduler.MenuState.MainMenu);
				NotificationCenter.DefaultCenter.PostNotification(this , "OnSetMenuState" , notifDatas);
				// The same table is reused, so OnLoadScene also receives "screenID" and "state";
				// the manager's handler reads only "scene".
				notifDatas.Add("scene", "Menus");
				NotificationCenter.DefaultCenter.PostNotification(this , "OnLoadScene" , notifDatas);
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// m_CurrentEntry is still 1 from the Cont_BackPc press, so the fade ends in the menu load.
	/// </summary>
	private void OnGoBackToMainMenu()
    {
        Hashtable notifDatas = new Hashtable();
		m_IsActive = true;
		m_Fading = true;
		
		notifDatas.Add("screenID", GUIManager.GUIType.FadeGUI);
		NotificationCenter.DefaultCenter.PostNotification(this , "OnDisplayScreen" , notifDatas);
	}
	
	private void OnGoBackToLevelSelect()
    {
        Hashtable notifDatas = new Hashtable();
		m_IsActive = true;
		m_Fading = true;
		
		notifDatas.Add("screenID", GUIManager.GUIType.FadeGUI);
		NotificationCenter.DefaultCenter.PostNotification(this , "OnDisplayScreen" , notifDatas);
	}

	private void OnStayInThisMenu()
	{
		m_IsActive = true;
	}
}
