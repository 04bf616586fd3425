///-----------------------------------------------------------------------------
// Class:	GUIButton
// Description:	Handles buttons behaviour
///-----------------------------------------------------------------------------

using UnityEngine;

public class GUIButton : MonoBehaviour
{
	/// <summary>
	/// The state machine accepts a press only from NEUTRAL or ROLL_OVER. A release returns it to
	/// NEUTRAL from CLIC_DOWN only. Hovering enters ROLL_OVER from NEUTRAL or ROLL_OUT.
	/// </summary>
	public enum ButtonState
	{
		BUTTON_NEUTRAL 		= 0,
		BUTTON_CLIC_DOWN 	= 1,
		BUTTON_CLIC_UP 		= 2,
		BUTTON_ROLL_OVER 	= 3,
		BUTTON_ROLL_OUT		= 4,
	}

	protected ButtonState m_State;
	protected bool m_IsRollOver;
	protected bool m_CanPlayRollOverSound = true;
	
	public virtual void Awake()
	{

	}
	
	/// <summary>
	/// OnRollOver sets m_IsRollOver every time it is called while hovered, and this method clears
	/// it. If no roll-over arrives between two Updates while in ROLL_OVER, the pointer has left, so
	/// the button drops to ROLL_OUT with the hover clip rewound to 0.
	/// </summary>
	public virtual void Update()
	{

		if(!m_IsRollOver && m_State == ButtonState.BUTTON_ROLL_OVER)
		{
			m_State = ButtonState.BUTTON_ROLL_OUT;
			SetAnimationAtTime("OnMouseOver" , 0.0f);
			// This lets the next hover play its sound again after a release had muted it.
			m_CanPlayRollOverSound = true;
		}
		
		m_IsRollOver = false;
	}

    public virtual void OnClicDown()
	{
		if(m_State == ButtonState.BUTTON_NEUTRAL || m_State == ButtonState.BUTTON_ROLL_OVER)
		{
			m_State = ButtonState.BUTTON_CLIC_DOWN;
			SetAnimationAtTime("OnMouseDown" , 0.05f);
		}
	}

	public virtual void OnClicUp()
	{
		if(m_State == ButtonState.BUTTON_CLIC_DOWN)
		{
			m_State = ButtonState.BUTTON_NEUTRAL;
			SetAnimationAtTime("OnMouseDown" , 0.0f);
			// Releasing over the button would otherwise replay the hover sound on the very next
			// roll-over from NEUTRAL.
			m_CanPlayRollOverSound = false;
		}
	}

	public virtual void OnRollOver()
	{
		if(m_State == ButtonState.BUTTON_NEUTRAL)
		{
			m_State = ButtonState.BUTTON_ROLL_OVER;
			SetAnimationAtTime("OnMouseOver" , 0.05f);			
			if(m_CanPlayRollOverSound)
				SoundHelper.PlayFXSound (this, SoundType.FXSoundType.FX_GUI_CHOICE);
		}
		else if(m_State == ButtonState.BUTTON_ROLL_OUT)
		{
			m_State = ButtonState.BUTTON_ROLL_OVER;
			SetAnimationAtTime("OnMouseOver" , 0.05f);			
			SoundHelper.PlayFXSound (this, SoundType.FXSoundType.FX_GUI_CHOICE);
		}
		
		if(m_State == ButtonState.BUTTON_ROLL_OVER)
		{
			m_IsRollOver = true;
		}
	}

    public ButtonState GetState()
	{
		return m_State;
	}
	

	private void PauseAnimation()
	{
		foreach(AnimationState state in animation){
			state.speed = 0f;
  		}
	}

	private void ResumeAnimation()
	{
		foreach(AnimationState state in animation){
			state.speed = 1f;
  		}
	}

	/// <summary>
	/// Shows one frozen frame of a clip. Play with StopAll clears other clips, then every state is
	/// pinned to the given time at speed 0. A time of 0.05 gives the pressed or hover pose, and 0.0
	/// the rest pose.
	/// </summary>
	private void SetAnimationAtTime(string anim , float time)
	{
		animation.Play(anim , PlayMode.StopAll);
		foreach(AnimationState state in animation){
			state.time = time;
			state.speed = 0f;
  		}
	}
}
