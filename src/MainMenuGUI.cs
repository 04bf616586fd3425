/*
 * Runs the title screen and profile menu as a small state machine. Show plays the title intro, and
 * taps, pointer roll-overs and keys then move between the intro, the three-entry main menu, the
 * four profile slots (for a new or a loaded game) and options. m_CurrentState and
 * m_CurrentMenuEntries decide which entries respond and where the animated nav bar sits. Choosing
 * a slot or options sets m_Fading and asks for the fade screen; when "OnFadeOutStart" arrives, the
 * state picks the next screen. Quit and overwrite confirmations go through a pop-up given callback
 * method names, and m_IsActive blocks input until a callback turns it back on.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/GUI/MainMenuGUI")] 

public class MainMenuGUI : GUIScreen
{	
	/// <summary>
	/// Screen modes: Show resets to STATE_INTRO, while GoToState and OnOptionsHided move between
	/// the others.
	/// </summary>
	private enum MenuState
	{
		STATE_INTRO,
		STATE_MENU,
		STATE_LOADGAME,
		STATE_NEWGAME,
		STATE_OPTIONS
	};
	MenuState m_CurrentState;
	
	/// <summary>
	/// Main menu entries in display order; indices 0-2 must match the roll-over mapping and the
	/// Up/Down wrap in OnInputKey.
	/// </summary>
	private Transform[] m_EntriesSmallMenu = new Transform[3];
	/// <summary>
	/// Slots at indices 0-3 line up with save profiles 0-3 in SetSlotsTexts, UpdateSlotsMask and
	/// ClickOnSlot; index 4 is the back entry, shown only in the slot modes.
	/// </summary>
	private Transform[] m_EntriesBigMenu = new Transform[5];
	/// <summary>
	/// Points at one of the two arrays above and stays null until GoToState first leaves the intro,
	/// which is why roll-over and key navigation return early in STATE_INTRO.
	/// </summary>
	private Transform[] m_CurrentMenuEntries;
	/// <summary>
	/// Index into m_CurrentMenuEntries of the highlighted entry, changed only through
	/// UpdateCurrentEntry.
	/// </summary>
	int m_CurrentEntry;
	Animation m_NavBar;
	GameObject m_QuitButton;
	GameObject m_UnlockButton;
	GameObject m_PressStart;
	GameObject m_ProfilesSlots;
	GameObject m_InfosNewGame;
	GameObject m_InfosLoadGame;
	
	string m_NewGameText;
	string m_LevelText;
	/// <summary>
	/// Slot picked for a new game, kept because OnEraseProfile takes no argument when called back
	/// from the confirmation pop-up.
	/// </summary>
	int m_Slot;
	
	/// <summary>
	/// True when at least one profile is created; the continue entry ignores clicks while it is
	/// false.
	/// </summary>
	bool m_LoadGameActivated;

	public override void Awake ()
	{
		// Each path must exist under this object, and the entries' GameObject names double as the
		// item strings matched in OnInteractiveItem.
		m_EntriesSmallMenu[0] = transform.FindChild("Cont_Menu_Principal/Cont_Continuer");
		m_EntriesSmallMenu[1] = transform.FindChild("Cont_Menu_Principal/Cont_NouvellePartie");
		m_EntriesSmallMenu[2] = transform.FindChild("Cont_Menu_Principal/Cont_Options");

		m_EntriesBigMenu[0] = transform.FindChild("Cont_Menu_Principal/Cont_Slots/Slot_1");
		m_EntriesBigMenu[1] = transform.FindChild("Cont_Menu_Principal/Cont_Slots/Slot_2");
		m_EntriesBigMenu[2] = transform.FindChild("Cont_Menu_Principal/Cont_Slots/Slot_3");
		m_EntriesBigMenu[3] = transform.FindChild("Cont_Menu_Principal/Cont_Slots/Slot_4");
		m_EntriesBigMenu[4] = transform.FindChild("Cont_Menu_Principal/Cont_Retour");

		m_NavBar = transform.FindChild("Cont_Menu_Principal/NavBar").animation;

		m_ProfilesSlots = transform.FindChild("Cont_Menu_Principal/Cont_Slots").gameObject;
		m_InfosNewGame = transform.FindChild("Cont_Menu_Principal/Cont_Slots/Cont_InfosNewGame").gameObject;
		m_InfosLoadGame = transform.FindChild("Cont_Menu_Principal/Cont_Slots/Cont_InfosLoadGame").gameObject;		

		m_QuitButton = transform.FindChild("Cont_Menu_Principal/Bt_Quitter").gameObject;
		m_UnlockButton = transform.FindChild("Cont_Menu_Principal/Bt_Unlock").gameObject;
		m_PressStart = transform.FindChild("Cont_txt/Cont_PressStart").gameObject;
		
		m_NavBar.gameObject.SetActive(false);
		m_QuitButton.SetActive(false);

		// Base Awake runs only after every reference above is cached.
		base.Awake ();
	}

	public void Start()
	{
	}
	
	public override void Reset ()
	{
		base.Reset ();
		
		// Registers for fade start, options closing and the three full-game purchase outcomes;
		// each handler below carries the notification's name.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFadeOutStart");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnOptionsHided");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFullGamePurchased");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFullGameCanceled");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFullGameFailed");
	}
	
	public override void Show()
	{
		base.Show();

		// set static text
		m_NewGameText = (m_TextManager as TextManager).GetMenusText("NewGame");
		m_LevelText = (m_TextManager as TextManager).GetMenusText("Level");

		SetSlotsTexts();
		// Recomputed on every Show, so a profile created since the last visit enables the continue
		// entry.
		CheckLoadGameActivation();

		m_CurrentState = MenuState.STATE_INTRO;
		animation.Play("Title_part1");
		// Sample applies the clip's pose immediately instead of waiting for the next animation
		// update.
		animation.Sample();
		m_UnlockButton.SetActive(false);
		SetTextInCont(m_PressStart, (m_TextManager as TextManager).GetMenusText("Txt_TouchScreen"));
		// Stays hidden until the intro animation sends its "PressStart" event, so earlier taps
		// fail the activeInHierarchy check below.
		m_PressStart.SetActive(false);
	}

	public override void Hide()
	{
		base.Hide();
	}
	

	public override void OnInteractiveItem(string item)
	{
		// Ignored while a pop-up, a fade or another screen has turned input off.
		if(!m_IsActive)
		{
			return;
		}
	
        switch (item)
        {
			case "Cont_PressStart":
				if (m_CurrentState == MenuState.STATE_INTRO && m_PressStart.activeInHierarchy)
				{
					SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_GO);
					GoToState(MenuState.STATE_MENU);
				}
				break;
        	case "Cont_Continuer":
				// With no created profile the click is silently ignored.
				if (m_CurrentState == MenuState.STATE_MENU && m_LoadGameActivated)
				{
					SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_GO);
					GoToState(MenuState.STATE_LOADGAME);
				}
				break;
        	case "Cont_NouvellePartie":
				if (m_CurrentState == MenuState.STATE_MENU)
				{
					SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_GO);
					GoToState(MenuState.STATE_NEWGAME);
				}
				break;
        	// Options leave this screen through a fade; see GoToState.
        	case "Cont_Options":
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_GO);
				GoToState(MenuState.STATE_OPTIONS);
	        	break;
			// Back returns from either slot mode to the main menu, where the slot panel plays its
			// exit animation.
			case "Cont_Retour":
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CLOSE);
				GoToState(MenuState.STATE_MENU);
				break;
			// Slot names map to zero-based profile indices; ClickOnSlot decides from the state
			// whether to load or create.
			case "Slot_1":
				ClickOnSlot(0);
				break;
			case "Slot_2":
				ClickOnSlot(1);
				break;
			case "Slot_3":
				ClickOnSlot(2);
				break;
			case "Slot_4":
				ClickOnSlot(3);
				break;
		}
	}
	
	public override void OnInteractiveItemRollOver(string item)
	{
		if(!m_IsActive)
		{
			return;
		}
		
		// The intro has no entry list to highlight.
		if(m_CurrentState == MenuState.STATE_INTRO)
		{
			return;
		}
		
		base.OnInteractiveItemRollOver(item);
		// Starts from the current entry, so an unknown item name changes nothing and plays no
		// sound.
		int entry = m_CurrentEntry;
		switch (item)
        {
			// Slot names and main-menu names share indices 0-2 because only one list is active at
			// a time; hovering Cont_Options, for example, gives entry 2 of the small menu.
			case "Slot_1":
				entry = 0;
				break;
			case "Slot_2":
				entry = 1;
				break;
			case "Slot_3":
				entry = 2;
				break;
			case "Slot_4":
				entry = 3;
				break;
			case "Cont_Retour":
				entry = 4;
				break;
        	case "Cont_Continuer":
				entry = 0;
				break;
        	case "Cont_NouvellePartie":
				entry = 1;
				break;
        	case "Cont_Options":
				entry = 2;
	        	break;
		}
		// Sound and nav bar move only when the highlight actually changes.
		if(entry != m_CurrentEntry)
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CHOICE);
			UpdateCurrentEntry(entry);
		}
	}
	
	/// <summary>
	/// Returns true when a key was handled here (pop-up opened, entry activated or highlight
	/// moved); Enter in the intro and unhandled keys return false.
	/// </summary>
	public override bool OnInputKey()
	{
		if(!m_IsActive)
		{
			return false;
		}
		
		if(m_CurrentState == MenuState.STATE_INTRO)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// Quit !
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CLOSE);
				// Input stays off until the pop-up calls back; the No and back callbacks both
				// reuse OnCancelEraseProfile, which only turns input back on.
				m_IsActive = false;

				Hashtable parameters = new Hashtable();
				parameters.Add("caller", this.gameObject);
				parameters.Add("bodyText", (m_TextManager as TextManager).GetMenusText("QuitGame"));
				parameters.Add("choice1Text", (m_TextManager as TextManager).GetMenusText("Yes"));
				parameters.Add("choice2Text", (m_TextManager as TextManager).GetMenusText("No"));
				parameters.Add("choice1CB", "OnQuitGame");
				parameters.Add("choice2CB", "OnCancelEraseProfile");
				parameters.Add("backCB", "OnCancelEraseProfile");
				NotificationCenter.DefaultCenter.PostNotification(this, "OnActivatePopUp", parameters);
				return true;
			}
			
			// Space also leaves the intro, while in the menus only Enter and Return activate an
			// entry.
			if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
			{
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_GO);
				GoToState(MenuState.STATE_MENU);
				return false;
			}
		}
		else
		{
			if(m_CurrentState == MenuState.STATE_MENU)
			{
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					// Quit !
					SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CLOSE);
					m_IsActive = false;

					Hashtable parameters = new Hashtable();
					parameters.Add("caller", this.gameObject);
					parameters.Add("bodyText", (m_TextManager as TextManager).GetMenusText("QuitGame"));
					parameters.Add("choice1Text", (m_TextManager as TextManager).GetMenusText("Yes"));
					parameters.Add("choice2Text", (m_TextManager as TextManager).GetMenusText("No"));
					parameters.Add("choice1CB", "OnQuitGame");
					parameters.Add("choice2CB", "OnCancelEraseProfile");
					parameters.Add("backCB", "OnCancelEraseProfile");
					NotificationCenter.DefaultCenter.PostNotification(this, "OnActivatePopUp", parameters);
					return true;
				}
			}
			else if(m_CurrentState == MenuState.STATE_NEWGAME || m_CurrentState == MenuState.STATE_LOADGAME)
			{
				// In the slot modes Escape behaves like the back entry.
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					OnInteractiveItem("Cont_Retour");
					return true;
				}
			}
			
			if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
			{
				// Activates the highlighted entry by passing its GameObject name, so entry names
				// must match the OnInteractiveItem cases.
				OnInteractiveItem(m_CurrentMenuEntries[m_CurrentEntry].name);
				return true;
			}
			else
			{
				int entry = m_CurrentEntry;
				if (Input.GetKeyDown(KeyCode.UpArrow))
				{
					// Wraps around: Up from entry 0 in the three-entry menu gives 2, and Down from
					// the back entry (4) in a slot mode gives 0.
					entry--;
					
					if (entry < 0)
					{
						entry = m_CurrentMenuEntries.Length - 1;
					}
				}
				else if (Input.GetKeyDown(KeyCode.DownArrow))
				{
					entry++;
					
					if (entry > m_CurrentMenuEntries.Length - 1)
					{
						entry = 0;
					}
				}
				
				if(entry != m_CurrentEntry)
				{
					SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CHOICE);
					UpdateCurrentEntry(entry);
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Only the quit button is handled; it opens the same quit pop-up as Escape.
	/// </summary>
	public override void OnButton(string item)
	{
		if(!m_IsActive)
		{
			return;
		}
		
		Hashtable parameters = new Hashtable();
		
		switch (item)
        {
			case "Bt_Quitter":
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CLOSE);
				m_IsActive = false;

				parameters.Add("caller", this.gameObject);
				parameters.Add("bodyText", (m_TextManager as TextManager).GetMenusText("QuitGame"));
				parameters.Add("choice1Text", (m_TextManager as TextManager).GetMenusText("Yes"));
				parameters.Add("choice2Text", (m_TextManager as TextManager).GetMenusText("No"));
				parameters.Add("choice1CB", "OnQuitGame");
				parameters.Add("choice2CB", "OnCancelEraseProfile");
				parameters.Add("backCB", "OnCancelEraseProfile");
				NotificationCenter.DefaultCenter.PostNotification(this, "OnActivatePopUp", parameters);
				break;
		}
	}
	
	/// <summary>
	/// Events sent by the title animation clips: three of them play sounds and "PressStart" reveals
	/// the prompt that lets the intro be left by tapping.
	/// </summary>
	public override void OnAnimationEvent(string eventName)
	{
		switch(eventName)
		{
			case "Play22Sound":
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_22);
				break;
			
			case "PlayLetterSound":
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_TITLE_LETTERS);
				break;
			
			case "PlayGarySound":
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_TITLE_MISADVENTURES);
				break;
			
			case "PressStart":
				m_PressStart.SetActive(true);
				break;
		}
	}

	private void UpdateCurrentEntry(int entry)
	{
		m_CurrentEntry = entry;
		
		// Reparenting makes the nav bar follow the entry; it is then placed half a unit along the
		// entry's local z axis.
		m_NavBar.transform.parent = m_CurrentMenuEntries[m_CurrentEntry];
		m_NavBar.transform.localPosition = Vector3.forward * 0.5f;
		
		// Restarted on every highlight change.
		m_NavBar.Play("Navbar1");
	}

	/// <summary>
	/// Applies a transition's side effects and only then records the state, so the STATE_MENU case
	/// can still see the state being left.
	/// </summary>
	private void GoToState(MenuState newState)
	{
		switch(newState)
		{
			case MenuState.STATE_INTRO:
				break;
			
			case MenuState.STATE_MENU:
				// From the intro the slot panel is simply hidden; from a slot mode it plays its
				// exit animation instead.
				if(m_CurrentState == MenuState.STATE_INTRO)
				{
					// intro: play part 2 of the intro anim
					animation.Play("Title_part2");
					m_ProfilesSlots.SetActive(false);
				}
				else
				{
					// play reverse slot anim
					m_ProfilesSlots.animation.Play("Slot_Out");
				}
				
				m_CurrentMenuEntries = m_EntriesSmallMenu;
				// Every state change resets the highlight to the first entry.
				UpdateCurrentEntry(0);
				m_InfosNewGame.SetActive(false);
				m_InfosLoadGame.SetActive(false);
				m_EntriesBigMenu[4].gameObject.SetActive(false);
				
				for (int i = 0; i < 3; i++)
				{
					m_EntriesSmallMenu[i].gameObject.SetActive(true);
				}
				break;
			
			case MenuState.STATE_NEWGAME:
				m_ProfilesSlots.SetActive(true);
				m_ProfilesSlots.animation.Play("Slot_In");
				
				m_CurrentMenuEntries = m_EntriesBigMenu;
				UpdateCurrentEntry(0);
				m_InfosNewGame.SetActive(true);
				m_EntriesBigMenu[4].gameObject.SetActive(true);
				// New game shows no lock bars, since any slot can be started or overwritten.
				UpdateSlotsMask(false);
				for (int i = 0; i < 3; i++)
				{
					m_EntriesSmallMenu[i].gameObject.SetActive(false);
				}
				break;
			
			case MenuState.STATE_LOADGAME:
				m_ProfilesSlots.SetActive(true);
				m_ProfilesSlots.animation.Play("Slot_In");
				
				m_CurrentMenuEntries = m_EntriesBigMenu;
				UpdateCurrentEntry(0);
				m_InfosLoadGame.SetActive(true);
                m_EntriesBigMenu[4].gameObject.SetActive(true);
				// Load game puts lock bars on empty slots; LoadProfile also refuses them.
				UpdateSlotsMask(true);
				for (int i = 0; i < 3; i++)
				{
					m_EntriesSmallMenu[i].gameObject.SetActive(false);
				}
				break;
			
			case MenuState.STATE_OPTIONS:
				// fade out
				m_IsActive = false;
				m_Fading = true;
				Hashtable parameters = new Hashtable();
				parameters.Add("screenID", GUIManager.GUIType.FadeGUI);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
				break;
		}
		
		m_CurrentState = newState;
	}
	
	private void CheckLoadGameActivation()
	{
		// check profiles
        m_LoadGameActivated = false;
        // OR over the four profiles: true as soon as any one is created, false only when all are
        // empty.
        for(int i = 0; i < 4; i++)
        {
            m_LoadGameActivated = (m_LoadGameActivated || StaticSave.s_SaveData.GetProfile(i).IsCreated());
        }

		// The continue entry holds an on and an off text, and exactly one of them is shown.
		GameObject onText = m_EntriesSmallMenu[0].Find("Txt_LoadGame_On").gameObject;
		GameObject offText = m_EntriesSmallMenu[0].Find("Txt_LoadGame_Off").gameObject;
		if(m_LoadGameActivated)
		{
			onText.SetActive(true);
			offText.SetActive(false);
		}
		else
		{
			onText.SetActive(false);
			offText.SetActive(true);	
		}
	}

	/// <summary>
	/// Sets the slot texts.
	/// </summary>
	private void SetSlotsTexts()
	{
		// check profiles
		for (int i = 0; i < 4; i++)
		{
			bool bCreated = StaticSave.s_SaveData.GetProfile(i).IsCreated();
			
			GameObject levelCont = m_EntriesBigMenu[i].Find("Cont_txt/Level").gameObject;
			GameObject totalCont = m_EntriesBigMenu[i].Find("Cont_txt/Total").gameObject;
			// An empty slot shows the new-game text and hides the completion total.
			if (!bCreated)
			{
				// no saved data for this profile, set to "new game" state
				SetTextInCont(levelCont, m_NewGameText);
				ShowTextInCont(totalCont, false);
			}
			else
			{
				int levelReachedInt = StaticSave.s_SaveData.GetProfile(i).GetLevelReached();
				int percentageDiscoveredInt = StaticSave.s_SaveData.GetProfile(i).GetPercentageFinished();
				
				// The "00" format pads to two digits: level 5 and 42 percent show as "<level text>
				// 05" and "42%", while 100 stays "100".
				SetTextInCont(levelCont, m_LevelText + " " + levelReachedInt.ToString("00"));
				ShowTextInCont(totalCont, true);
				SetTextInCont(totalCont, percentageDiscoveredInt.ToString("00") + "%");
			}
		}				
	}

	void SetTextInCont(GameObject cont, string text)
	{
		// Writes the text to every tk2dTextMesh below the container and commits each one so the
		// change is rendered.
		tk2dTextMesh[] textMeshes = cont.GetComponentsInChildren<tk2dTextMesh>();
		for(int i = 0; i < textMeshes.Length; i++)
		{
			textMeshes[i].text = text;
			textMeshes[i].Commit();
		}
	}

	void ShowTextInCont(GameObject cont, bool show)
	{
		tk2dTextMesh[] textMeshes = cont.GetComponentsInChildren<tk2dTextMesh>();
		for(int i = 0; i < textMeshes.Length; i++)
		{
			// Toggles only the renderers, so the text itself is kept.
			textMeshes[i].renderer.enabled = show;
		}
	}

	void UpdateSlotsMask(bool show)
	{
		for (int i = 0; i < 4; i++)
		{
			// Each of the four slots needs a LockBar child.
			GameObject lockGO = m_EntriesBigMenu[i].Find("LockBar").gameObject;
			if (!show)
			{
				// no lock GO
				lockGO.SetActive(false);
			}
			else
			{
				bool bCreated = StaticSave.s_SaveData.GetProfile(i).IsCreated();
				if(!bCreated)
				{
					lockGO.SetActive(true);
				}
				else
				{
					lockGO.SetActive(false);
				}
			}
		}
	}

	private void ClickOnSlot(int slot)
	{
		// Clicks in any other state do nothing.
		if(m_CurrentState == MenuState.STATE_LOADGAME)
		{
			LoadProfile(slot);
		}
		else if(m_CurrentState == MenuState.STATE_NEWGAME)
		{
			CreateProfile(slot);
		}
	}

	/// <summary>
	/// Loads the profile.
	/// </summary>
	/// <param name="slot">Slot.</param>
	private void LoadProfile(int slot)
	{
		// An empty slot plays the error sound and leaves input on.
		bool bCreated = StaticSave.s_SaveData.GetProfile(slot).IsCreated();
		if (bCreated)
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_GO);
			m_IsActive = false;
			
			// The profile must be made current before its flags are read below.
			StaticSave.SetCurrentProfile(slot);
			// Session dialog flags are seeded from progress: both bank flags follow whether a
			// secret was found, and the toy flag follows whether a toy was found.
			GameSession.m_BankDialogTriggered = StaticSave.GetCurrentProfile().HasFoundASecret();
			GameSession.m_BankOpenedDialogTriggered = StaticSave.GetCurrentProfile().HasFoundASecret();
			GameSession.m_ToyDialogTriggered = StaticSave.GetCurrentProfile().HasFoundAToy();
			
			// fade out
			m_Fading = true;
			// The actual screen switch happens in OnFadeOutStart, which reads STATE_LOADGAME.
			Hashtable parameters = new Hashtable();
			parameters.Add("screenID", GUIManager.GUIType.FadeGUI);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
		}
		else
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_ERROR);
		}
	}

	/// <summary>
	/// Creates the profile.
	/// </summary>
	/// <param name="slot">Slot.</param>
	private void CreateProfile(int slot)
	{
		SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_GO);
		bool bCreated = StaticSave.s_SaveData.GetProfile(slot).IsCreated();
		m_Slot = slot;
		
		
		// An existing profile is only overwritten after the pop-up's Yes, while an empty slot is
		// created at once.
		if (bCreated)
		{
			// confirmation popup: erase profile X ?
			m_IsActive = false;
			
			Hashtable parameters = new Hashtable();
			parameters.Add("caller", this.gameObject);
			parameters.Add("bodyText", (m_TextManager as TextManager).GetMenusText("EraseProfile"));
			parameters.Add("choice1Text", (m_TextManager as TextManager).GetMenusText("Yes"));
			parameters.Add("choice2Text", (m_TextManager as TextManager).GetMenusText("No"));
			parameters.Add("choice1CB", "OnEraseProfile");
			parameters.Add("choice2CB", "OnCancelEraseProfile");
			parameters.Add("backCB", "OnCancelEraseProfile");
			NotificationCenter.DefaultCenter.PostNotification(this, "OnActivatePopUp", parameters);
		}
		else
		{
			OnEraseProfile();
		}
	}
	
	void OnEraseProfile()
	{
		// Creates and saves the profile in slot m_Slot, makes it current and clears the session
		// dialog flags; OnFadeOutStart then shows the intro screen because the state is still
		// STATE_NEWGAME.
		StaticSave.s_SaveData.CreateProfile(m_Slot);
		StaticSave.Save();
		StaticSave.SetCurrentProfile(m_Slot);
		GameSession.m_BankDialogTriggered = false;
		GameSession.m_BankOpenedDialogTriggered = false;
		GameSession.m_ToyDialogTriggered = false;
		
		// fade out
		m_Fading = true;
		Hashtable parameters = new Hashtable();
		parameters.Add("screenID", GUIManager.GUIType.FadeGUI);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
	}
	
	/// <summary>
	/// Shared No and back callback for both the erase and quit pop-ups; it only turns input back
	/// on.
	/// </summary>
	void OnCancelEraseProfile()
	{
		m_IsActive = true;
	}
	
	void OnCloseError()
	{
		m_IsActive = true;
	}
	
	void OnQuitGame ()
	{
		Application.Quit();
	}
	
	void OnFullGamePurchased ()
	{
		// A purchase also hides the unlock button, and every purchase outcome restores input.
		m_UnlockButton.SetActive(false);
		m_IsActive = true;
	}
	void OnFullGameCanceled ()
	{
		m_IsActive = true;
	}
	void OnFullGameFailed ()
	{
		m_IsActive = true;
	}
	
	void OnFadeOutStart()
	{
		// The fade notification is shared, so it is acted on only when this screen started the
		// fade.
		if(!m_Fading)
		{
			return;
		}
		
		if(m_CurrentState == MenuState.STATE_NEWGAME)
		{
			Hashtable parameters = new Hashtable();
			parameters.Add("screenID", GUIManager.GUIType.IntroGUI);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
			Hide();
		}
		else if(m_CurrentState == MenuState.STATE_LOADGAME)
		{
			m_Fading = false;
			
			// enter level selection state
			int world = 0;
			int level = 0;
			if (m_CurrentState == MenuState.STATE_LOADGAME)
			{
				int levelInt = StaticSave.GetCurrentProfile().GetLevelReached();
				// A level reached equal to LEVEL_COUNT is one past the last index, so it is
				// stepped back; with a LEVELS_PER_WORLD of 10, for example, level 23 would give
				// world 2, level 3.
				if (levelInt == Profile.LEVEL_COUNT)
				{
					levelInt--;
				}
				world = levelInt / Profile.LEVELS_PER_WORLD;
				level = levelInt % Profile.LEVELS_PER_WORLD;
			}
			
			// The same table is posted twice: first as level-selection settings, then with
			// screenID added to display that screen.
			Hashtable parameters = new Hashtable();
			parameters.Add("world", world);
			parameters.Add("level", level);
			parameters.Add("isInMenuScene", true);
			parameters.Add("progressAnim", false);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnSetLevelSelectionParameters", parameters);
		
			parameters.Add("screenID", GUIManager.GUIType.LevelSelectionGUI);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
			
			Hide();
		}
		else if(m_CurrentState == MenuState.STATE_OPTIONS)
		{
			// Options open over this screen, which is not hidden; OnOptionsHided reactivates it.
			m_Fading = false;

			Hashtable parameters = new Hashtable();
			parameters.Add("screenID", GUIManager.GUIType.OptionsGUI);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", parameters);
		}
	}

	void OnOptionsHided()
	{
		// Returns to the menu state without GoToState, so the main-menu list and highlight are
		// kept.
		if(m_CurrentState == MenuState.STATE_OPTIONS)
		{
			m_IsActive = true;
			m_CurrentState = MenuState.STATE_MENU;
		}
	}
}
