/*
 * Runs one level: its world and level numbers, the checkpoint, the cutscene and game-over
 * states, and the toy of the level.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Game/GameManager")]
public class GameManager : MonoBehaviour
{
	public bool m_GodMode;		// no vision cone detects the player

	public bool CheckPointTriggered()
	{
		throw new System.NotImplementedException();
	}

	public int GetCurrentWorld()
	{
		throw new System.NotImplementedException();
	}

	public int GetCurrentLevel()
	{
		throw new System.NotImplementedException();
	}

	public bool IsInCutscene()
	{
		throw new System.NotImplementedException();
	}

	public bool IsToyFound()
	{
		throw new System.NotImplementedException();
	}

	public bool m_IsGameOverDisplayed()
	{
		throw new System.NotImplementedException();
	}
}
