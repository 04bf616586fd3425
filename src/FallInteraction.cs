/*
 * Makes the player fall through to another floor when the character named "Perso" walks into it.
 * Entering starts a one-second pause, during which a question icon shows and the player is frozen.
 * Update then runs Fall, which swaps in the broken sprite, hides the current floor and plays the
 * fall animation. The animation's completion callback moves the player onto m_FloorToGo and gives
 * back control. Start registers this with DynamicSave, and m_Broken is the only value snapshotted
 * for rewinds.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Interaction/FallInteraction")]
public class FallInteraction : InteractionBase , IStateObject
{

    public tk2dAnimatedSprite m_FallAnimation;

    public GameObject m_BrokenVersion;

    public Floor m_FloorToGo;

    public Floor m_FloorToHide;

    public GameObject m_RenderDataToHide;

    public DynamicSave m_DynamicSave;

    public IconLoader m_IconLoader;

    public TimeManager m_TimeManager;

    private BaseIcon m_QuestionIcon = null;

    /// <summary>
    /// Landing spot relative to this object: with this object at (100, 200, 0), the player is
    /// placed at (132, 117, 0).
    /// </summary>
    private Vector3 m_Offset = new Vector3(32.0f, -83.0f, 0.0f);

    /// <summary>
    /// Set in OnEnter; Update, Fall and OnFallFinished all use it, so they assume OnEnter ran
    /// first.
    /// </summary>
    private MovingObject m_Player;

    private bool m_Broken = false;

    private State m_PreviousState;

    /// <summary>
    /// Negative means idle; Activate sets it to 0, Update counts it up to 1 second, and it is then
    /// reset to -1.
    /// </summary>
    private float m_FallTimer = -1.0f;

    /// <summary>
    /// Snapshot written by SaveState and read back by ResetToPreviousState.
    /// </summary>
    private class State
    {
        public bool m_Broken;
    }

    public override void Start()
    {
        base.Start();

        m_FallAnimation.gameObject.SetActive(false);

        if (m_BrokenVersion != null) {
            m_BrokenVersion.renderer.enabled = false;
        } else {
            Debug.LogWarning("No Broken Version set for FallInteraction : " + name);
        }


        // Scene lookups run only for references left unset in the inspector; m_IconLoader and
        // m_DynamicSave must resolve, since they are used below without checks.
        if (m_IconLoader == null) {
            m_IconLoader = (IconLoader) FindObjectOfType(typeof(IconLoader));
        }
        if (m_DynamicSave == null) {
            m_DynamicSave = (DynamicSave) FindObjectOfType(typeof(DynamicSave));
        }
        if (m_TimeManager == null) {
            m_TimeManager = (TimeManager) FindObjectOfType(typeof(TimeManager));
        }

        m_QuestionIcon = m_IconLoader.InstantiateIcon("Pop_Question").GetComponent<BaseIcon>();
        m_QuestionIcon.Initialize(gameObject, new Vector2(32.0f, 85.0f));
        // The icon starts hidden and is shown only during the pause before the fall.
        m_QuestionIcon.gameObject.SetActive(false);

        SaveInitialState();
    }

    public override void Update()
    {
        // Runs only between Activate and the fall; the timer uses TimeManager's smoothed delta
        // rather than Time.deltaTime.
        if (m_FallTimer >= 0.0f ) {

            m_FallTimer += m_TimeManager.GetSmoothDeltaTime();
            if (m_FallTimer >= 1.0f ) {
                tk2dAnimatedSprite playerSprite = m_Player.GetComponent<tk2dAnimatedSprite>();
                // Undoes the Pause from Activate before the player is hidden and moved.
                playerSprite.Resume();
                Fall();
                m_FallTimer = -1.0f;
            }
        }
    }

    public override void Activate(bool playerActivation, bool bladeActivation = false) {
        m_FallTimer = 0.0f;
        m_QuestionIcon.gameObject.SetActive(true);
        // The player stays frozen until OnFallFinished re-enables moving, which happens only when
        // m_FloorToGo is set.
        m_Player.DisableMovingAbility();
        tk2dAnimatedSprite playerSprite = m_Player.GetComponent<tk2dAnimatedSprite>();
        playerSprite.Pause();

        SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_PIPE_FALL, false);

        NotificationCenter.DefaultCenter.PostNotification(this, "OnPlayerStopped");
    }

    public override void DeActivate(bool playerActivation) {
        
    }

    public override Vector2 GetActualInteractivePoint()
    {
        return transform.position;
    }

    public override void OnEnter(MovingObject obj){
        // Ignores anything but the object named "Perso", and ignores repeat entries during a fall;
        // m_IsActive stays set until OnFallFinished or OnExit clears it.
        if( !m_IsEnabled || obj.name != "Perso" || m_IsActive )
            return;

        m_Player = obj;
        m_IsActive = true;
        Activate(true);
    }

    public override void OnExit(MovingObject obj){
        if( !m_IsEnabled || obj.name != "Perso" || !m_IsActive)    
            return;
        m_IsActive = false;
    }

    public override void OnStay(MovingObject obj){
    }

    private void Fall() {
        m_QuestionIcon.gameObject.SetActive(false);
        renderer.enabled = false;
        if (m_BrokenVersion != null) {
            m_BrokenVersion.renderer.enabled = true;
        }
        m_Player.renderer.enabled = false;
        // m_FloorToHide and m_RenderDataToHide are used without null checks, unlike
        // m_BrokenVersion.
        m_FloorToHide.gameObject.SetActive(false);
        m_RenderDataToHide.SetActive(false);

        m_FallAnimation.gameObject.SetActive(true);
        m_FallAnimation.Play();
        // OnFallFinished completes the move once this clip ends.
        m_FallAnimation.animationCompleteDelegate = OnFallFinished;
        m_Broken = true;
    }

    private void OnFallFinished(tk2dAnimatedSprite sprite,int clipId) {
        m_FallAnimation.gameObject.SetActive(false);
        // Without a destination floor, the player stays hidden and frozen, yet the notifications
        // below are still posted.
        if( m_FloorToGo != null){
            m_Player.ChangeFloor(m_FloorToGo);
            Transform parent = m_FloorToGo.transform.Find("PlayerLayer");
            m_Player.transform.position = transform.position + m_Offset;
            // The player is positioned in world space first, then reparented under the destination
            // floor's "PlayerLayer" child.
            m_Player.transform.parent = parent;

            m_Player.renderer.enabled = true;
            m_Player.EnableMovingAbility();
            m_Player.EndCrawl();

            Item item = m_Player.GetComponent<Item>();
            item.ChangeHeight(0.0f);

            m_IsActive = false;
        }else{
            Debug.LogWarning("No Floor set in fall interaction");
        }

        NotificationCenter.DefaultCenter.PostNotification(this, "OnPlayerOutPipe");
        NotificationCenter.DefaultCenter.PostNotification(this, "OnEnableInteractions");
        NotificationCenter.DefaultCenter.PostNotification(this, "OnEnableInventory");

    }

    #region  IStateObject
    
    public void SaveInitialState(){
        m_DynamicSave.AddStateObject(this);
    }
    
    public void SaveState(Vector3 playerPos, Vector3 cameraPos)
    {
        // The snapshot object is created on the first save and reused on later ones.
        if( m_PreviousState == null )
        {
            m_PreviousState = new State();
        }
        m_PreviousState.m_Broken = m_Broken;
    }
    
    public void ResetToInitialState()
    {
        renderer.enabled = true;
        if (m_BrokenVersion != null) {
            m_BrokenVersion.renderer.enabled = false;
        }
        m_QuestionIcon.gameObject.SetActive(false);
        m_FloorToHide.gameObject.SetActive(true);

        m_Broken = false;
        m_FallTimer = -1.0f;
        m_IsActive = false;
        // Re-enables this only if there is no distributor or its push count is at least 2.
        OnEnableInteractions();
    }
    
    public void ResetToPreviousState()
    {
        // Requires SaveState to have run at least once, since m_PreviousState starts null.
        m_Broken = m_PreviousState.m_Broken;

        if (m_BrokenVersion != null && m_Broken)
        {
            renderer.enabled = false;
            m_BrokenVersion.renderer.enabled = true;
        }
        else
        {
            renderer.enabled = true;
            if (m_BrokenVersion != null)
            {
                m_BrokenVersion.renderer.enabled = false;
            }
        }
        m_FallTimer = -1.0f;

        // The final visibility of this renderer depends on m_Broken alone. With m_Broken true and
        // no broken version, the else branch above enables the renderer and this check disables it
        // again.
        if (m_Broken)
        {
            renderer.enabled = false;
        }
        else
        {
            renderer.enabled = true;
        }

        m_QuestionIcon.gameObject.SetActive(false);
        m_FloorToHide.gameObject.SetActive(true);

        m_IsActive = false;
        OnEnableInteractions();
    }
    

    #endregion

}
