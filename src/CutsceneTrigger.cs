/*
 * Starts a uSequencer sequence from its beginning the first time the player enters, posting
 * OnStartCutscene just before play. The launched flag is set even without a sequence. A state
 * reset clears it only when m_ActiveAfterReset is set.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Trigger/CutsceneTrigger")]
public class CutsceneTrigger : TriggerBase {

	public USSequencer m_Sequence;
	public bool m_ActiveAfterReset = false;

	private bool m_CutSceneLaunched = false;


	// Use this for initialization
	public override void Start () {
		base.Start();
	}

	public override void Activate()
	{
		if (m_CutSceneLaunched)
			return;

		m_CutSceneLaunched = true;

		if (m_Sequence == null)
		{
			Debug.LogWarning("No sequence bound to this CutsceneTrigger");
			return;
		}

		NotificationCenter.DefaultCenter.PostNotification(this, "OnStartCutscene");

		m_Sequence.SetPlaybackTime(0f);
		m_Sequence.Play();
	}

	protected override void Reset()
	{
		if (m_ActiveAfterReset)
			m_CutSceneLaunched = false;
	}
}
