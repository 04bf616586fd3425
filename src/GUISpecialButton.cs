/*
 * A button that shows its states by toggling its Bt_On and Bt_Off children instead of playing
 * animation frames, and that can be switched off entirely. While deactivated, Update and every
 * input handler return at once and the sprite and texts are hidden. Activate shows them again and
 * resets the state to neutral.
 */
using UnityEngine;

public class GUISpecialButton : GUIButton
{

	private bool m_IsActivated ;
	private GameObject m_ButtonOn ;
	private GameObject m_ButtonOff ;
	private GameObject m_Sprite ;
	private tk2dTextMesh[] m_TextMeshes ;

	public override void Awake()
	{
		// Children named "Bt_On", "Bt_Off" and "Sprite" must exist, or reading .gameObject from
		// the null lookup throws.
		m_ButtonOn = transform.FindChild ("Bt_On").gameObject;
		m_ButtonOff = transform.FindChild ("Bt_Off").gameObject;
		m_Sprite = transform.FindChild ("Sprite").gameObject;
		m_TextMeshes = GetComponentsInChildren<tk2dTextMesh> ();
		m_IsActivated = true;

	}
	
	public override void Update()
	{
		if(!m_IsActivated)
		{
			return;
		}

		// The roll-out is detected as in the base class, but the Off child is shown instead of
		// rewinding an animation.
		if(!m_IsRollOver && m_State == ButtonState.BUTTON_ROLL_OVER)
		{
			m_State = ButtonState.BUTTON_ROLL_OUT;
			m_ButtonOn.SetActive(false);
			m_ButtonOff.SetActive(true);
		}
		
		m_IsRollOver = false;
	}

	public void Activate()
	{
		m_ButtonOn.SetActive (true);
		m_ButtonOff.SetActive (false);
		m_Sprite.SetActive (true);

		for (int i = 0; i < m_TextMeshes.Length; i++)
		{
			m_TextMeshes[i].gameObject.SetActive(true);
		}

		m_State = ButtonState.BUTTON_NEUTRAL;
		m_IsRollOver = false;

		m_IsActivated = true;
	}

	/// <summary>
	/// m_State is left as it was; only Activate resets it to NEUTRAL.
	/// </summary>
	public void DeActivate()
	{
		m_ButtonOn.SetActive (true);
		m_ButtonOff.SetActive (false);
		m_Sprite.SetActive (false);

		for (int i = 0; i < m_TextMeshes.Length; i++)
		{
			m_TextMeshes[i].gameObject.SetActive(false);
		}
	
		m_IsActivated = false;
	}

	public override void OnClicDown()
	{
		if(!m_IsActivated)
		{
			return;
		}

		if(m_State == ButtonState.BUTTON_NEUTRAL || m_State == ButtonState.BUTTON_ROLL_OVER)
		{
			m_State = ButtonState.BUTTON_CLIC_DOWN;
			m_ButtonOn.SetActive(false);
			m_ButtonOff.SetActive(true);
		}
	}
	
	public override void OnClicUp()
	{
		if(!m_IsActivated)
		{
			return;
		}

		if(m_State == ButtonState.BUTTON_CLIC_DOWN)
		{
			m_State = ButtonState.BUTTON_NEUTRAL;
			m_ButtonOn.SetActive(true);
			m_ButtonOff.SetActive(false);
        }
	}
	
	public override void OnRollOver()
	{
		if(!m_IsActivated)
		{
			return;
		}

		if(m_State == ButtonState.BUTTON_NEUTRAL)
		{
			m_State = ButtonState.BUTTON_ROLL_OVER;
			m_ButtonOn.SetActive(true);
			m_ButtonOff.SetActive(false);
			// Unlike the base class, the hover sound is not muted after a release; it plays on
			// every roll-over from NEUTRAL.
			SoundHelper.PlayFXSound (this, SoundType.FXSoundType.FX_GUI_CHOICE);
		}
		else if(m_State == ButtonState.BUTTON_ROLL_OUT)
		{
			m_State = ButtonState.BUTTON_ROLL_OVER;
			m_ButtonOn.SetActive(true);
			m_ButtonOff.SetActive(false);
			SoundHelper.PlayFXSound (this, SoundType.FXSoundType.FX_GUI_CHOICE);
        }
		
		if(m_State == ButtonState.BUTTON_ROLL_OVER)
		{
			m_IsRollOver = true;
		}
	}
}
