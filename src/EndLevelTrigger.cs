/*
 * The level's exit: the first time the player enters, plays the exit door's sound and posts
 * OnLevelFinished. The fired flag goes through DynamicSave with the other triggers.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Trigger/EndLevelTrigger")]
public class EndLevelTrigger : TriggerBase {

	public override void Activate()
	{
		if (m_IsActivated)
			return;

		m_IsActivated = true;
		SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_ENDLEVELDOOR_OPEN);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnLevelFinished");
	}
}
