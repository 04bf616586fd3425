///-----------------------------------------------------------------------------
// Class:	GUIManager
// Description:	Handles all the GUI screens in game
///-----------------------------------------------------------------------------

using UnityEngine;
using System;

[AddComponentMenu("Scripts/GUI/GUIManager")]
public class GUIManager : MonoBehaviour , IInputListener
{
	/// <summary>
	/// The integer value of each member is its slot in m_Screens, and Count sizes that array, so
	/// reordering members changes which slot every screen uses.
	/// </summary>
	public enum GUIType
	{
		IngameGUI = 0,
        PauseGUI,
        DialogGUI,
		GameOverGUI,
		ObjectObtentionGUI,
		InventoryGUI,
		BankGUI,
        MainMenuGUI,
		LevelSelectionGUI,
		Boss1GUI,
		PopUpGUI,
		FadeGUI,
		OptionsGUI,
		ToyGUI,
		ItemsGUI,
		SecretsGUI,
		IntroGUI,
		CreditsGUI,
		SplashScreenGUI,
		UnlockGUI,
		Boss3GUI,
		Count
	}

	public InputScheduler m_InputScheduler;
	public TextManager m_TextManager;

	/// <summary>
	/// Holds one screen per GUIType, filled by RegisterScreen. Registering a second screen of the
	/// same type overwrites the first, and empty slots stay null and are skipped everywhere.
	/// </summary>
	private GUIScreen[] m_Screens = new GUIScreen[(int) GUIType.Count];
	private Camera m_GUICamera;
	private Transform m_MiddleCenter;
	/// <summary>
	/// Set when a mouse press lands on a screen's collider. ProcessInput clears it and consumes one
	/// click reported by InputWrapper.
	/// </summary>
	private bool m_Clicked;

	#region MonoBehaviour
	private void Awake()
	{
		// The manager survives scene loads, so registered screens persist, and OnLevelWasLoaded
		// runs again for each new scene.
		DontDestroyOnLoad(gameObject);

		// assign transform
		m_MiddleCenter = transform.Find("GUICamera/MiddleCenter");
	}

	private void Start()
	{
		// Runs the per-scene setup for the first scene too; the level argument is not read.
		OnLevelWasLoaded(0);
		ReplaceTexts(gameObject);
	}

