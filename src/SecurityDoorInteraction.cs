/*
 * Opens a security door, either when the card item is clicked while the player is in the trigger
 * or from a cutscene. Activate swaps the static sprite for the door animation, chains to the
 * linked m_RightDoor and marks the door open at once. DoorOpened runs when the animation
 * completes: it removes the occluders and collider, reports the area value and posts any pending
 * cutscene event. Only a door with m_RightDoor set reacts to the player, so a door without one
 * opens only through that chain or a cutscene. SaveState keeps the opened flag so
 * ResetToPreviousState can restore the closed visuals.
 */
using UnityEngine;
using System.Collections;

/*
 * This interaction is triggered once entered in
 * It animates a door and triggers an event when done
 */
[AddComponentMenu("Scripts/Interaction/SecurityDoorInteraction")]
public class SecurityDoorInteraction : InteractionBase, IStateObject
{
    public string               m_CardName      = "Inv_Card";
    /// <summary>
    /// Linked door opened together with this one; it is also the condition for player trigger
    /// handling.
    /// </summary>
    public SecurityDoorInteraction  m_RightDoor;
    public tk2dAnimatedSprite   m_LightAnim;
    public tk2dAnimatedSprite   m_CloseDoorAnim;
    public int                  m_AreaValue;
    public DynamicSave          m_DynamicSave;
    public Item                 m_Item;
    // Door state
    private bool                m_Opened;
    // Cutscene state
    private bool                m_Cutscene;
    /// <summary>
    /// Event name posted once the cutscene-triggered opening animation finishes.
    /// </summary>
    private string              m_CutsceneEvent;
    // Saved state
    private State               m_PreviousState;

	public override void Start()
    {
        base.Start();

        if (m_Item == null)
            m_Item = gameObject.GetComponent<Item>();

        NotificationCenter.DefaultCenter.AddObserver(this, "OnInventoryItemClicked");
        if (m_DynamicSave == null)
            m_DynamicSave = (DynamicSave) FindObjectOfType(typeof(DynamicSave));
        SaveInitialState();
        enabled = false;
    }

    /// <summary>
    /// Empty override, so the base Update logic never runs for this door.
    /// </summary>
    public override void Update() {}

