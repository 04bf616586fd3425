/*
 * Tracks which projectile targets exist and, once activated, decides whether a shot is possible
 * and fires it. Activate(true) calls Initialize the first time, which caches the player, its grid
 * and the transforms of every VisionCone and ConveyorBeltSwitchInteraction in the scene.
 * GetProjectileIcon and Fire both read that cached state, so Initialize must run before either of
 * them. Both filter targets the same way in the z-flattened plane. Fire then picks the nearest
 * visible target, turns the player toward it and hits it.
 */
using UnityEngine;
using System.Collections;

/*
 * Helper class that launches projectile interactions
 */
public class ProjectileLauncher
{
    // Activation state
    private bool        m_IsActivated;
    // Initialization state
    private bool        m_Initialized;
    // Player reference
    private Transform   m_Player;
    // Container of compatible objects
    private Transform[] m_Objects;
    // Grid reference
    private Grid        m_Grid;

    public bool IsActivated()
    {
        return m_IsActivated;
    }

    public void Activate(bool activation)
    {
        // Initialization happens only once, on the first activation; later deactivation does not
        // clear the cached targets, so objects spawned afterwards are never added.
        if (activation && !m_Initialized)
            Initialize();
        m_IsActivated = activation;
    }

    /*
     * Finds the projectile compatible GameObjects at startup
     */
    public void Initialize()
    {
        m_Initialized = true;
        // Requires a scene object named "Perso" carrying a MovingObject component, whose grid is
        // reused for occlusion tests.
        m_Player = GameObject.Find("Perso").transform;
        m_Grid = m_Player.GetComponent<MovingObject>().m_Grid;

        // For now, only SecurityAgent and installations are compatible
        VisionCone[] agents = (VisionCone[]) Object.FindObjectsOfType(typeof(VisionCone));
        ConveyorBeltSwitchInteraction[] installations =
            (ConveyorBeltSwitchInteraction[]) Object.FindObjectsOfType(typeof(ConveyorBeltSwitchInteraction));
        // The array is sized for both lists and filled agents first, then installations, through
        // the shared count index; an object holding both components appears twice.
        m_Objects = new Transform[agents.Length + installations.Length];
        int count = 0;
        foreach (VisionCone vc in agents)
            m_Objects[count++] = vc.transform;
        foreach (ConveyorBeltSwitchInteraction ci in installations)
            m_Objects[count++] = ci.transform;
    }

    /*
     * Returns the icon to show in the inventory
     * @param maxDistance: when to start considering a target
     */
    public string GetProjectileIcon(float maxDistance)
    {
        Vector3 playerShootPosition = m_Player.position;
        // Zeroing z makes both distance and occlusion tests purely two-dimensional.
        playerShootPosition.z = 0f;
        Vector3 objectShootPosition;
        // The skip rules (seated, killed, dizzy, eating a donut) match those in Fire and must stay
        // in sync, or the icon would promise a shot Fire cannot take.
        foreach (Transform objTransform in m_Objects)
        {
            MovingObject objMO = objTransform.GetComponent<MovingObject>();
            if (objMO != null && objMO.IsSeated())
                continue;
            CyborgScientist cyborgCS = objTransform.GetComponent<CyborgScientist>();
            if (cyborgCS != null && cyborgCS.IsKilled())
                continue;
            SecurityAgent agentCS = objTransform.GetComponent<SecurityAgent>();
            if (agentCS != null && (agentCS.IsDizzy() || agentCS.IsEatingDonut()))
                continue;
            objectShootPosition = objTransform.position;
            objectShootPosition.z = 0f;
            // Squared lengths avoid a square root: with maxDistance 3 the limit is 9, so a target
            // offset by (2,2) with sqrMagnitude 8 is still considered.
            if ((objectShootPosition - playerShootPosition).sqrMagnitude > maxDistance*maxDistance)
                continue;
            // A false occlusion result means a clear line of sight, and the first such target in
            // range is enough to switch the icon on.
            if (!m_Grid.CheckOcclusion(playerShootPosition, objectShootPosition))
                return "Inv_Projectile_On";
        }
        return "Inv_Projectile_Off";
    }

