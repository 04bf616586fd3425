/*
 * Persists across scene loads and decides which menu screen to show after each one. On the first
 * menu scene it counts m_SplashTime seconds, then fades and loads the "Menus" scene as the main
 * menu; after later loads it redisplays the recorded m_State. Other screens set that state through
 * "OnSetMenuState" or change it through "OnChangeMenuState".
 */
using UnityEngine;
using System.Collections;

public class MenuScheduler : MonoBehaviour {
	public enum MenuState
	{
		SplashScreen,
		MainMenu,
		LevelSelection,
		ToysScreen,
		SecretsScreen,
		Credits,
		UnlockScreen,
		None
	};
	/// <summary>
	/// Starts as SplashScreen, the enum's default value, which marks the first run.
	/// </summary>
	MenuState m_State;
	
	// splash screen
	public float m_SplashTime = 4.0f;
	/// <summary>
	/// A negative value means the splash countdown is off.
	/// </summary>
	private float m_SplashTimer = -1.0f;
	
	void Awake()
    {
        DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start () {
		// Runs the scene-entry logic for the scene this object starts in.
		OnLevelWasLoaded(0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Counts up by frame time; with the default of 4 seconds it fires once, resets to -1 and
		// sets MainMenu before requesting the scene, so the reload shows the main menu.
		if(m_SplashTimer >= 0.0f)
		{
			m_SplashTimer += Time.deltaTime;
			if(m_SplashTimer >= m_SplashTime)
			{
				m_SplashTimer = -1.0f;
				Hashtable parameters = new Hashtable();
				parameters.Add("screenID", GUIManager.GUIType.FadeGUI);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
				m_State = MenuState.MainMenu;
				parameters.Add("scene", "Menus");
				NotificationCenter.DefaultCenter.PostNotification(this, "OnLoadScene", parameters);
			}
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSetMenuState");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnChangeMenuState");
		// Scenes named LevelLoader or containing "World" show no menu screen.
		if (Application.loadedLevelName != "LevelLoader" && ! Application.loadedLevelName.Contains("ExWorld") && !Application.loadedLevelName.Contains("World"))
		{
			if(m_State == MenuState.SplashScreen)
			{
				// first time: splash screen
				m_SplashTimer = 0.0f;
			}
			else
			{
				// retrieve menu state
				ChangeState(m_State);
			}
		}
	}
	
	/// <summary>
	/// States other than MainMenu, LevelSelection and UnlockScreen are only recorded here.
	/// </summary>
	private void ChangeState(MenuState newState)
	{
		m_State = newState;
		if(m_State == MenuState.MainMenu)
		{
			Hashtable parameters = new Hashtable();
			parameters.Add("screenID", GUIManager.GUIType.MainMenuGUI);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
		}
		else if(m_State == MenuState.LevelSelection)
		{
			Hashtable parameters = new Hashtable();
			parameters.Add("screenID", GUIManager.GUIType.LevelSelectionGUI);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
		}
		else if (m_State == MenuState.UnlockScreen)
		{
			Hashtable parameters = new Hashtable();
			parameters.Add("screenID", GUIManager.GUIType.UnlockGUI);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
		}
		
	}
	
	private void OnSetMenuState(NotificationCenter.Notification notif)
	{
		// Records the state without showing anything, so the screen appears after the next scene
		// load.
		MenuState state = (MenuState)notif.data["state"];
		m_State = state;
	}
	
	private void OnChangeMenuState(NotificationCenter.Notification notif)
	{
		MenuState newState = (MenuState)notif.data["state"];
		// Leaving the main menu hides its screen before the new one is shown.
		if(m_State == MenuState.MainMenu)
		{
			Hashtable parameters = new Hashtable();
			parameters.Add("screenID", GUIManager.GUIType.MainMenuGUI);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnHideScreen", parameters);
		}
		
		ChangeState(newState);
	}
}
