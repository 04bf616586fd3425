/*
 * Lets the player repair a stopped robot by using the drop item that matches its color.
 * OnRobotStopped stores the robot and picks the item name. While the player stands in the trigger,
 * that item is highlighted in the inventory through OnActivateInventoryItem. Clicking it runs
 * Activate, which plays the player's action and posts OnRepairRobot with the robot, and then
 * removes the item. OnRobotRestarted and the resets clear the robot, which disables the
 * interaction until the next stop.
 */
using UnityEngine;
using System.Collections;

/*
 * Interaction to repair a broken robot
 */
public class RepairRobotInteraction : InteractionBase, IStateObject
{
    private MovingObject m_Player;
    private string       m_InventoryItem;
    private BrokenRobot  m_Robot;
    private DynamicSave  m_DynamicSave;

	public override void Start()
    {
        base.Start();

        // A null robot means there is nothing to repair; OnEnter, OnStay and IsActivable all
        // require one.
        m_Robot = null;

        NotificationCenter.DefaultCenter.AddObserver(this, "OnRobotStopped");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnRobotRestarted");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnInventoryItemClicked");

        m_DynamicSave = (DynamicSave) FindObjectOfType(typeof(DynamicSave));

        SaveInitialState();

        enabled = false;
    }

    public override void Activate(bool playerActivation, bool bladeActivation = false)
    {
        // 180 follows the angle convention used elsewhere in the game, measured from straight
        // down, so the player faces up.
        m_Player.PlayGenericAction(180, null);
        Hashtable ht = new Hashtable();
        ht.Add("robot", m_Robot);
        NotificationCenter.DefaultCenter.PostNotification(this, "OnRepairRobot", ht);
    }

    public override void DeActivate(bool playerActivation) {}

    public override Vector2 GetActualInteractivePoint()
    {
        return transform.position;
    }

    public override void OnEnter(MovingObject obj)
    {
        // Without a stopped robot the player walks through without any item being highlighted.
        if (!m_IsEnabled || m_IsActive || m_Robot == null || obj.name != "Perso")
            return;
        m_IsActive = true;
        m_Player = obj;

        Hashtable ht = new Hashtable();
        ht.Add("itemName", m_InventoryItem);
        NotificationCenter.DefaultCenter.PostNotification(this, "OnActivateInventoryItem", ht);
    }

    public override void OnExit(MovingObject obj)
    {
        if (!m_IsEnabled || !m_IsActive || obj.name != "Perso")
            return;
        m_IsActive = false;

        Hashtable ht = new Hashtable();
        ht.Add("itemName", m_InventoryItem);
        NotificationCenter.DefaultCenter.PostNotification(this, "OnDeactivateInventoryItem", ht);
    }

    public override void OnStay(MovingObject obj)
    {
        if (!m_IsEnabled || m_IsActive || m_Robot == null || obj.name != "Perso")
            return;
        m_IsActive = true;
        m_Player = obj;

        Hashtable ht = new Hashtable();
        ht.Add("itemName", m_InventoryItem);
        NotificationCenter.DefaultCenter.PostNotification(this, "OnActivateInventoryItem", ht);
    }

    /*
	 * Called when an inventory item is clicked
     */
    private void OnInventoryItemClicked(NotificationCenter.Notification notif)
    {
        // Clicks only count while the player is inside the trigger.
        if (!m_IsEnabled || !m_IsActive)
            return;
        string itemName = (string)notif.data["itemName"];
        if (itemName == m_InventoryItem)
        {
            // The repair runs before the item is removed from the inventory.
            Activate(true);
            Hashtable ht = new Hashtable();
            ht.Add("itemName", m_InventoryItem);
            NotificationCenter.DefaultCenter.PostNotification(this, "OnRemoveItemFromInventory", ht);
        }
    }

    public override bool IsActivable()
    {
        return m_IsEnabled && m_Robot != null;
    }

    /*
     * Called when a robot is stopped
     * Activates the repair interaction
     */
    private void OnRobotStopped(NotificationCenter.Notification notif)
    {
        // Each stop notification replaces the stored robot, so only the most recent one can be
        // repaired.
        m_Robot = (BrokenRobot)notif.data["robot"];
        // A color outside these three cases leaves m_InventoryItem unchanged, whether that is the
        // previous item or null.
        switch (m_Robot.GetColor())
        {
            case HelicopterGenerator.HelicopterColor.HELICO_GREEN:
                m_InventoryItem = "Inv_Drop_G";
                break;
            case HelicopterGenerator.HelicopterColor.HELICO_RED:
                m_InventoryItem = "Inv_Drop_R";
                break;
            case HelicopterGenerator.HelicopterColor.HELICO_YELLOW:
                m_InventoryItem = "Inv_Drop_Y";
                break;
        }
    }

    /*
     * Called when a robot is restarted
    */
    private void OnRobotRestarted()
    {
        m_Robot = null;
        m_IsActive = false;

        // The highlight is removed whether or not the player is inside at that moment.
        Hashtable ht = new Hashtable();
        ht.Add("itemName", m_InventoryItem);
        NotificationCenter.DefaultCenter.PostNotification(this, "OnDeactivateInventoryItem", ht);
    }

    public void SaveInitialState()
    {
        m_DynamicSave.AddStateObject(this);
    }

    public void SaveState(Vector3 playerPos, Vector3 cameraPos) {}

    public void ResetToInitialState()
    {
        // m_InventoryItem is kept; it is only replaced by the next OnRobotStopped.
        m_Robot = null;
        m_IsActive = false;
        OnEnableInteractions();
    }

    public void ResetToPreviousState()
    {
        m_Robot = null;
        m_IsActive = false;
        OnEnableInteractions();
    }
}
