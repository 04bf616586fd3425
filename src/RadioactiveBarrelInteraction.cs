/*
 * Runs the barrel's two-step interaction driven by triggers and notifications. While the player
 * stands in the trigger, the action icon is shown if the inventory holds a plain donut and no
 * radioactive one; otherwise the look icon is shown. Activate either plays the dip animation and
 * removes the donut, or opens the look dialog. Once the animation ends, OnEndGenericAction shows
 * the item-obtained screen. When that screen closes, OnHideScreen either opens the one-time action
 * dialog, with OnDialogFinished then granting the item, or grants it directly. m_ActionLaunched
 * limits that chain to this barrel's own action.
 */
using UnityEngine;
using System.Collections;

public class RadioactiveBarrelInteraction : InteractionBase, IStateObject
{
    /// <summary>
    /// A dialog ID of -1 means no dialog; the look dialog is then skipped and the item is granted
    /// without the action dialog.
    /// </summary>
    public int m_LookDialogID = -1;
    public int m_ActionDialogID = -1;
    public IconLoader m_IconLoader;
    /// <summary>
    /// Pixel offset of the look icon; the action icon uses the inherited m_IconPosition instead.
    /// </summary>
    private Vector2 m_RelativeLookIconPosition = new Vector2(32, 32);
    public DynamicSave m_DynamicSave;
    public Inventory m_Inventory;
    private MovingObject m_Player;
    private IconAction m_LookIcon;
    private IconAction m_ActionIcon;
    private bool m_ActionClic;
    private bool m_ActionLaunched;
    private bool m_WasActivated;

    public override void Start()
    {
        base.Start();

        // Inspector references take priority; the scene is searched only for those left
        // unassigned.
        if (m_IconLoader == null)
            m_IconLoader = (IconLoader)FindObjectOfType(typeof(IconLoader));
        if (m_DynamicSave == null)
            m_DynamicSave = (DynamicSave) FindObjectOfType(typeof(DynamicSave));
        if (m_Inventory == null)
            m_Inventory = (Inventory) FindObjectOfType(typeof(Inventory));

        // These subscriptions feed the private handlers below, which carry on the action once
        // animations, screens and dialogs finish.
        NotificationCenter.DefaultCenter.AddObserver(this, "OnEndGenericAction");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDialogFinished");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnHideScreen");

        m_LookIcon = m_IconLoader.InstantiateIcon("Pop_Look").GetComponent<IconAction>();
        m_LookIcon.Initialize(gameObject, m_RelativeLookIconPosition);
        m_ActionIcon = m_IconLoader.InstantiateIcon("Pop_Action").GetComponent<IconAction>();
        m_ActionIcon.Initialize(gameObject, m_IconPosition);

        SaveInitialState();

