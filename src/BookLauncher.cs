using UnityEngine;

/*
 * Helper class that uses the book of the inventory ("Inv_Book"): it knocks the nearest guard
 * in reach and in sight, as a projectile does
 */
public class BookLauncher
{
    // Activation state
    private bool            m_IsActivated;
    // Usable state ("OnEnableBookLauncher" / "OnDisableBookLauncher")
    private bool            m_IsEnabled = true;
    // Initialization state
    private bool            m_Initialized;
    // Player reference
    private MovingObject    m_Player;
    // The guards
    private VisionCone[]    m_Agents;
    // Farthest guard the book reaches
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

    public void Enable(bool enable)
    {
        m_IsEnabled = enable;
    }

    public bool IsEnable()
    {
        return m_IsEnabled;
    }

    /*
     * Finds the player and the guards at startup
     */
    private void Initialize()
    {
        m_Initialized = true;
        m_Player = GameObject.Find("Perso").GetComponent<MovingObject>();
        m_Agents = (VisionCone[]) Object.FindObjectsOfType(typeof(VisionCone));
    }

    /*
     * Returns the icon to show in the inventory
     */
    public string GetBookIcon()
    {
        return GetTarget() != null ? "Inv_Book_On" : "Inv_Book_Off";
    }

    /*
     * The player hits the target: it faces the player, stunned, and the camera shakes
     */
    public void Fire()
    {
        MovingObject target = GetTarget();
        if (target == null)
            return;

        Vector2 hitVector = target.transform.position - m_Player.transform.position;
        float angle = Vector2.Angle(-Vector2.up, hitVector.normalized);
        if (hitVector.x > 0)
            angle = 360 - angle;
        m_Player.PlayShootAnimation(angle, null);
        target.HitByProjectile((angle + 180f) % 360f);

        NotificationCenter.DefaultCenter.PostNotification(m_Player, "OnBookHit");
        SoundHelper.PlayFXSound(target, SoundType.FXSoundType.FX_IG_HIT_WITH_BOOK);
    }

    /*
     * The nearest guard on the player's floor, in reach and in sight, that can be hit; null if none
     */
    private MovingObject GetTarget()
    {
        MovingObject selected = null;
        float selectedSqrMagnitude = m_Reach * m_Reach;
        foreach (VisionCone vc in m_Agents)
        {
            MovingObject objMO = vc.GetComponent<MovingObject>();
            if (objMO.IsSeated() || objMO.m_CurrentFloor != m_Player.m_CurrentFloor)
                continue;
            CyborgScientist cyborgCS = vc.GetComponent<CyborgScientist>();
            if (cyborgCS != null && cyborgCS.IsKilled())
                continue;
            SecurityAgent agentCS = vc.GetComponent<SecurityAgent>();
            if (agentCS != null && (agentCS.IsDizzy() || agentCS.IsEatingDonut()))
                continue;
            float sqrDistance = ((Vector2)(vc.transform.position - m_Player.transform.position)).sqrMagnitude;
            if (sqrDistance > selectedSqrMagnitude)
                continue;
            if (!m_Player.GetGrid().CheckOcclusion(m_Player.transform.position, vc.transform.position))
            {
                selectedSqrMagnitude = sqrDistance;
                selected = objMO;
            }
        }
        return selected;
    }
}
