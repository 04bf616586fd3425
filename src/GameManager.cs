/*
 * Runs one level: its world and level numbers (from the scene name "ExWorld{w}_Lvl{l}"), the
 * checkpoint, the cutscene and game-over states, and the toy of the level, which goes into the
 * current profile and is saved when found, as the level is when finished; then the level selection
 * shows its end-of-level animation toward the next level.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Game/GameManager")]
public class GameManager : MonoBehaviour
{
	public bool m_GodMode = false;		// no vision cone detects the player

	private int m_CurrentWorld;
	private int m_CurrentLevel;
	private bool m_InCutscene = false;
	private bool m_CheckPointTriggered = false;
	private bool m_GameOverDisplayed = false;

	void Awake()
	{
		string scene = Application.loadedLevelName;
		int index = scene.IndexOf("_Lvl");
		m_CurrentWorld = int.Parse(scene.Substring(7, index - 7));
		m_CurrentLevel = int.Parse(scene.Substring(index + 4));

		NotificationCenter.DefaultCenter.AddObserver(this, "OnStartCutscene");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnEndCutscene");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCheckPoint");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDisplayScreen");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnGamePreReset");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnToyFound");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelFinished");
	}

	public bool CheckPointTriggered()
	{
		return m_CheckPointTriggered;
	}

	/// <summary>1-based.</summary>
	public int GetCurrentWorld()
	{
		return m_CurrentWorld;
	}

	/// <summary>1-based, inside the world.</summary>
	public int GetCurrentLevel()
	{
		return m_CurrentLevel;
	}

	public bool IsInCutscene()
	{
		return m_InCutscene;
	}

	public bool IsToyFound()
	{
		return StaticSave.GetCurrentProfile().IsToyFound(m_CurrentWorld, m_CurrentLevel);
	}

	public bool IsGameOverDisplayed()
	{
		return m_GameOverDisplayed;
	}

	private void OnStartCutscene()
	{
		m_InCutscene = true;
	}

	private void OnEndCutscene()
	{
		m_InCutscene = false;
	}

	private void OnCheckPoint()
	{
		m_CheckPointTriggered = true;
	}

	private void OnDisplayScreen(NotificationCenter.Notification notif)
	{
		if ((GUIManager.GUIType)notif.data["screenID"] == GUIManager.GUIType.GameOverGUI)
			m_GameOverDisplayed = true;
	}

	/// <summary>
	/// Posted by DynamicSave before both resets (retry the level, back to the checkpoint).
	/// </summary>
	private void OnGamePreReset()
	{
		m_GameOverDisplayed = false;
	}

	private void OnToyFound()
	{
		StaticSave.GetCurrentProfile().OnToyFound(m_CurrentWorld, m_CurrentLevel);
		StaticSave.Save();
	}

	/// <summary>
	/// The level selection takes 0-based numbers: this level's next is (world - 1, level), and after a
	/// world's last level the next world's first.
	/// </summary>
	private void OnLevelFinished()
	{
		StaticSave.GetCurrentProfile().OnFinishedLevel(m_CurrentWorld, m_CurrentLevel);
		StaticSave.Save();

		Hashtable data = new Hashtable();
		data.Add("world", m_CurrentLevel == Profile.LEVELS_PER_WORLD ? m_CurrentWorld : m_CurrentWorld - 1);
		data.Add("level", m_CurrentLevel == Profile.LEVELS_PER_WORLD ? 0 : m_CurrentLevel);
		data.Add("isInMenuScene", false);
		data.Add("progressAnim", true);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSetLevelSelectionParameters", data);

		data.Add("screenID", GUIManager.GUIType.LevelSelectionGUI);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", data);
	}
}
