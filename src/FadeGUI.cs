///-----------------------------------------------------------------------------
// Class:	FadeGUI
// Description:	Fades the screen out, posts "OnFadeOutStart" (the screen that asked
//				for the fade acts then), fades back in and hides itself
///-----------------------------------------------------------------------------

using UnityEngine;

[AddComponentMenu("Scripts/GUI/FadeGUI")]
public class FadeGUI : GUIScreen
{
	public float m_FadeTime = 0.3f;

	private float m_Timer;

	public override void Show()
	{
		base.Show();

		m_Timer = 0.0f;
	}

	public override void Update()
	{
		bool fadedOut = m_Timer >= m_FadeTime;
		m_Timer += Time.deltaTime;

		if(!fadedOut && m_Timer >= m_FadeTime)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnFadeOutStart");
		}

		// faded back in (a screen may have asked for a new fade meanwhile)
		if(m_Timer >= 2.0f * m_FadeTime)
		{
			Hide();
		}
	}
}
