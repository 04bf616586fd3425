/*
 * Provides a pausable game clock and a one-shot cutscene timer. Pause state follows the
 * OnPauseGame and OnUnPauseGame notifications or direct calls. GetDeltaTime returns zero while
 * paused, so anything timed through it, including the cutscene timer, freezes. Once the time
 * accumulated after CutsceneWait reaches the duration, Update posts OnCutsceneEvent with the given
 * event name.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Time/TimeManager")]
public class TimeManager : MonoBehaviour {

	private bool m_Paused = false;

	// cutscene timer

	private bool m_Cutscene = false;
	private string m_CutsceneEvent;
	/// <summary>
	/// -1 means no timer is running; Update advances the timer only from zero upward.
	/// </summary>
	private float m_CutsceneTimer = -1f;
	private float m_CutsceneDuration = -1f;

	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPauseGame");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnUnPauseGame");
	}

	// Update is called once per frame
	void Update () {

		// Cutscene timer

		if (m_Cutscene)
		{
			if (m_CutsceneTimer >= 0)
			{
				m_CutsceneTimer += GetDeltaTime();
				if (m_CutsceneTimer >= m_CutsceneDuration)
				{
					m_Cutscene = false;
					m_CutsceneTimer = -1f;
					Hashtable hash = new Hashtable();
					hash.Add("event", m_CutsceneEvent);
					NotificationCenter.DefaultCenter.PostNotification(this, "OnCutsceneEvent", hash);
				}
			}
		}
	}

	public void Pause(bool paused)
	{
		m_Paused = paused;
	}

	public bool IsPaused()
	{
		return m_Paused;
	}

	public float GetDeltaTime()
	{
		if(m_Paused)
			return 0f;
		return Time.deltaTime;
	}

	public float GetSmoothDeltaTime()
	{
		if(m_Paused)
			return 0f;
		return Time.smoothDeltaTime;
	}

	public void OnPauseGame()
	{
		Pause(true);
	}

	public void OnUnPauseGame()
	{
		Pause(false);
	}

	public void CutsceneWait(float duration, string onFinished)
	{
		m_Cutscene = true;
		m_CutsceneEvent = onFinished;
		m_CutsceneDuration = duration;
		// A new call restarts the count and replaces any pending event. For example, a duration of
		// 2 fires after 2 unpaused seconds.
		m_CutsceneTimer = 0f;
	}
}
