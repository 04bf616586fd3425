/*
 * Lets the character named "Perso" climb down to another floor. OnEnter and OnStay show an action
 * icon once the player stands at or above this object's height. Activate then hides this object
 * and the player and plays m_GoDownAnimation. The animation's completion callback places the
 * player on m_FloorToGo, hides the old floor and restores control. No per-save state is kept, so
 * both reset methods restore the same initial look.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Interaction/GoDownInteraction")]
public class GoDownInteraction : InteractionBase , IStateObject
{

    public tk2dAnimatedSprite m_GoDownAnimation;

    public Floor m_FloorToGo;

    public Floor m_FloorToHide;

    public GameObject m_RenderDataToHide;

    public IconLoader m_IconLoader;

    private IconAction m_ActivateInteractionIcon = null;

    /// <summary>
    /// Landing spot relative to this object: with this object at (100, 200, 0), the player lands at
    /// (132, 181, 0).
    /// </summary>
    private Vector3 m_Offset = new Vector3(32.0f, -19.0f, 0.0f);

    private MovingObject m_Player;

    /// <summary>
    /// True from Activate until OnGoDownFinished, which keeps the icon from reappearing
    /// mid-animation.
    /// </summary>
    private bool m_GoDown = false;

    public override void Start()
    {
        base.Start();

        if (m_IconLoader == null) {
            m_IconLoader = (IconLoader) FindObjectOfType(typeof(IconLoader));
        }

        m_ActivateInteractionIcon = m_IconLoader.InstantiateIcon("Pop_Action").GetComponent<IconAction>();
        m_ActivateInteractionIcon.Initialize(gameObject, m_IconPosition);
        m_GoDownAnimation.gameObject.SetActive(false);

        SaveInitialState();

        // Turning the component off stops Unity calling Update, which is empty here.
        enabled = false;
    }

    public override void Update()
    {

    }

    public override void Activate(bool playerActivation, bool bladeActivation = false) {
        // Relies on m_Player having been set by OnEnter or OnStay.
        m_ActivateInteractionIcon.Click();
        renderer.enabled = false;

        m_Player.DisableMovingAbility();
        m_Player.renderer.enabled = false;


        m_GoDown = true;
        
        m_GoDownAnimation.gameObject.SetActive(true);
        m_GoDownAnimation.Play();
        m_GoDownAnimation.animationCompleteDelegate = OnGoDownFinished;

        SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_PIPE_OUT, false);
    }

    public override void DeActivate(bool playerActivation) {}

    public override Vector2 GetActualInteractivePoint()
    {
        return transform.position;
    }

    public override void OnEnter(MovingObject obj){
        if( !m_IsEnabled || obj.name != "Perso" || m_IsActive )
            return;

        m_Player = obj;

        // Only a player at or above this object's y position gets the icon; for example, a player
        // at y 150 is ignored when this object is at y 200.
        if( m_Player.transform.position.y >= transform.position.y && !m_GoDown ){
            m_IsActive = true;
            m_ActivateInteractionIcon.Activate();
            NotificationCenter.DefaultCenter.PostNotification(this, "OnEnterBorderPipe");
        }
    }

    public override void OnExit(MovingObject obj){
        if( !m_IsEnabled || obj.name != "Perso" || !m_IsActive)    
            return;

        m_IsActive = false;
        m_ActivateInteractionIcon.DeActivate();
        NotificationCenter.DefaultCenter.PostNotification(this, "OnLeaveBorderPipe");
    }

    public override void OnStay(MovingObject obj){
        if( !m_IsEnabled || obj.name != "Perso" || m_IsActive )
            return;

        m_Player = obj;

        // Repeats the OnEnter check on every stay call, so a player who entered from below gets
        // the icon once they move up to this object's height; m_IsActive keeps the notification
        // from being posted again.
        if(  m_Player.transform.position.y >= transform.position.y  && !m_GoDown ){
            m_IsActive = true;
            m_ActivateInteractionIcon.Activate();
            NotificationCenter.DefaultCenter.PostNotification(this, "OnEnterBorderPipe");
        }
    }

    /// <summary>
    /// Ends the sequence started in Activate.
    /// </summary>
    private void OnGoDownFinished(tk2dAnimatedSprite sprite,int clipId) {
        m_GoDownAnimation.gameObject.SetActive(false);
        renderer.enabled = true;
        // Without a destination floor, the player stays hidden and frozen and m_GoDown stays true,
        // but interactions and inventory are still re-enabled.
        if( m_FloorToGo != null){
            Transform parent = m_FloorToGo.transform.Find("PlayerLayer");
            m_Player.transform.position = transform.position + m_Offset;
            m_Player.transform.parent = parent;

            m_Player.ChangeFloor(m_FloorToGo);
            m_Player.renderer.enabled = true;
            m_Player.EnableMovingAbility();
            m_Player.EndCrawl();

            Item item = m_Player.GetComponent<Item>();
            item.ChangeHeight(0.0f);

            // Unlike the fall, which hides the floor when it starts, this hides the old floor only
            // after the animation, once the player has been moved.
            m_FloorToHide.gameObject.SetActive(false);
            m_RenderDataToHide.SetActive(false);
            NotificationCenter.DefaultCenter.PostNotification(this, "OnPlayerOutPipe");
            m_GoDown = false;
            m_IsActive = false;
        }else{
            Debug.LogWarning("No Floor set in godown interaction");
        }

        NotificationCenter.DefaultCenter.PostNotification(this, "OnEnableInteractions");
        NotificationCenter.DefaultCenter.PostNotification(this, "OnEnableInventory");
    }

    #region  IStateObject
    
    public void SaveInitialState(){
        DynamicSave s = (DynamicSave) FindObjectOfType(typeof(DynamicSave));
        s.AddStateObject(this);
    }
    
    /// <summary>
    /// Nothing is snapshotted, so ResetToPreviousState does the same as ResetToInitialState.
    /// </summary>
    public void SaveState(Vector3 playerPos, Vector3 cameraPos)
    {

    }
    
    public void ResetToInitialState()
    {
        renderer.enabled = true;
        m_GoDownAnimation.gameObject.SetActive(false);
        m_FloorToHide.gameObject.SetActive(true);
        m_RenderDataToHide.SetActive(false);
        m_ActivateInteractionIcon.DeActivate();
        m_GoDown = false;
        m_IsActive = false;
        // Re-enables this only when there is no distributor or its push count is at least 2.
        OnEnableInteractions();
    }
    
    public void ResetToPreviousState()
    {
        renderer.enabled = true;

        m_GoDownAnimation.gameObject.SetActive(false);
        m_FloorToHide.gameObject.SetActive(true);
        m_RenderDataToHide.SetActive(false);
        m_ActivateInteractionIcon.DeActivate();
        m_GoDown = false;
        m_IsActive = false;
        OnEnableInteractions();
    }
    

    #endregion

}