    /*
	 * Animates the door when activating it
     */
    public override void Activate(bool playerActivation, bool bladeActivation = false)
    {
        // The closed sprite and its light are hidden while the opening animation plays.
        renderer.enabled = false;
        m_LightAnim.gameObject.SetActive(false);
        m_CloseDoorAnim.gameObject.SetActive(true);
        m_CloseDoorAnim.Play();
        // The callback is set after Play and runs DoorOpened when the clip completes.
        m_CloseDoorAnim.animationCompleteDelegate = DoorOpened;

        // Maybe open the other side door
        if (m_RightDoor)
            m_RightDoor.Activate(true);

        // The door counts as open immediately, before the animation ends, so IsActivable and the
        // trigger guards stop it being opened twice.
        m_Opened = true;

        // Sound at object location
        SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_SECURITYDOOR_OPEN);
    }

    public override void DeActivate(bool playerActivation) {}

    public override Vector2 GetActualInteractivePoint()
    {
        return transform.position;
    }

    public override void OnEnter(MovingObject obj)
    {
        // Ignored when disabled, already open, unlinked, already handling the player, or for any
        // object other than "Perso".
        if (!m_IsEnabled || m_Opened || !m_RightDoor || m_IsActive || obj.name != "Perso")
            return;
        m_IsActive = true;

        Hashtable ht = new Hashtable();
        ht.Add("itemName", m_CardName);
        NotificationCenter.DefaultCenter.PostNotification(this, "OnActivateInventoryItem", ht);
    }

    public override void OnExit(MovingObject obj)
    {
        if (!m_IsEnabled || m_Opened || !m_RightDoor || !m_IsActive || obj.name != "Perso")
            return;
        m_IsActive = false;

        Hashtable ht = new Hashtable();
        ht.Add("itemName", m_CardName);
        NotificationCenter.DefaultCenter.PostNotification(this, "OnDeactivateInventoryItem", ht);
    }

    public override bool IsActivable()
    {
        return m_IsEnabled && !m_Opened;
    }

    public override void OnStay(MovingObject obj)
    {
        if (!m_IsEnabled || m_Opened || !m_RightDoor || m_IsActive || obj.name != "Perso")
            return;
        m_IsActive = true;

        Hashtable ht = new Hashtable();
        ht.Add("itemName", m_CardName);
        NotificationCenter.DefaultCenter.PostNotification(this, "OnActivateInventoryItem", ht);
    }

    /*
     * Called when the animation is done
     * Activates the interaction accordingly
     */
    private void DoorOpened(tk2dAnimatedSprite sprite, int clipId)
    {
        // The Item component is optional; without it the door keeps its occluders and collider.
        if (m_Item)
        {
            m_Item.ActivateOccluders(false);
            m_Item.ActivateCollider(false);
        }
        m_CloseDoorAnim.gameObject.SetActive(false);

        // Add opened value
        if (m_AreaValue != 0)
        {
            Hashtable ht = new Hashtable();
            ht.Add("value", m_AreaValue);
            NotificationCenter.DefaultCenter.PostNotification(this, "OnAddOpenedValue", ht);
        }

        // Activate cutscene event
        if (m_Cutscene)
        {
            // Cleared first so the cutscene event fires only once.
            m_Cutscene = false;
            Hashtable ht = new Hashtable();
            ht.Add("event", m_CutsceneEvent);
            NotificationCenter.DefaultCenter.PostNotification(this, "OnCutsceneEvent", ht);
        }
    }

    /*
     * Called when an inventory item is clicked
     */
    private void OnInventoryItemClicked(NotificationCenter.Notification notif)
    {
        // Clicks are ignored unless the player is in the trigger and the door is still closed.
        if (!m_IsEnabled || m_Opened || !m_IsActive)
            return;
        string itemName = (string)notif.data["itemName"];
        if (itemName == m_CardName)
        {
            Activate(true);
            Hashtable ht = new Hashtable();
            ht.Add("itemName", m_CardName);
            NotificationCenter.DefaultCenter.PostNotification(this, "OnRemoveItemFromInventory", ht);
        }
    }

    /*
     * Opens security door during a cutscene
     */
    public void CutsceneOpenSecurityDoor(string onFinished)
    {
        // An open door returns early, and the onFinished event is then never posted.
        if (m_Opened)
            return;
        m_Cutscene = true;
        m_CutsceneEvent = onFinished;
        Activate(true);
    }

    public void SaveInitialState()
    {
        m_DynamicSave.AddStateObject(this);
    }

    public void SaveState(Vector3 playerPos, Vector3 cameraPos)
    {
        // The snapshot is created on first save and overwritten on every later save.
        if (m_PreviousState == null)
            m_PreviousState = new State();
        m_PreviousState.m_Opened = m_Opened;
    }

    public void ResetToInitialState()
    {
        // The closed visuals and blocking are restored only if the door had been opened.
        if (m_Opened)
        {
            m_Item.ActivateOccluders(true);
            m_Item.ActivateCollider(true);
            renderer.enabled = true;
            m_LightAnim.gameObject.SetActive(true);
            m_CloseDoorAnim.gameObject.SetActive(false);
            m_Opened = false;
        }
        m_IsActive = false;
        OnEnableInteractions();
        // The snapshot is discarded, so the next SaveState starts a new one.
        m_PreviousState = null;
    }

    public void ResetToPreviousState()
    {
        // Only a change since the snapshot triggers a restore. For example, a door saved closed
        // and opened since then gets its occluders, collider, sprite and light back and takes the
        // saved flag.
        if (m_Opened != m_PreviousState.m_Opened)
        {
            m_Item.ActivateOccluders(true);
            m_Item.ActivateCollider(true);
            renderer.enabled = true;
            m_LightAnim.gameObject.SetActive(true);
            m_CloseDoorAnim.gameObject.SetActive(false);
            m_Opened = m_PreviousState.m_Opened;
        }
        m_IsActive = false;
        OnEnableInteractions();
    }

    /// <summary>
    /// Snapshot holding only the opened flag.
    /// </summary>
    private class State
    {
        public bool m_Opened;
    }
}
