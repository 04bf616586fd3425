using UnityEngine;

/*
 * Helper class that uses the laser blade of the inventory ("Inv_Blade"): it activates the
 * nearest photocopier in reach and in sight, as a blade activation
 */
public class BladeLauncher
{
    // Activation state
    private bool            m_IsActivated;
    // Initialization state
    private bool            m_Initialized;
    // Player reference
    private MovingObject    m_Player;
    // The interactions the blade works on
    private PhotocopierPNJInteraction[] m_Interactions;
    // Farthest interactive point the blade reaches
    private float           m_Reach = 64.0f;

    public bool IsActivated()
    {
        return m_IsActivated;
    }

    public void Activate(bool activation)
    {
        if (activation && !m_Initialized)
            Initialize();
        m_IsActivated = activation;
    }

    /*
     * Nothing disables the blade
     */
    public bool IsEnable()
    {
        return true;
    }

    /*
     * Finds the player and the compatible interactions at startup
     */
    private void Initialize()
    {
        m_Initialized = true;
        m_Player = GameObject.Find("Perso").GetComponent<MovingObject>();
        m_Interactions = (PhotocopierPNJInteraction[]) Object.FindObjectsOfType(typeof(PhotocopierPNJInteraction));
    }

    /*
     * Returns the icon to show in the inventory
     */
    public string GetBladeIcon()
    {
        return GetTarget() != null ? "Inv_Blade_On" : "Inv_Blade_Off";
    }

    /*
     * The player strikes toward the target, which is activated as by the player with the blade
     */
    public void Fire()
    {
        InteractionBase target = GetTarget();
        if (target == null)
            return;

        Vector2 strikeVector = target.GetActualInteractivePoint() - (Vector2)m_Player.transform.position;
        float angle = Vector2.Angle(-Vector2.up, strikeVector.normalized);
        if (strikeVector.x > 0)
            angle = 360 - angle;
        m_Player.PlayShootAnimation(angle, null);
        target.Activate(true, true);

        SoundHelper.PlayFXSound(target, SoundType.FXSoundType.FX_IG_LASER_BLADE);
    }

    /*
     * The interaction on the player's floor whose interactive point is the nearest in reach and
     * in sight; null if none
     */
    private InteractionBase GetTarget()
    {
        InteractionBase selected = null;
        float selectedSqrMagnitude = m_Reach * m_Reach;
        foreach (InteractionBase interaction in m_Interactions)
        {
            InteractiveObject obj = interaction.GetComponent<InteractiveObject>();
            if (obj.m_Floor != m_Player.m_CurrentFloor || !interaction.IsActivable())
                continue;
            Vector2 point = interaction.GetActualInteractivePoint();
            float sqrDistance = (point - (Vector2)m_Player.transform.position).sqrMagnitude;
            if (sqrDistance > selectedSqrMagnitude)
                continue;
            if (!m_Player.GetGrid().CheckOcclusion(m_Player.transform.position, point))
            {
                selectedSqrMagnitude = sqrDistance;
                selected = interaction;
            }
        }
        return selected;
    }
}
