///-----------------------------------------------------------------------------
// Class:   GUIUnlockButton
// Description: Handles buttons behaviour
///-----------------------------------------------------------------------------

using UnityEngine;

public class GUIUnlockButton : GUIButton
{
    /// <summary>
    /// The On object is shown while hovered and the Off object after the pointer leaves; both are
    /// assigned in the inspector.
    /// </summary>
    public GameObject m_On;
    public GameObject m_Off;

    /// <summary>
    /// Roll-out detection matches GUIButton.Update, but it swaps these objects instead of rewinding
    /// the hover clip, and the roll-over sound flag is not reset.
    /// </summary>
    public override void Update()
    {

        if (!m_IsRollOver && m_State == ButtonState.BUTTON_ROLL_OVER)
        {
            m_State = ButtonState.BUTTON_ROLL_OUT;
            m_On.SetActive(false);
            m_Off.SetActive(true);
        }

        m_IsRollOver = false;
    }

    /// <summary>
    /// Only hover is overridden. Presses and releases still use the base class, which sets frames
    /// on this object's Animation.
    /// </summary>
    public override void OnRollOver()
    {
        if (m_State == ButtonState.BUTTON_NEUTRAL)
        {
            m_State = ButtonState.BUTTON_ROLL_OVER;
            m_On.SetActive(true);
            m_Off.SetActive(false);
            SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CHOICE);
        }
        else if (m_State == ButtonState.BUTTON_ROLL_OUT)
        {
            m_State = ButtonState.BUTTON_ROLL_OVER;
            m_On.SetActive(true);
            m_Off.SetActive(false);
            SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CHOICE);
        }

        if (m_State == ButtonState.BUTTON_ROLL_OVER)
        {
            m_IsRollOver = true;
        }
    }
}
