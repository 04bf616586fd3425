///-----------------------------------------------------------------------------
// Class:	InventoryGUI
// Description:	The inventory bar: three slots showing the items' icons and counts.
//				A click on a slot, or its key, posts "OnInventoryItemClicked"
///-----------------------------------------------------------------------------

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/GUI/InventoryGUI")]
public class InventoryGUI : GUIScreen
{
	private GameObject m_Slots;
	private tk2dTextMesh[] m_Icons = new tk2dTextMesh[3];
	private tk2dTextMesh[] m_Counts = new tk2dTextMesh[3];
	private string[] m_ItemNames = new string[3];
	/// <summary>
	/// Items marked usable ("OnActivateInventoryItem"): they show their activation icon.
	/// </summary>
	private List<string> m_UsableItems = new List<string>();
	private Inventory m_Inventory;

	public override void Awake()
	{
		m_Slots = transform.Find("Cont_Slots").gameObject;
		for(int i = 0; i < 3; i++)
		{
			Transform slot = m_Slots.transform.Find("Cont_Slot" + (i + 1));
			m_Icons[i] = slot.Find("Txt_Icon" + (i + 1)).GetComponent<tk2dTextMesh>();
			m_Counts[i] = slot.Find("Txt_Count" + (i + 1)).GetComponent<tk2dTextMesh>();
		}

		base.Awake();
	}

	public override void Reset()
	{
		base.Reset();

		NotificationCenter.DefaultCenter.AddObserver(this, "OnInventoryChanged");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnActivateInventoryItem");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDeactivateInventoryItem");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDisableInventory");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnEnableInventory");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnGamePreReset");
	}

	/// <summary>
	/// Shown at a level start: the inventory is empty then.
	/// </summary>
	public override void Show()
	{
		base.Show();

		Activate(true);
		m_UsableItems.Clear();
		for(int i = 0; i < 3; i++)
		{
			m_ItemNames[i] = "None";
			SetText(m_Icons[i], string.Empty);
			SetText(m_Counts[i], string.Empty);
		}
	}

	public override void Activate(bool active)
	{
		base.Activate(active);

		m_Slots.SetActive(active);
	}

	public override void OnInteractiveItem(string item)
	{
		if(!m_IsActive)
		{
			return;
		}

		for(int i = 0; i < 3; i++)
		{
			if(item == "Cont_Slot" + (i + 1))
			{
				ClickSlot(i);
			}
		}
	}

	public override bool OnInputKey()
	{
		if(!m_IsActive)
		{
			return false;
		}

		for(int i = 0; i < 3; i++)
		{
			if(Input.GetKeyDown(StaticSave.GetKey(InputWrapper.KeyType.InventorySlot1 + i)))
			{
				ClickSlot(i);
				return true;
			}
		}

		return false;
	}

	private void ClickSlot(int index)
	{
		if(m_ItemNames[index] == "None")
		{
			return;
		}

		Hashtable parameters = new Hashtable();
		parameters.Add("itemName", m_ItemNames[index]);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryItemClicked", parameters);
	}

	/// <summary>
	/// Posted by the Inventory. An emptied slot before a full one is filled at once
	/// (CommitItemRemoval posts "OnInventoryChanged" again).
	/// </summary>
	private void OnInventoryChanged(NotificationCenter.Notification notif)
	{
		m_Inventory = (Inventory)notif.sender;

		for(int i = 0; i < 2; i++)
		{
			if(m_Inventory.GetItem(i).m_Name == "None" && m_Inventory.GetItem(i + 1).m_Name != "None")
			{
				m_Inventory.CommitItemRemoval();
				return;
			}
		}

		Refresh();
	}

	private void OnActivateInventoryItem(NotificationCenter.Notification notif)
	{
		string itemName = (string)notif.data["itemName"];
		if(!m_UsableItems.Contains(itemName))
		{
			m_UsableItems.Add(itemName);
			RefreshItem(itemName);
		}
	}

	private void OnDeactivateInventoryItem(NotificationCenter.Notification notif)
	{
		string itemName = (string)notif.data["itemName"];
		if(m_UsableItems.Remove(itemName))
		{
			RefreshItem(itemName);
		}
	}

	private void OnDisableInventory()
	{
		Activate(false);
	}

	private void OnEnableInventory()
	{
		Activate(true);
	}

	/// <summary>
	/// A retry: the interactions, reset to inactive, mark their items again from their zones
	/// (the inventory then posts "OnInventoryChanged").
	/// </summary>
	private void OnGamePreReset()
	{
		m_UsableItems.Clear();
	}

	private void RefreshItem(string itemName)
	{
		// a shown item: the inventory is known
		if(System.Array.IndexOf(m_ItemNames, itemName) >= 0)
		{
			Refresh();
		}
	}

	private void Refresh()
	{
		for(int i = 0; i < 3; i++)
		{
			Inventory.InventoryItem item = m_Inventory.GetItem(i);
			m_ItemNames[i] = item.m_Name;

			if(item.m_Name == "None")
			{
				SetText(m_Icons[i], string.Empty);
				SetText(m_Counts[i], string.Empty);
			}
			else
			{
				SetText(m_Icons[i], m_UsableItems.Contains(item.m_Name) ? item.m_ActivationIcon : item.m_CurrentIcon);
				SetText(m_Counts[i], item.m_Count > 0 ? item.m_Count.ToString() : string.Empty);
			}
		}
	}

	private void SetText(tk2dTextMesh textMesh, string text)
	{
		textMesh.text = text;
		textMesh.Commit();
	}
}
