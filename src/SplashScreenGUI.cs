/*
 * Splash screen that is placed in the GUI manager's middle-center area, shown by activating its
 * object, and reported as detachable.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/SplashScreenGUI")]
public class SplashScreenGUI : GUIScreen
{
	public override void Awake()
	{
		base.Awake();
		GUIScreen.m_GuiManager.AddToMiddleCenter(base.transform);
	}
	
	public override void Show()
	{
		base.gameObject.SetActive(true);
	}
	
	public override bool IsDetachable()
	{
		return true;
	}
}
