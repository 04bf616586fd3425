/*
 * Scans every moving object that enters its trigger, players and non-players alike. Entry plays
 * the screen animation; if the object carries a Lure, the alarm light and alarm sound start and
 * OnConveyorBeltAlarm is posted with the linked belt's ID. OnDeleteLure for that ID or -1 turns
 * the alarm off, OnPlayAlarm turns it back on, and OnGameOver stops the sound. m_IsActive allows
 * only one scan per entry until an exit clears it.
 */
using UnityEngine;
using System.Collections;

/*
 * Interaction for the security scanner
 */
[AddComponentMenu("Scripts/Interaction/SecurityScannerInteraction")]
public class SecurityScannerInteraction : InteractionBase, IStateObject
{
    public tk2dAnimatedSprite m_AlarmLight;
    public tk2dAnimatedSprite m_ScannerScreen;
    public ConveyorBelt m_ConveyorBelt;
    public DynamicSave m_DynamicSave;
    private GameObject m_Object;

    public override void Start()
    {
        // Both sprites stay hidden until a scan.
        m_AlarmLight.gameObject.SetActive(false);
        m_ScannerScreen.gameObject.SetActive(false);
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDeleteLure");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayAlarm");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnGameOver");
        if (m_DynamicSave == null)
            m_DynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
        SaveInitialState();
        base.Start();
        enabled = false;
    }

    public override void Update()
    {
    }

    public override void Activate(bool playerActivation, bool bladeActivation = false)
    {
        m_ScannerScreen.gameObject.SetActive(true);
        m_ScannerScreen.Play();
        // The completion callback hides the screen again after each scan.
        m_ScannerScreen.animationCompleteDelegate = OnScannerScreenDone;

        // If the object is a lure, we activate the error light
        if (m_Object.GetComponent<Lure>() != null)
        {
            m_AlarmLight.gameObject.SetActive(true);
            m_AlarmLight.Play();

            // Then we notify next conveyor to slow down
            Hashtable ht = new Hashtable();
            ht.Add("id", m_ConveyorBelt.m_ID);
            NotificationCenter.DefaultCenter.PostNotification(this, "OnConveyorBeltAlarm", ht);
            // Sound played at object location
            SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_BOSS1_ALARM, true);
        }

        // Sound at object location
        SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_CONVEYORBELT_SCANNER);
    }

    public override void DeActivate(bool playerActivation) {}

    public override Vector2 GetActualInteractivePoint()
    {
        return transform.position;
    }

    public override void OnEnter(MovingObject obj)
    {
        if (!m_IsEnabled || m_IsActive)
            return;
        m_Object = obj.gameObject;

        Activate(true);
        // Set after the scan; while true, further entries are ignored until some object's OnExit
        // clears it.
        m_IsActive = true;
    }

    public override void OnExit(MovingObject obj)
    {
        // Any exiting object clears the flag, whichever object caused the scan.
        if (!m_IsEnabled || !m_IsActive)
            return;
        m_IsActive = false;
    }

    public override void OnStay(MovingObject obj)
    {
    }

    // This interaction also reacts to non-player objects
    public override bool IsInteractiveWithPNJ()
    {
        return true;
    }

    /*
	 * Hides the screen when animation is done
     */
    private void OnScannerScreenDone(tk2dAnimatedSprite sprite, int clipId)
    {
        m_ScannerScreen.gameObject.SetActive(false);
    }

    /*
     * Called when a lure is deleted or is grabbed
     * Stops the alarm
     */
    private void OnDeleteLure(NotificationCenter.Notification notif)
    {
        int id = (int)notif.data["id"];
        // -1 stops the alarm on every scanner; any other value only stops the one watching that
        // belt.
        if (id == m_ConveyorBelt.m_ID || id == -1)
        {
            m_AlarmLight.gameObject.SetActive(false);
            SoundHelper.StopFXSound(this);
        }
    }

    /*
     * Triggered when an accident occurs in a slowed down conveyor belt
     */
    private void OnPlayAlarm(NotificationCenter.Notification notif)
    {
        m_AlarmLight.gameObject.SetActive(true);
        m_AlarmLight.Play();

        // Sound played at object location
        SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_BOSS1_ALARM, true);
    }

    private void OnGameOver()
    {
        SoundHelper.StopFXSound(this);
    }

    public void SaveInitialState()
    {
        m_DynamicSave.AddStateObject(this);
    }

    public void SaveState(Vector3 playerPos, Vector3 cameraPos)
    {
    }

    public void ResetToInitialState()
    {
        // Both resets hide the light and screen and reopen the trigger for the next object.
        m_AlarmLight.gameObject.SetActive(false);
        m_ScannerScreen.gameObject.SetActive(false);
        m_IsActive = false;
        OnEnableInteractions();
    }

    public void ResetToPreviousState()
    {
        m_AlarmLight.gameObject.SetActive(false);
        m_ScannerScreen.gameObject.SetActive(false);
        m_IsActive = false;
        OnEnableInteractions();
    }
}