	private void OnLevelWasLoaded(int level)
	{
		// if our InputScheduler is not set
		if(m_InputScheduler == null)
		{
			// asign it now 
			m_InputScheduler = (InputScheduler)FindObjectOfType(typeof(InputScheduler));
		}

		if(m_TextManager == null)
		{
			m_TextManager = (TextManager)FindObjectOfType(typeof(TextManager));
		}

		Register();

		// register notifications
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPauseGame");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnUnPauseGame");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDisplayScreen");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnHideScreen");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnActivateScreen");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDeActivateScreen");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnActivateDialog");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnActivatePopUp");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStartCutscene");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnEndCutscene");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSetLevelSelectionParameters");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLoadScene");
        
		// Find the GUI Camera
        m_GUICamera = GameObject.Find("GUICamera").GetComponent<Camera>();

		// reset every screen of the level
		for(int i = 0; i < m_Screens.Length; i++)
		{
			if(m_Screens[i] != null)
			{
				m_Screens[i].Reset();
			}
		}
		
		// World 
		if(Application.loadedLevelName.Contains("World")
			|| Application.loadedLevelName.Contains("Test")) 
		{
			if(m_Screens[(int)GUIType.IngameGUI] != null) 
			{
				m_Screens[(int)GUIType.IngameGUI].Show();
				m_Screens[(int)GUIType.IngameGUI].Activate(true);
			}

            if (m_Screens[(int)GUIType.InventoryGUI] != null)
            {
                m_Screens[(int)GUIType.InventoryGUI].Show();
            }
		}

		if(Application.loadedLevelName == "SplashScreen") 
		{
			m_Screens[(int)GUIType.SplashScreenGUI].Show();
		}
	}

	#endregion
	#region IInputListener
	public int GetPriority()
	{
		// Priority 0 is passed to the InputScheduler with this listener; how it ranks against
		// other listeners is decided there.
		return 0;
	}
	
	public void Register()
	{
		if(m_InputScheduler != null)
		{
			m_InputScheduler.RegisterListener(this);
		}
	}
	#endregion

    /// <summary>
    /// Called from GUIScreen.Awake. The screen's text manager is replaced by the TextManager
    /// component on this manager's object.
    /// </summary>
    public void RegisterScreen(GUIScreen screen, GUIType type)
    {
        m_Screens[(int)type] = screen;
		screen.m_TextManager = GetComponent<TextManager>();
    }

	/// <summary>
	/// Looks up the anchor again if Awake has not run yet. The screen is parented under it and
	/// centred on it at local position zero.
	/// </summary>
	public void AddToMiddleCenter(Transform screen)
	{
		// check if m_MiddleCenter is set
		if(m_MiddleCenter == null)
		{
			// asign it now 
			m_MiddleCenter = transform.Find("GUICamera/MiddleCenter");
		}

		// set transform as child of MiddleCenter
		screen.parent = m_MiddleCenter;
		
		// reset its position
		screen.localPosition = Vector3.zero;

	}

    /// <summary>
    /// Returns false to consume the frame's input and true to let it pass on. Screens are checked
    /// in GUIType order, and inactive screens return no hit from Raycast.
    /// </summary>
    public bool ProcessInput()
	{
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            Ray ray = m_GUICamera.ScreenPointToRay(InputWrapper.Wrapper.GetMousePosition());
				
			for(int i = 0 ; i < m_Screens.Length ; i ++)
			{
				if(m_Screens[i] != null)
				{
					Collider col = m_Screens[i].Raycast(ray);
					
					if(col != null)
					{
						if(Input.GetMouseButtonDown(0))
						{
							m_Screens[i].OnInteractiveItemDown(col.name);
							m_Clicked = true;
							// Only the lowest-index screen whose collider is under the pointer
							// gets the press, and the rest of the input is skipped this frame.
							return false;
						}
						else if(Input.GetMouseButtonUp(0))
						{
							// There is no return here, so every screen hit on release receives the
							// up event, and key handling and the click check still run.
							m_Screens[i].OnInteractiveItemUp(col.name);
						}
					}
				}
			}
		}

		if(Input.anyKeyDown)
		{
            for(int i = 0 ; i < m_Screens.Length ; i ++)
			{
				if(m_Screens[i] != null)
				{
					// The first screen that reports the key as handled stops the others from
					// seeing it.
					if(m_Screens[i].OnInputKey())
						break;
				}
			}
		}

		// After a press was taken by a screen, the next click from the wrapper is swallowed once.
		// For example, a press on a button sets m_Clicked, and the following frame where
		// GetMouseClic is true returns false and clears it.
		if(m_Clicked && InputWrapper.Wrapper.GetMouseClic())
		{
			m_Clicked = false;
			return false;
		}

		return true;
	}

	/// <summary>
	/// Activate(false) only clears the screens' active flag, so they stay visible but their Raycast
	/// returns null and they ignore clicks.
	/// </summary>
	private void OnPauseGame()
	{
		if(m_Screens[(int)GUIType.IngameGUI] != null)
		{
			m_Screens[(int)GUIType.IngameGUI].Activate(false);
		}

		if(m_Screens[(int)GUIType.InventoryGUI] != null) 
		{
			m_Screens[(int)GUIType.InventoryGUI].Activate(false);
		}
	}

	private void OnUnPauseGame()
	{
		if(m_Screens[(int)GUIType.IngameGUI] != null)
		{
			m_Screens[(int)GUIType.IngameGUI].Activate(true);
		}

		if(m_Screens[(int)GUIType.InventoryGUI] != null)
		{
			m_Screens[(int)GUIType.InventoryGUI].Activate(true);
		}
	}

	/// <summary>
	/// Only the inventory is blocked during cutscenes; the in-game HUD keeps its state.
	/// </summary>
	private void OnStartCutscene()
	{
		if(m_Screens[(int)GUIType.InventoryGUI] != null)
		{
			m_Screens[(int)GUIType.InventoryGUI].Activate(false);
		}
	}

	private void OnEndCutscene()
	{
		if(m_Screens[(int)GUIType.InventoryGUI] != null)
		{
			m_Screens[(int)GUIType.InventoryGUI].Activate(true);
		}
	}

    private void OnDisplayScreen(NotificationCenter.Notification notif)
    {
		// The poster must put a GUIType under "screenID"; GameOverGUI passes the enum value
		// itself.
		GUIType screenType = (GUIType)notif.data["screenID"];
        if (m_Screens[(int)screenType] != null) 
		{
			m_Screens[(int)screenType].Show();


			// if it's the ObjectObtentionGUI, we want to set the object it needs to remember us
			if(screenType == GUIType.ObjectObtentionGUI)
			{
				((ObjectObtentionGUI)m_Screens[(int)screenType]).SetObject((string)notif.data["objectName"]);
			}
		}
    }
    
    private void OnHideScreen(NotificationCenter.Notification notif)
    {
		GUIType screenType = (GUIType)notif.data["screenID"];
        if (m_Screens[(int)screenType] != null) 
		{
            m_Screens[(int)screenType].Hide();
		}
    }
    
    private void OnActivateScreen(NotificationCenter.Notification notif)
    {
		GUIType screenType = (GUIType)notif.data["screenID"];
        if (m_Screens[(int)screenType] != null) {
            m_Screens[(int)screenType].Activate(true);
		}
    }
    
    private void OnDeActivateScreen(NotificationCenter.Notification notif)
    {
		GUIType screenType = (GUIType)notif.data["screenID"];
        if (m_Screens[(int)screenType] != null) {
            m_Screens[(int)screenType].Activate(false);
		} 
    }

	private void OnActivateDialog(NotificationCenter.Notification notif)
	{
		// "dialogID" must hold a boxed int.
		int id = (int)notif.data["dialogID"];
		if(m_Screens[(int)GUIType.DialogGUI] != null) 
		{
			m_Screens[(int)GUIType.DialogGUI].Show();
			((DialogGUI)m_Screens[(int)GUIType.DialogGUI]).ActivateDialog(id);
		}
	}

	private void OnActivatePopUp(NotificationCenter.Notification notif)
	{

		if(m_Screens[(int)GUIType.PopUpGUI] != null) 
		{
			// All seven keys must be present. The three callback entries are method names as
			// strings, such as "OnGoBackToMainMenu" sent by GameOverGUI.
			m_Screens[(int)GUIType.PopUpGUI].Show();
			((PopUpGUI)m_Screens[(int)GUIType.PopUpGUI]).SetParameters((GameObject)notif.data["caller"] ,
		                                                               (string)notif.data["bodyText"] ,
		                                                               (string)notif.data["choice1Text"] , 
		                                                               (string)notif.data["choice2Text"] ,
		                                                               (string)notif.data["choice1CB"] , 
		                                                               (string)notif.data["choice2CB"] ,
		                                                               (string)notif.data["backCB"]);
		}
	}

	private void OnSetLevelSelectionParameters(NotificationCenter.Notification notif)
	{
		if(m_Screens[(int)GUIType.LevelSelectionGUI] != null) 
		{
			// Each of the four keys must be present, because unboxing the null a Hashtable returns
			// for a missing key throws.
			int world = (int)notif.data["world"];
			int level = (int)notif.data["level"];
			bool isInMenuScene = (bool)notif.data["isInMenuScene"];
			bool progressAnim = (bool)notif.data["progressAnim"];
			
			((LevelSelectionv2GUI)m_Screens[(int)GUIType.LevelSelectionGUI]).SetParameters(world , level , isInMenuScene , progressAnim);
		}
	}

	private void OnLoadScene(NotificationCenter.Notification notif)
	{
		string sceneName = (string)notif.data["scene"];

		// Only for target scenes whose name contains "ExWorld": screens that report IsDetachable
		// become root objects and stop being children of the manager. The base GUIScreen returns
		// false.
		if(sceneName.Contains("ExWorld") == true)
		{
			for(int i = 0; i < (int) GUIType.Count; i++)
			{
				if(m_Screens[i] != null) 
				{
					if(m_Screens[i].IsDetachable() == true) 
					{
						m_Screens[i].transform.parent = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Walks the hierarchy depth-first, parents before children, using each object's name as the
	/// menu text key. "No Text" from the TextManager means no entry, and the mesh is left
	/// unchanged. Commit rebuilds the mesh so the new text shows.
	/// </summary>
	private void ReplaceTexts(GameObject obj)
	{
		tk2dTextMesh textMesh = obj.GetComponent<tk2dTextMesh>();

		if(textMesh != null)
		{
			string replacedText = m_TextManager.GetMenusText(obj.name);

			if(replacedText != "No Text")
			{
				textMesh.text = replacedText;
				textMesh.Commit();
			}
		}

		for(int i = 0 ; i < obj.transform.childCount; i ++)
		{
			Transform child = obj.transform.GetChild(i);
			ReplaceTexts(child.gameObject);
		}
	}

}
