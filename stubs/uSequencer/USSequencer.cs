// Stand-in for the uSequencer plug-in: a sequence that plays for Duration seconds, then calls OnFinished (its authored end, set by the host).
using UnityEngine;

public class USSequencer : MonoBehaviour
{
	public float Duration;
	public System.Action OnFinished;

	private float m_Time;
	private bool m_Playing;

	public void SetPlaybackTime(float time)
	{
		m_Time = time;
	}

	public void Play()
	{
		m_Playing = true;
	}

	private void Update()
	{
		if (!m_Playing)
			return;
		m_Time += Time.deltaTime;
		if (m_Time < Duration)
			return;
		m_Playing = false;
		if (OnFinished != null)
			OnFinished();
	}
}
