/*
 * The duct's entry, in the room: at its opening an action icon; a click climbs the player into
 * the duct floor (m_FloorToGo), where it crawls. GoDownInteraction and FallInteraction lead out.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Interaction/GoUpInteraction")]
public class GoUpInteraction : InteractionBase , IStateObject
{

    /// <summary>
    /// Hidden at Start and shown only while the climb plays; its completion callback,
    /// OnGoUpFinished, moves the player into the duct.
    /// </summary>
    public tk2dAnimatedSprite m_GoUpAnimation;

    /// <summary>
    /// The duct floor, activated when the climb ends; it needs a "PlayerLayer" child, which becomes
    /// the player's parent.
    /// </summary>
    public Floor m_FloorToGo;

    public GameObject m_RenderDataToShow;

    public IconLoader m_IconLoader;

    // Where the player comes out in the duct, from this opening
    public Vector3 m_Offset = new Vector3(32.0f, 19.0f, 0.0f);

    /// <summary>
    /// Made from the "Pop_Action" icon at Start. It is shown while the player is in range and
    /// clicked on activation.
    /// </summary>
    private IconAction m_ActivateInteractionIcon = null;

    private MovingObject m_Player;

    /// <summary>
    /// True from Activate until the climb animation completes. It keeps OnEnter from reacting
    /// meanwhile, and it tells ResetToInitialState that the player was hidden mid-climb.
    /// </summary>
    private bool m_GoUp = false;

    public override void Start()
    {
        base.Start();

        if (m_IconLoader == null) {
            // Falls back to the scene's IconLoader when none is assigned.
            m_IconLoader = (IconLoader) FindObjectOfType(typeof(IconLoader));
        }

        m_ActivateInteractionIcon = m_IconLoader.InstantiateIcon("Pop_Action").GetComponent<IconAction>();
        m_ActivateInteractionIcon.Initialize(gameObject, m_IconPosition);
        m_GoUpAnimation.gameObject.SetActive(false);

        SaveInitialState();

        enabled = false;
    }

    public override void Update()
    {

    }

    /// <summary>
    /// Relies on OnEnter having set m_Player. Hides this opening and the player, and freezes
    /// movement and the inventory until the climb animation ends.
    /// </summary>
    public override void Activate(bool playerActivation, bool bladeActivation = false) {
        m_ActivateInteractionIcon.Click();
        renderer.enabled = false;

        m_Player.DisableMovingAbility();
        m_Player.renderer.enabled = false;

        m_GoUp = true;

        m_GoUpAnimation.gameObject.SetActive(true);
        m_GoUpAnimation.Play();
        m_GoUpAnimation.animationCompleteDelegate = OnGoUpFinished;

        SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_PIPE_IN, false);
        NotificationCenter.DefaultCenter.PostNotification(this, "OnDisableInventory");
    }

    public override void DeActivate(bool playerActivation) {}

    public override Vector2 GetActualInteractivePoint()
    {
        return transform.position;
    }

    /// <summary>
    /// OnStay repeats this, so the icon comes back once m_GoUp or m_IsActive clears while the
    /// player stays in range. Only the object named "Perso" counts.
    /// </summary>
    public override void OnEnter(MovingObject obj){
        if( !m_IsEnabled || obj.name != "Perso" || m_IsActive || m_GoUp )
            return;

        m_Player = obj;
        m_IsActive = true;
        m_ActivateInteractionIcon.Activate();
    }

    public override void OnExit(MovingObject obj){
        if( !m_IsEnabled || obj.name != "Perso" || !m_IsActive)
            return;

        m_IsActive = false;
        m_ActivateInteractionIcon.DeActivate();
    }

    public override void OnStay(MovingObject obj){
        OnEnter(obj);
    }

    /// <summary>
    /// Places the player at this opening plus m_Offset under the duct floor's PlayerLayer: an
    /// opening at (100, 200) gives (132, 219). Then it restores movement, crawling at height 0, and
    /// posts OnPlayerInPipe with the player's transform.
    /// </summary>
    private void OnGoUpFinished(tk2dAnimatedSprite sprite,int clipId) {
        m_GoUpAnimation.gameObject.SetActive(false);
        renderer.enabled = true;
        m_FloorToGo.gameObject.SetActive(true);
        m_RenderDataToShow.SetActive(true);

        Transform parent = m_FloorToGo.transform.Find("PlayerLayer");
        m_Player.transform.position = transform.position + m_Offset;
        m_Player.transform.parent = parent;

        m_Player.ChangeFloor(m_FloorToGo);
        m_Player.renderer.enabled = true;
        m_Player.EnableMovingAbility();
        m_Player.StartCrawl();

        Item item = m_Player.GetComponent<Item>();
        item.ChangeHeight(0.0f);

        m_GoUp = false;
        m_IsActive = false;

        Hashtable h = new Hashtable();
        h.Add("playerTransform", m_Player.transform);
        NotificationCenter.DefaultCenter.PostNotification(this, "OnPlayerInPipe", h);
    }

    #region  IStateObject
    
    public void SaveInitialState(){
        DynamicSave s = (DynamicSave) FindObjectOfType(typeof(DynamicSave));
        s.AddStateObject(this);
    }
    
    /// <summary>
    /// Nothing is kept at a checkpoint, so both resets go back to the initial state.
    /// </summary>
    public void SaveState(Vector3 playerPos, Vector3 cameraPos)
    {

    }
    
    public void ResetToInitialState()
    {
        // A reset during the climb must show the player that Activate hid.
        if (m_GoUp) {
            m_Player.renderer.enabled = true;
        }
        renderer.enabled = true;
        m_GoUpAnimation.gameObject.SetActive(false);
        m_ActivateInteractionIcon.DeActivate();
        m_GoUp = false;
        m_IsActive = false;
        OnEnableInteractions();
    }
    
    public void ResetToPreviousState()
    {
        ResetToInitialState();
    }

    #endregion

}
