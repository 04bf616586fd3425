/*
 * Drives the level-selection screen: a character marker (Gary) slides between level nodes of one
 * world, and the screen shows lock state, toy and secret status, and world completion for the
 * selected level. SetParameters must be called before Show. It stores the world and level to open
 * on and whether to first play the end-of-level sequence. When that sequence runs, the "EndLevel"
 * and "LevelUnlocked" animation events carry it on, and the special buttons stay disabled until
 * Gary stops moving. Launching a level or leaving posts a fade, and OnFadeOutStart then loads the
 * scene or shows the next screen.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/GUI/LevelSelectionv2GUI")]
public class LevelSelectionv2GUI : GUIScreen
{
	/// <summary>
	/// World and level shown and selected right now; both are zero-based.
	/// </summary>
	private int m_CurrentWorld;
	private int m_CurrentLevel;
	/// <summary>
	/// Pending world and level from SetParameters; they become current in Show, or in the
	/// "EndLevel" event when the progress sequence plays.
	/// </summary>
	private int m_NextWorld;
	private int m_NextLevel;
	private bool m_IsInMenuScene;
	private bool m_ProgressAnim;
	/// <summary>
	/// Chosen before a fade so OnFadeOutStart knows whether to load the selected level or go back.
	/// </summary>
	private bool m_LaunchLevel;
	/// <summary>
	/// True while Gary walks to a newly unlocked level; MoveToLevel ignores clicks until Update
	/// clears it on arrival.
	/// </summary>
	private bool m_AutoMovement;
	public float m_GarySpeed = 300.0f;
	private int m_LevelCount = Profile.LEVELS_PER_WORLD;
	/// <summary>
	/// Vector3.zero means no movement is pending; Update only moves Gary while this is non-zero.
	/// </summary>
	private Vector3 m_TargetPosition = Vector3.zero;

	private Transform[] m_Levels = new Transform[Profile.LEVELS_PER_WORLD];
	private Transform m_ContGary;
	private Transform m_ContToy;
	private Transform m_ContSecret;
	private Transform m_ContTxt;
	private GameObject m_ToyOn;
	private GameObject m_ToyOff;
	private GameObject m_SecretOn;
	private GameObject m_SecretOff;
	private GameObject m_ContEndLevel;
	private GameObject m_Arrows;
	private GameObject m_Bar3;
	private GameObject m_Bar4;
	private tk2dTextMesh m_ContWorldTxt;
	private tk2dTextMesh m_ContWorldTxtShadow;
	private tk2dTextMesh m_WorldPercentage;
	private tk2dAnimatedSprite m_GaryEndLevel;
	private Animation m_FinishLevelAnim;
	private Animation m_BGColorAnim;
	private Animation m_ContLvlAnim;

	private GUISpecialButton[] m_SpecialButtons;

	public override void Awake()
	{
		// Level nodes are found by 1-based child names, so m_Levels[0] is "Cont_Level1".
		for(int i = 0; i < Profile.LEVELS_PER_WORLD; ++i)
			m_Levels[i] = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Levels/Cont_Level" + (i + 1));

		m_ContGary = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Levels/Cont_Gary");

		m_ContToy = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Infos/Cont_Toy");
		m_ToyOn = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Infos/Cont_Toy/Toy_On").gameObject;
		m_ToyOff = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Infos/Cont_Toy/Toy_Off").gameObject;

		m_ContSecret = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Infos/Cont_Secret");
		m_ContTxt = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Infos/Cont_Txt");
		m_SecretOn = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Infos/Cont_Secret/Secret_On").gameObject;
		m_SecretOff = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Infos/Cont_Secret/Secret_Off").gameObject;

		m_ContEndLevel = transform.FindChild("Cont_Interface/Cont_EndLevel").gameObject;

		m_Arrows = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_World/Cont_Arrows").gameObject;

		m_Bar3 = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Levels/Cont_Bars/Sprite3").gameObject;
		m_Bar4 = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Levels/Cont_Bars/Sprite4").gameObject;

		m_ContWorldTxt = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_World/Cont_Txt/Txt_World").GetComponent<tk2dTextMesh>();
		m_ContWorldTxtShadow = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_World/Cont_Txt/Txt_World_Shadow").GetComponent<tk2dTextMesh>();
		m_WorldPercentage = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_World/Cont_Txt/Total").GetComponent<tk2dTextMesh>();

		m_FinishLevelAnim = transform.FindChild("Cont_Interface").GetComponent<Animation>();
		m_BGColorAnim = transform.FindChild("Cont_BG/BG_Color").GetComponent<Animation>();
		m_ContLvlAnim = transform.FindChild("Cont_Interface/Cont_SelectLevel/Cont_Levels").GetComponent<Animation>();

		m_GaryEndLevel = transform.FindChild("Cont_Interface/Cont_EndLevel/Gary").GetComponent<tk2dAnimatedSprite>();

		// Collected once here; Show, Update and OnAnimationEvent enable or disable them all
		// together.
		m_SpecialButtons = GetComponentsInChildren<GUISpecialButton>();

		m_LevelCount = Profile.LEVELS_PER_WORLD;

		base.Awake();
	}

	public void Start()
	{
	}

	public override void Reset()
	{
		base.Reset();
		// Registers for the fade notification that OnFadeOutStart handles.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFadeOutStart");
	}

	public override void Update()
	{
		// Move the object towards the target
		if (m_TargetPosition != Vector3.zero)
		{
			float xPos = m_ContGary.position.x;
			// Only x moves, at m_GarySpeed units per second in the sign of the remaining distance.
			float direction = Mathf.Sign(m_TargetPosition.x - xPos);

			xPos += direction * Time.deltaTime * m_GarySpeed;

			// check if we have reached the target or if we have past it
			if ((direction < 0 && xPos < m_TargetPosition.x) ||
				(direction > 0 && xPos > m_TargetPosition.x))
			{
				xPos = m_TargetPosition.x;
				m_TargetPosition = Vector3.zero;
				m_AutoMovement = false;
			}

			Vector3 newPosition = m_ContGary.position;
			newPosition.x = xPos;
			m_ContGary.position = newPosition;

			// Make the buttons available again once the target is reached
			if (m_ProgressAnim == true && m_TargetPosition == Vector3.zero)
			{
				for (int i = 0; i < m_SpecialButtons.Length; ++i)
					m_SpecialButtons[i].Activate();
				m_ProgressAnim = false;
			}
		}
	}

	public override void Show()
	{
		base.Show();

		// Re-enables the fourth and fifth level nodes and bars each time the screen opens, and
		// resets count and movement state.
		m_Arrows.SetActive(true);
		m_Levels[3].gameObject.SetActive(true);
		m_Levels[4].gameObject.SetActive(true);
		m_Bar3.SetActive(true);
		m_Bar4.SetActive(true);
		m_LevelCount = Profile.LEVELS_PER_WORLD;
		m_TargetPosition = Vector3.zero;
		m_AutoMovement = false;

		// In progress mode the current world and level stay at their old values until the
		// "EndLevel" animation event, so Gary can start from the level just finished.
		if (m_ProgressAnim == true)
		{
			m_ContEndLevel.SetActive(true);
			m_FinishLevelAnim.Play();
			m_GaryEndLevel.Play();

			// Disable all the buttons during the animation
			for (int i = 0; i < m_SpecialButtons.Length; ++i)
				m_SpecialButtons[i].DeActivate();

			SoundHelper.PlayJingle(this, SoundType.FXSoundType.FX_GUI_CONGRATULATIONS);
		}
		else
		{
			m_ContEndLevel.SetActive(false);
			SetGaryOnLevel(m_NextLevel);

			m_CurrentWorld = m_NextWorld;
			m_CurrentLevel = m_NextLevel;

			// Make the buttons available again
			for (int i = 0; i < m_SpecialButtons.Length; ++i)
				m_SpecialButtons[i].Activate();
		}

		// Runs in both branches; in progress mode it still shows the old current world until the
		// animation event refreshes it.
		DisplayWorld(m_CurrentWorld);
		ComputeLevelLocking();

		UpdateInfos();
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void OnInteractiveItem(string item)
	{
		if (m_IsActive == false) return;
		
		switch (item)
		{
			// Interactive item names map to zero-based indices 0 to 4.
			case "Cont_Level1":     MoveToLevel(0);   break;
			case "Cont_Level2":     MoveToLevel(1);   break;
			case "Cont_Level3":     MoveToLevel(2);   break;
			case "Cont_Level4":     MoveToLevel(3);   break;
			case "Cont_Level5":     MoveToLevel(4);   break;
		}
	}

	public override void OnButton(string item)
	{
		if (m_IsActive == false) return;

		Hashtable notificationParams = new Hashtable();
		switch (item)
		{
		// Only starts a fade here; the scene load happens in OnFadeOutStart once m_Fading and
		// m_LaunchLevel are set.
		case "Cont_GO":																// Launch the level
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_GO, false);
			m_LaunchLevel = true;
			m_IsActive = false;
			m_Fading = true;
			notificationParams.Add("screenID", GUIManager.GUIType.FadeGUI);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", notificationParams);
			break;
		case "Cont_Back":
		case "Cont_BackPc":															// Go back to the precedent GUI
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CLOSE, false);
			// Inside the menu scene, going back is a fade to the main menu screen. Elsewhere a
			// yes/no popup is shown, and its callbacks OnGoBackToMainMenu and OnStayInThisMenu are
			// passed by name and set m_IsActive again.
			if (m_IsInMenuScene == true)
			{
				m_LaunchLevel = false;
				m_IsActive = false;
				m_Fading = true;
				notificationParams.Add("screenID", GUIManager.GUIType.FadeGUI);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", notificationParams);
			}
			else
			{
				notificationParams.Add("caller", gameObject);
				notificationParams.Add("bodyText", m_TextManager.GetMenusText("BackToMainMenu"));
				notificationParams.Add("choice1Text", m_TextManager.GetMenusText("Yes"));
				notificationParams.Add("choice2Text", m_TextManager.GetMenusText("No"));
				notificationParams.Add("choice1CB", "OnGoBackToMainMenu");
				notificationParams.Add("choice2CB", "OnStayInThisMenu");
				notificationParams.Add("backCB", "OnStayInThisMenu");
				NotificationCenter.DefaultCenter.PostNotification(this, "OnActivatePopUp", notificationParams);
				m_IsActive = false;
			}
			break;

		case "ArrowL":
			ChangeWorld(-1);        break;
		case "ArrowR":
			ChangeWorld(1);         break;
		}
	}

	public override bool OnInputKey()
	{
		if (m_IsActive == false) return false;

		// Enter runs the same launch path as the GO button but returns false, while Escape below
		// returns true.
		if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))		// Go to the level
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_GO, false);
			Hashtable notificationParams = new Hashtable();
			m_LaunchLevel = true;
			m_IsActive = false;
			m_Fading = true;
			notificationParams.Add("screenID", GUIManager.GUIType.FadeGUI);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", notificationParams);
			return false;
		}

		if (Input.GetKeyDown(KeyCode.Escape))			// Go back to the precedent GUI       
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CLOSE, false);
			Hashtable notificationParams = new Hashtable();
			if (m_IsInMenuScene == true)
			{
				m_LaunchLevel = false;
				m_IsActive = false;
				m_Fading = true;
				notificationParams.Add("screenID", GUIManager.GUIType.FadeGUI);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", notificationParams);
			}
			else
			{
				notificationParams.Add("caller", gameObject);
				notificationParams.Add("bodyText", m_TextManager.GetMenusText("BackToMainMenu"));
				notificationParams.Add("choice1Text", m_TextManager.GetMenusText("Yes"));
				notificationParams.Add("choice2Text", m_TextManager.GetMenusText("No"));
				notificationParams.Add("choice1CB", "OnGoBackToMainMenu");
				notificationParams.Add("choice2CB", "OnStayInThisMenu");
				notificationParams.Add("backCB", "OnStayInThisMenu");
				NotificationCenter.DefaultCenter.PostNotification(this, "OnActivatePopUp", notificationParams);
				m_IsActive = false;
			}
			return true;
		}

		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CHOICE, false);
			// Steps right and wraps to 0 at the end or at the first locked level. Example: from
			// level 2 with level 3 locked, the selection goes to 0.
			int newLevel = m_CurrentLevel + 1;
			if (newLevel == m_LevelCount)
				newLevel = 0;
			else if (StaticSave.GetCurrentProfile().IsLevelUnlocked(m_CurrentWorld, newLevel) == false)
				newLevel = 0;
			m_CurrentLevel = newLevel;
			MoveGaryTowardLevel(m_CurrentLevel);
			UpdateInfos();
		}

		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CHOICE, false);
			// Going left from 0 wraps to the last level, then walks down to the highest unlocked
			// one. Unlike MoveToLevel, the arrow keys do not check m_AutoMovement.
			int newLevel = m_CurrentLevel - 1;
			if (newLevel < 0)
			{
				newLevel = m_LevelCount - 1;
				while (StaticSave.GetCurrentProfile().IsLevelUnlocked(m_CurrentWorld, newLevel) == false)
					--newLevel;
			}
			m_CurrentLevel = newLevel;
			MoveGaryTowardLevel(m_CurrentLevel);
			UpdateInfos();
		}

		return false;
	}

	public override void OnAnimationEvent(string eventName)
	{
		switch (eventName)
		{
			case "EndLevel":			// Launch the unlocking animation of a Level
				// Same world with a new level: Gary is placed on the old level, the new level
				// plays its unlock animation, and the "LevelUnlocked" event later walks Gary over.
				if (m_NextWorld == m_CurrentWorld && m_NextLevel != m_CurrentLevel)
				{
					SetGaryOnLevel(m_CurrentLevel);
					m_AutoMovement = true;
					UnlockLevel(m_NextLevel);
				}
				else
				{
					SetGaryOnLevel(m_NextLevel);

					// Make the buttons available again
					if (m_ProgressAnim == true)
					{
						for (int i = 0; i < m_SpecialButtons.Length; ++i)
							m_SpecialButtons[i].Activate();
						m_ProgressAnim = false;
					}
				}

				m_ContEndLevel.SetActive(false);
				m_CurrentWorld = m_NextWorld;
				// Runs before "LevelUnlocked" fires, so that event moves Gary toward what was
				// m_NextLevel.
				m_CurrentLevel = m_NextLevel;

				DisplayWorld(m_CurrentWorld);
				ComputeLevelLocking();
				UpdateInfos();
				break;

			case "LevelUnlocked":		// Unlock a level
				// The walk started here ends in Update, which clears m_AutoMovement and
				// reactivates the buttons.
				MoveGaryTowardLevel(m_CurrentLevel);
				break;
		}
	}

	public void SetParameters(int world, int level, bool isInMenuScene, bool progressAnim)
	{
		m_NextWorld = world;
		m_NextLevel = level;
		m_IsInMenuScene = isInMenuScene;
		m_ProgressAnim = progressAnim;
	}

	private void SetGaryOnLevel(int level)
	{
		// Gary sits 70 units below the level node and keeps its own z; MoveGaryTowardLevel uses
		// the same offset so snapping and walking end at the same spot.
		Vector3 newPosition = m_Levels[level].position;
		newPosition.z = m_ContGary.position.z;
		newPosition.y -= 70.0f;
		m_ContGary.position = newPosition;
	}

	private void MoveGaryTowardLevel(int level)
	{
		m_TargetPosition = m_Levels[level].position;
		m_TargetPosition.z = m_ContGary.position.z;
		m_TargetPosition.y -= 70.0f;
	}

	private void DisplayWorld(int world)
	{
		// The displayed number is 1-based: world 0 shows as "World 1".
		SetWorldText(m_TextManager.GetMenusText("World") + " " + (world + 1));
		SetPercentage();
		m_BGColorAnim.Play();
		// Freezes the background color animation at a pose per world, 0.2 seconds per world; world
		// 2 samples time 0.4. Play, Sample and Stop apply that pose without leaving it running.
		foreach(AnimationState state in m_BGColorAnim)
			state.time = 0.2f * world;
		m_BGColorAnim.Sample();
		m_BGColorAnim.Stop();
	}

	private void ComputeLevelLocking()
	{
		for(int i = 0; i < Profile.LEVELS_PER_WORLD; ++i)
		{
			GameObject off = m_Levels[i].Find("Base_Off").gameObject;
			GameObject on = m_Levels[i].Find("Base_On").gameObject;

			// Renderers are turned back on before choosing which base object is active.
			off.renderer.enabled = true;
			on.renderer.enabled = true;

			if (StaticSave.GetCurrentProfile().IsLevelUnlocked(m_CurrentWorld, i))
			{
				off.SetActive(false);
				on.SetActive(true);
			}
			else
			{
				off.SetActive(true);
				on.SetActive(false);
			}
		}
	}

	private void UpdateInfos()
	{
		// Index 4 (the fifth level) hides the toy, secret and text panels.
		if (m_CurrentLevel == 4)
		{
			m_ContToy.gameObject.SetActive(false);
			m_ContSecret.gameObject.SetActive(false);
			m_ContTxt.gameObject.SetActive(false);
		}
		else
		{
			m_ContToy.gameObject.SetActive(true);
			m_ContSecret.gameObject.SetActive(true);
			m_ContTxt.gameObject.SetActive(true);
		}

		// The save queries take 1-based world and level, unlike the zero-based fields.
		if (StaticSave.GetCurrentProfile().IsToyFound(m_CurrentWorld + 1, m_CurrentLevel + 1))
		{
			m_ToyOn.SetActive(true);
			m_ToyOff.SetActive(false);
		}
		else
		{
			m_ToyOn.SetActive(false);
			m_ToyOff.SetActive(true);
		}

		if (StaticSave.GetCurrentProfile().IsBankOpened(m_CurrentWorld + 1, m_CurrentLevel + 1))
		{
			m_SecretOn.SetActive(true);
			m_SecretOff.SetActive(false);
		}
		else
		{
			m_SecretOn.SetActive(false);
			m_SecretOff.SetActive(true);
		}
	}

	private void ChangeWorld(int worldChange)
	{
		int newWorld = m_CurrentWorld + worldChange;
		// Wraps in both directions across Profile.WORLD_COUNT worlds.
		if (newWorld < 0)
		{
			newWorld = Profile.WORLD_COUNT - 1;
		}
		else if (newWorld == Profile.WORLD_COUNT)
		{
			newWorld = 0;
		}

		// A world can only be entered when its first level is unlocked; otherwise an error sound
		// plays and nothing changes.
		if (StaticSave.GetCurrentProfile().IsLevelUnlocked(newWorld, 0) == false)
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_ERROR, false);
            return;
        }

		SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_ARROW, false);
        m_CurrentWorld = newWorld;
		m_CurrentLevel = 0;

		// Switching worlds snaps Gary to level 0 and clears any walk in progress.
		SetGaryOnLevel(0);
		DisplayWorld(m_CurrentWorld);
		ComputeLevelLocking();
		UpdateInfos();

		m_ContLvlAnim.Play();

		SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CHANGE_WORLD, false);
		m_TargetPosition = Vector3.zero;
	}

	private void SetWorldText(string text)
	{
		// The text and its shadow mesh get the same string; each needs Commit to rebuild.
		m_ContWorldTxt.text = text;
		m_ContWorldTxt.Commit();
		m_ContWorldTxtShadow.text = text;
		m_ContWorldTxtShadow.Commit();
	}

	private void SetPercentage()
	{
		int percentage = StaticSave.GetCurrentProfile().GetWorldPercentage(m_CurrentWorld);
		// "00" pads to at least two digits: 5 gives "05%", 100 gives "100%".
		m_WorldPercentage.text = percentage.ToString("00") + "%";
		m_WorldPercentage.Commit();
	}

	private void MoveToLevel(int level)
	{
		// Clicks are ignored during an unlock walk or on the level already selected. A locked
		// level gives an error sound even during a walk.
		if (m_AutoMovement == false && m_CurrentLevel != level &&
			StaticSave.GetCurrentProfile().IsLevelUnlocked(m_CurrentWorld, level))
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CHOICE, false);
			MoveGaryTowardLevel(level);
			m_CurrentLevel = level;
			UpdateInfos();
		}
		else if (StaticSave.GetCurrentProfile().IsLevelUnlocked(m_CurrentWorld, level) == false)
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_ERROR, false);
		}
	}

	private void UnlockLevel(int level)
	{
		// Shows the unlocked base before the level's own animation plays, and that animation
		// raises "LevelUnlocked".
		GameObject on = m_Levels[level].Find("Base_On").gameObject;
		on.SetActive(true);
		m_Levels[level].GetComponent<Animation>().Play();
		
		// Uses the jingle-bypassing sound call.
		SoundHelper.PlayFXSoundByPassJingle(this, SoundType.FXSoundType.FX_GUI_LEVEL_UNLOCKED, false);
	}

	private void OnGoBackToMainMenu()
	{
		m_IsActive = true;
		m_Fading = true;
		m_LaunchLevel = false;

		Hashtable notificationParams = new Hashtable();
		// The same Hashtable is posted twice, so the OnDisplayScreen notification also carries the
		// "state" entry.
		notificationParams.Add("state", MenuScheduler.MenuState.MainMenu);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSetMenuState", notificationParams);
		notificationParams.Add("screenID", GUIManager.GUIType.FadeGUI);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", notificationParams);
	}

	private void OnStayInThisMenu()
	{
		m_IsActive = true;
	}

	private void OnFadeOutStart()
	{
		// Only reacts to fades this screen started, since the observer also hears fades started
		// elsewhere.
		if (m_Fading == true)
		{
			m_Fading = false;
			Hide();

			Hashtable notificationParams = new Hashtable();
			if (m_LaunchLevel == true)
			{
				// Scene names are built 1-based: world 0, level 2 loads "ExWorld1_Lvl3".
				notificationParams.Add("scene", "ExWorld" + (m_CurrentWorld + 1) + "_Lvl" + (m_CurrentLevel + 1));
				NotificationCenter.DefaultCenter.PostNotification(this, "OnLoadScene", notificationParams);
			}
			else if (m_IsInMenuScene == true)
			{
				notificationParams.Add("screenID", GUIManager.GUIType.MainMenuGUI);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", notificationParams);
			}
			else
			{
				notificationParams.Add("scene", "Menus");
				NotificationCenter.DefaultCenter.PostNotification(this, "OnLoadScene", notificationParams);
			}
		}
	}
}