    /*
     * Preforms the projectile action. Targets:
     * - SecurityAgents
     * - ConveyorBeltSwitchInteractions
     * This function is made of 4 parts:
     * - select the shootable object nearest to the player that is on sight
     * - make the player shoot
     * - hit the object: stop it and play associated event
     * - play associated animations
     */
    public void Fire()
    {
        Vector3 playerShootPosition = m_Player.position;
        playerShootPosition.z = 0f;
        Vector3 objectShootPosition;
        GameObject selectedObject = null;
        // Acts as the initial best distance, so targets 1000 units or more away (squared 1000000)
        // are never chosen; there is no maxDistance limit here.
        float selectedSqrMagnitude = 1000000f;
        foreach (Transform objTransform in m_Objects)
        {
            MovingObject objMO = objTransform.GetComponent<MovingObject>();
            if (objMO != null && objMO.IsSeated())
                continue;
            CyborgScientist cyborgCS = objTransform.GetComponent<CyborgScientist>();
            if (cyborgCS != null && cyborgCS.IsKilled())
                continue;
            SecurityAgent agentCS = objTransform.GetComponent<SecurityAgent>();
            if (agentCS != null && (agentCS.IsDizzy() || agentCS.IsEatingDonut()))
                continue;
            objectShootPosition = objTransform.position;
            objectShootPosition.z = 0f;
            float sqrDistance = (objectShootPosition - playerShootPosition).sqrMagnitude;
            // The distance is checked before occlusion so that CheckOcclusion only runs for
            // candidates closer than the current best.
            if (sqrDistance >= selectedSqrMagnitude)
                continue;
            if (!m_Grid.CheckOcclusion(playerShootPosition, objectShootPosition))
            {
                selectedSqrMagnitude = sqrDistance;
                selectedObject = objTransform.gameObject;
            }
        }

        if (selectedObject != null)
        {
            Vector3 shootingVector = selectedObject.transform.position - playerShootPosition;
            // The angle is measured from straight down and Vector2.Angle only returns 0 to 180, so
            // targets on the right are mirrored into 180 to 360; a target directly right gives 90,
            // which becomes 270, and a target directly left stays 90.
            float angle = Vector2.Angle(-Vector2.up, shootingVector.normalized);
            if (shootingVector.x > 0)
                angle = 360 - angle;
            m_Player.GetComponent<MovingObject>().PlayShootAnimation(angle, null);

            MovingObject objMO = selectedObject.GetComponent<MovingObject>();
            if (objMO != null)
            {
                // The hit direction is the shot angle turned half a turn and wrapped into 0 to
                // 360: 270 gives 90, and 90 gives -90, which becomes 270.
                float rotation = angle - 180f;
                if (rotation < 0)
                    rotation = 360 + rotation;
                objMO.HitByProjectile(rotation);
            }

            else
            {
                // A selected object without a MovingObject is handled as a conveyor switch and
                // turned on.
                ConveyorBeltSwitchInteraction conveyor = selectedObject.GetComponent<ConveyorBeltSwitchInteraction>();
                conveyor.Activate(true);
            }

            // Playing the associated event to the hit
            Hashtable ht = new Hashtable();
            // The hit event carries the hit object's transform as "parent" and the kind of hit as
            // "hitType", and the player is the sender.
            ht.Add("parent", selectedObject.transform);
            ht.Add("hitType", "hitProjectile");
            NotificationCenter.DefaultCenter.PostNotification(m_Player, "OnAddHit", ht);

            // Sound played at object location
            SoundHelper.PlayFXSound(selectedObject.transform, SoundType.FXSoundType.FX_IG_PROJECTILE);
        }
    }
}
