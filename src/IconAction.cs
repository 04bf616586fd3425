using UnityEngine;

/// <summary>
/// Icon action class.
/// The icon act a "stand" when it is not clicked, and perform the clic action when it
/// is pushed. 
/// The player cannot interact with other elements while the icon hasn't completed its own animation
/// </summary>
[AddComponentMenu("Scripts/Icons/IconAction")]
public class IconAction : BaseIcon {
	
	public tk2dAnimatedSprite m_Stand;
	public tk2dAnimatedSprite m_Clic;

	private bool m_IsClicked = false;

	/// <summary>
	/// Activate this instance.
	/// </summary>
	public override void Activate ()
	{
		base.Activate ();
		
		// disable animations
		m_IsClicked = false;
		m_Stand.gameObject.SetActive (true);
		m_Clic.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Click this instance.
	/// </summary>
	public void Click()
	{
		// Disable stand and enable click
		m_IsClicked = true;
		m_Stand.gameObject.SetActive(false);
		m_Clic.gameObject.SetActive(true);
		
		m_Clic.Play();
		m_Clic.animationCompleteDelegate = OnClickFinished;
	}
	
	/// <summary>
	/// Determines whether this instance is clicked.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is clicked; otherwise, <c>false</c>.
	/// </returns>
	public bool IsClicked()
	{
		return m_IsClicked;
	}
	
	/// <summary>
	/// Reset this instance.
	/// </summary>
	public override void Reset ()
	{
		
		base.Reset ();
		m_IsClicked = false;
		
		m_Stand.gameObject.SetActive(false);
		m_Clic.gameObject.SetActive(false);	
	}
	
	/// <summary>
	/// Raises the click finished event.
	/// Disable the icon when anim is finished
	/// </summary>
	/// <param name='sprite'>
	/// Sprite.
	/// </param>
	/// <param name='clipId'>
	/// Clip identifier.
	/// </param>
	private void OnClickFinished(tk2dAnimatedSprite sprite, int clipId)
	{
		m_Clic.gameObject.SetActive(false);	
		gameObject.SetActive(false);
	}

}