        // Disabling the component stops Unity from calling Update; the interaction is driven only
        // by trigger callbacks and notifications.
        enabled = false;
    }

    public override void Activate(bool playerActivation, bool bladeActivation = false)
    {
        // Player has the donut
        if (m_ActionClic)
        {
            m_ActionIcon.Click();
            // Marks this barrel as the source of the pending generic action so that
            // OnEndGenericAction and OnHideScreen react to it.
            m_ActionLaunched = true;

            // Player plays animation
            Vector3 barrelPosition = renderer.bounds.center;
            Vector3 playerToSelected = barrelPosition - m_Player.transform.position;
            // Same convention as the shot angle: degrees from straight down, mirrored into 180 to
            // 360 when the barrel lies to the player's right.
            float angle = Vector2.Angle(playerToSelected, -Vector2.up);
            if (playerToSelected.x > 0)
                angle = 360 - angle;
            System.Collections.Generic.List<string> icons = new System.Collections.Generic.List<string>();
            icons.Add("Inv_Donut");
            m_Player.PlayGenericAction(angle, icons);

            // We consume the donut
            Hashtable ht = new Hashtable();
            ht.Add("itemName", "Inv_Donut");
            // The plain donut is removed now, before the animation ends; the radioactive one is
            // added only at the end of the chain.
            NotificationCenter.DefaultCenter.PostNotification(this, "OnRemoveItemFromInventory", ht);
        }

        // Player just activates look action
        else 
        {
            m_LookIcon.DeActivate();
            if (m_LookDialogID != -1)
            {
                // The game stays paused until OnDialogFinished sees this dialog ID and unpauses.
                NotificationCenter.DefaultCenter.PostNotification(this, "OnPauseGame");
                Hashtable ht = new Hashtable();
                ht.Add("dialogID", m_LookDialogID);
                NotificationCenter.DefaultCenter.PostNotification(this, "OnActivateDialog", ht);
            }
        }
    }

    public override void DeActivate(bool playerActivation) {}

    public override Vector2 GetActualInteractivePoint ()
    {
        return transform.position; 
    }

    public override void OnEnter(MovingObject obj)
    {
        // Only the object named "Perso" counts, and m_IsActive keeps the icons from being set up
        // again on every callback while the player stays inside.
        if (!m_IsEnabled || m_IsActive || obj.name != "Perso")
            return;
        m_IsActive = true;
        m_Player = obj;

        // Player has the donut
        if (m_Inventory.HasItem("Inv_Donut") && !m_Inventory.HasItem("Inv_RadioactiveDonut"))
        {
            m_ActionIcon.Activate();
            m_ActionClic = true;
        }

        // Player needs to inspect the barrel
        else
        {
            m_LookIcon.Activate();
            m_ActionClic = false;
        }
    }

    public override void OnExit(MovingObject obj)
    {
        if (!m_IsEnabled || !m_IsActive || obj.name != "Perso")
            return;
        m_IsActive = false;
        m_ActionIcon.DeActivate();
        m_LookIcon.DeActivate();
    }

    public override void OnStay(MovingObject obj)
    {
        // Same as OnEnter, so that after m_IsActive is cleared (for example when the look dialog
        // ends) a player who never left sees the icons again.
        if (!m_IsEnabled || m_IsActive || obj.name != "Perso")
            return;
        m_IsActive = true;
        m_Player = obj;

        // Player has the donut
        if (m_Inventory.HasItem("Inv_Donut") && !m_Inventory.HasItem("Inv_RadioactiveDonut"))
        {
            m_ActionIcon.Activate();
            m_ActionClic = true;
        }

        // Player needs to inspect the barrel
        else
        {
            m_LookIcon.Activate();
            m_ActionClic = false;
        }
    }

    /*
     * Called when the generic action is played
     * Shows the radioactive donut GUI
     */
    private void OnEndGenericAction()
    {
        // Generic actions started by other interactions are ignored.
        if (!m_ActionLaunched)
            return;
        NotificationCenter.DefaultCenter.PostNotification(this, "OnPauseGame");
        Hashtable ht = new Hashtable();
        ht.Add("screenID", GUIManager.GUIType.ObjectObtentionGUI);
        ht.Add("objectName", "Inv_RadioactiveDonut");
        NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", ht);
    }

    /*
     * Called when a dialog is finished
     */
    private void OnDialogFinished(NotificationCenter.Notification notif)
    {
        // The notification must carry an int under "dialogID"; dialogs with other IDs are ignored.
        int dialogID = (int)notif.data["dialogID"];
        if (m_LookDialogID == dialogID)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "OnUnPauseGame");
            // Clearing the flag lets the next OnStay show the icons again.
            m_IsActive = false;
        }
        else if (m_ActionDialogID == dialogID)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "OnUnPauseGame");
            Hashtable ht = new Hashtable();
            ht.Add("itemName", "Inv_RadioactiveDonut");
            NotificationCenter.DefaultCenter.PostNotification(this, "OnAddItemToInventory", ht);
            m_IsActive = false;
        }
    }

    /*
     * Called when the radioactive donut GUI is closed
     */
    private void OnHideScreen(NotificationCenter.Notification notif)
    {
        if (m_ActionLaunched)
        {
            // The flag is cleared before the screen type is checked, so closing any screen ends
            // the pending chain.
            m_ActionLaunched = false;
            GUIManager.GUIType screenID = (GUIManager.GUIType)notif.data["screenID"];
            if (screenID == GUIManager.GUIType.ObjectObtentionGUI)
            {
                // First time only: the action dialog opens, the game stays paused and the
                // inventory screen is turned off, and the item is added later in OnDialogFinished.
                // On later runs, or with no dialog set, the game unpauses and the item is added
                // here.
                if (m_ActionDialogID != -1 && !m_WasActivated)
                {
                    Hashtable ht = new Hashtable();
                    ht.Add("dialogID", m_ActionDialogID);
                    NotificationCenter.DefaultCenter.PostNotification(this, "OnActivateDialog", ht);
                    // The same table is emptied and reused for the second notification after the
                    // first has been posted.
                    ht.Clear();
                    ht.Add("screenID", GUIManager.GUIType.InventoryGUI);
                    NotificationCenter.DefaultCenter.PostNotification(this, "OnDeActivateScreen", ht);
                    m_WasActivated = true;
                }
                else
                {
                    NotificationCenter.DefaultCenter.PostNotification(this, "OnUnPauseGame");
                    Hashtable ht = new Hashtable();
                    ht.Add("itemName", "Inv_RadioactiveDonut");
                    NotificationCenter.DefaultCenter.PostNotification(this, "OnAddItemToInventory", ht);
                    m_IsActive = false;
                }
            }
        }
    }

    public void SaveInitialState()
    {
        m_DynamicSave.AddStateObject(this);
    }

    /// <summary>
    /// Nothing is recorded, so both reset methods restore the same idle state.
    /// </summary>
    public void SaveState(Vector3 playerPos, Vector3 cameraPos)
    {
        
    }

    public void ResetToInitialState()
    {
        // m_WasActivated and m_ActionClic are left as they are, so the action dialog stays
        // one-time across resets.
        m_ActionLaunched = false;
        m_LookIcon.DeActivate();
        m_ActionIcon.DeActivate();
        m_IsActive = false;
        OnEnableInteractions();
    }

    public void ResetToPreviousState()
    {
        m_ActionLaunched = false;
        m_LookIcon.DeActivate();
        m_ActionIcon.DeActivate();
        m_IsActive = false;
        OnEnableInteractions();
    }
}
