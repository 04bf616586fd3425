using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inventory class
/// Handles the lists of items that are in the player inventory and also takes care of
/// special category of items like projectiles, donuts etc
/// </summary>
[AddComponentMenu("Scripts/Game/Inventory")]
public class Inventory : MonoBehaviour,IStateObject 
{
	/// <summary>
	/// Inventory item class. Contains data about the item
	/// </summary>
	public class InventoryItem
	{
		
		public string m_Name = "None";
		public string m_CurrentIcon = "None";
		public string m_ActivationIcon = "None";
		public string m_DeActivationIcon = "None";
		public int m_Count = 0;
		public bool m_AlwaysActive = false;
		public bool m_Locked  = false;
		public bool m_Changed = false;
	}
	
	/// <summary>
	/// Inventory data class. Global data about an item type.
	/// Inventory datas are read from an XML file when the game is initialized
	/// </summary>
	private class InventoryData
	{
		public int m_MaxNumber;
		public bool m_AlwaysActive;
		public string m_ActivationIcon;
		public string m_DeActivationIcon;
	}
	
	private class State
	{
		public InventoryItem[] m_Items = new InventoryItem[3];
		public bool m_HasProjectile = false;
	}
	
	public TextAsset m_InventoryDataFile;
	public MovingObject m_Player;
	public DynamicSave m_DynamicSave = null;
	
	private ProjectileLauncher  m_ProjectileLauncher = new ProjectileLauncher();
	private BookLauncher m_BookLauncher = new BookLauncher();
	private BladeLauncher m_BladeLauncher = new BladeLauncher();
		
	private Floor m_Floor = null;
	private Grid m_Grid = null;
	private State m_PreviousState = null;
	
	private InventoryItem[] m_Items = new InventoryItem[3];
	private Dictionary<string,InventoryData> m_InventoryDatas = new Dictionary<string, InventoryData>();
	
	
	// Use this for initialization
	void Start () 
	{
	
		for (int i = 0; i < 3; ++i)
		{
			m_Items[i] = new InventoryItem();
		}
		
		LoadDatas();
	
		if (m_Player == null)
		{
			GameObject playerObject = GameObject.Find("Perso");
			m_Player = playerObject.GetComponent<MovingObject>();
		}
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnAddItemToInventory");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnRemoveItemFromInventory");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnInventoryItemClicked");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDisableBookLauncher");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnEnableBookLauncher");
		
		if (m_DynamicSave == null)
		{
			m_DynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
		}
		
		SaveInitialState();
	}
	
	void Update()
	{
		bool inventoryHasChanged = false;
		
		for (int i = 0; i < 3; ++i)
		{
			if (IsDonutItem(m_Items[i].m_Name))
			{
				string donutIcon = GetDonutIcon(m_Items[i].m_Name);
				
				if (m_Items[i].m_CurrentIcon != donutIcon)
				{
					m_Items[i].m_CurrentIcon = donutIcon;
					inventoryHasChanged = true;
				}
			}
		}
		
		// Notify that inventory has changed if icon has changed
		if (inventoryHasChanged == true)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryChanged");
		}
		
		// Manage the projectile launcher
		if (m_ProjectileLauncher.IsActivated() == true)
		{
			// Update the projectile icon. If it changes, notify inventory
			string projectileIcon = m_ProjectileLauncher.GetProjectileIcon(GameParameters.Params.m_MOProjectileDistance);
			for (int i = 0; i < 3; ++i)
			{
				if (m_Items[i].m_Name == "Inv_Projectile")
				{
					if (m_Items[i].m_CurrentIcon != projectileIcon)
					{
						m_Items[i].m_CurrentIcon = projectileIcon;
						NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryChanged");
					}
					break;
				}
			}
		}
		
		// Manage book usage
		if (m_BookLauncher.IsActivated() == true && m_BookLauncher.IsEnable() == true)
		{
			string BookIcon = m_BookLauncher.GetBookIcon();
			for (int i = 0; i < 3; ++i)
			{
				if (m_Items[i].m_Name == "Inv_Book")
				{
					if (m_Items[i].m_CurrentIcon != BookIcon)
					{
						m_Items[i].m_CurrentIcon = BookIcon;
						NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryChanged");
					}
					break;
				}
			}
		}
		
		
		// Manage blade usage
		if (m_BladeLauncher.IsActivated() == true && m_BladeLauncher.IsEnable() == true)
		{
			string bladeIcon = m_BladeLauncher.GetBladeIcon();
			for (int i = 0; i < 3; ++i)
			{
				if (m_Items[i].m_Name == "Inv_Blade")
				{
					if (m_Items[i].m_CurrentIcon != bladeIcon)
					{
						m_Items[i].m_CurrentIcon = bladeIcon;
						NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryChanged");
					}
					break;
				}
			}
		}
	
	}

	/// <summary>
	/// Remove all the items from the inventory
	/// </summary>
	public void ResetInventory()
	{
		for (int i = 0; i < 3; ++i)
		{
			m_Items[i].m_Name = "None";
			m_Items[i].m_CurrentIcon = "None";
			m_Items[i].m_Count = 0;
		}
	}
	
	/// <summary>
	/// Get the item.
	/// </summary>
	/// <returns>
	/// The item.
	/// </returns>
	/// <param name='index'>
	/// Index.
	/// </param>
	public InventoryItem GetItem(int index)
	{
		if (index > 2)
		{
			return null;
		}
		
		return m_Items[index];
	}
	
	/// <summary>
	/// Has the inventory an item with the specified item name.
	/// </summary>
	/// <returns>
	/// <c>true</c> if has item the specified itemName; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='itemName'>
	/// If set to <c>true</c> item name.
	/// </param>
	public bool HasItem(string itemName)
	{
		for (int i = 0; i < 3; ++i)
		{
			if (m_Items[i].m_Name == itemName)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Raises the add item to inventory event.
	/// The inventory is reorganized to add the new item at the first place, and
	/// pushing the oldest items in the queue (ie in the last position). If an item falls
	/// out of the view, it is removed from the inventory
	/// </summary>
	/// <param name='notif'>
	/// Notif.
	/// </param>
	private void OnAddItemToInventory(NotificationCenter.Notification notif)
	{
		string itemName = (string)notif.data["itemName"];
		
		InventoryData data;
		m_InventoryDatas.TryGetValue(itemName, out data);
		
		if (data == null)
		{
			Debug.LogError("No data for object : " + itemName);
			return;
		}
		
		// Each time we add an item to the inventory, we save the game to keep the item
		StaticSave.GetCurrentProfile().OnFoundItem(itemName);
		StaticSave.Save();
		
		// Check if it is a donut ...
		if (IsDonutItem(itemName))
		{
			m_Floor = m_Player.m_CurrentFloor;
			m_Grid = m_Floor.GetComponentInChildren<Grid>();
		}
		
		// Projectile
		if (m_ProjectileLauncher.IsActivated() == false && itemName == "Inv_Projectile")
		{
			m_ProjectileLauncher.Activate(true);
		}
		
		
		// Book
		if (m_BookLauncher.IsActivated() == false && itemName == "Inv_Book")
		{
			m_BookLauncher.Activate(true);
		}
		
		// Blade
		if (m_BladeLauncher.IsActivated() == false && itemName == "Inv_Blade")
		{
			m_BladeLauncher.Activate(true);
		}
		
		
		// Check if the item exists in the current inventory
		int i;
		for (i = 0; i < 3; ++i)
		{
			if (m_Items[i].m_Name == itemName)
			{
				if (data.m_MaxNumber != -1 && m_Items[i].m_Count < data.m_MaxNumber)
				{	
					m_Items[i].m_Count ++;
					m_Items[i].m_Changed = true;
					NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryChanged");
					
				}
				return;	
			}
		}
		
		// Push out the last item
		// Nb : each time an item is added, we make a loop to remove the "None" element if it is not the last element
		for (i = 0; i < 2; ++i)
		{
			if (m_Items[i].m_Name == "None")
			{
				// Moving the next item into the empty slot
				m_Items[i].m_Name = m_Items[i + 1].m_Name;
				m_Items[i].m_CurrentIcon = m_Items[i + 1].m_CurrentIcon;
				m_Items[i].m_ActivationIcon = m_Items[i + 1].m_ActivationIcon;
				m_Items[i].m_DeActivationIcon = m_Items[i + 1].m_DeActivationIcon;
				m_Items[i].m_Count = m_Items[i + 1].m_Count;
				m_Items[i].m_AlwaysActive = m_Items[i + 1].m_AlwaysActive;
				m_Items[i].m_Locked = m_Items[i + 1].m_Locked;
				
				m_Items[i + 1].m_Name = "None";
				m_Items[i + 1].m_CurrentIcon = "None";
				m_Items[i + 1].m_ActivationIcon = "None";
				m_Items[i + 1].m_DeActivationIcon = "None";
				m_Items[i + 1].m_Count = 0;
				m_Items[i + 1].m_AlwaysActive = false;
				m_Items[i + 1].m_Locked = false;
			}
		}
		
		// Pushing all the items
		for ( i = 2; i > 0; --i)
		{
			m_Items[i].m_Name = m_Items[i - 1].m_Name;
			m_Items[i].m_CurrentIcon = m_Items[i - 1].m_CurrentIcon;
			m_Items[i].m_ActivationIcon = m_Items[i - 1].m_ActivationIcon;
			m_Items[i].m_DeActivationIcon = m_Items[i - 1].m_DeActivationIcon;
			m_Items[i].m_Count = m_Items[i - 1].m_Count;
			m_Items[i].m_AlwaysActive = m_Items[i - 1].m_AlwaysActive;
			m_Items[i].m_Locked = m_Items[i - 1].m_Locked;
		}
		
		// Installing the item to the first slot
		m_Items[0].m_Name = itemName;
		if (data.m_AlwaysActive == true)
		{
			m_Items[0].m_CurrentIcon = data.m_ActivationIcon;
		}
		else
		{
			if (IsDonutItem(m_Items[0].m_Name))
			{
				m_Items[0].m_CurrentIcon = GetDonutIcon(m_Items[0].m_Name);
			}
			else
			{
				m_Items[0].m_CurrentIcon = data.m_DeActivationIcon;
			}
		}
		 
		m_Items[0].m_ActivationIcon = data.m_ActivationIcon;
		m_Items[0].m_DeActivationIcon = data.m_DeActivationIcon;
		
		if (data.m_MaxNumber != -1)
		{
			m_Items[0].m_Count = 1;
		}
		else
		{
			m_Items[0].m_Count = -1;
		}
		
		m_Items[0].m_AlwaysActive = data.m_AlwaysActive;
		m_Items[0].m_Locked = false;
		m_Items[0].m_Changed = true;
		
		NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryChanged");
	}
	
	/// <summary>
	/// Raises the remove item from inventory event.
	/// </summary>
	/// <param name='notif'>
	/// Notif.
	/// </param>
	private void OnRemoveItemFromInventory(NotificationCenter.Notification notif)
	{
		string itemName = (string)notif.data["itemName"];
		InventoryData data;
		m_InventoryDatas.TryGetValue(itemName, out data);
		
		if (data == null)
		{
			Debug.LogError("No data for object : " + itemName);
			return;
		}
		
		
		// Check if the item exists in the current inventory
		for (int i = 0; i < 3; ++i)
		{
			if (m_Items[i].m_Name == itemName)
			{
				// Decrease the number of this item
				if (data.m_MaxNumber != -1 )
				{
					m_Items[i].m_Count --;
				}
				
				// if the number of this item reach 0, remove the item from the inventory
				if (m_Items[i].m_Count == 0)
				{
					m_Items[i].m_Name = "None";
					m_Items[i].m_CurrentIcon = "None";
					m_Items[i].m_ActivationIcon = "None";
					m_Items[i].m_DeActivationIcon = "None";
					m_Items[i].m_Locked = false;
					m_Items[i].m_Changed = true;
				}
			
				NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryChanged");
				
			}
		}			
	}
	
	/// <summary>
	/// Raises the inventory item clicked event.
	/// This event is called when an item has been clicked in the hud
	/// </summary>
	/// <param name='notif'>
	/// Notif.
	/// </param>
	private void OnInventoryItemClicked(NotificationCenter.Notification notif)
	{
		string itemName = (string)notif.data["itemName"];
		
		// Projectile : fire a projectile
		if (itemName == "Inv_Projectile")
		{
			m_ProjectileLauncher.Fire();
		}
		
		// Book : fire a book
		if ((itemName == "Inv_Book")  && (m_BookLauncher.IsEnable()))
		{
			m_BookLauncher.Fire();
		}
		
		if ((itemName == "Inv_Blade") && (m_BladeLauncher.IsEnable()))
		{
			m_BladeLauncher.Fire();
		}
			
		// Check if the item exists in the current inventory
		for (int i = 0; i < 3; ++i)
		{
			if (m_Items[i].m_Name == itemName)
			{
				// Start the animation
				InventoryData data;
				m_InventoryDatas.TryGetValue(itemName, out data);
				if (data == null)
				{
					Debug.LogError("No data for object : " + itemName);
					return;
				}
		
				if (data.m_MaxNumber < 0 && data.m_AlwaysActive == true)
				{	
					// switch the current icon
					if (m_Items[i].m_CurrentIcon == data.m_ActivationIcon)
					{
						m_Items[i].m_CurrentIcon = data.m_DeActivationIcon;
					}
					else
					{
						m_Items[i].m_CurrentIcon = data.m_ActivationIcon;
					}
					m_Items[i].m_Changed = true;
					NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryChanged");	
				}
				
				return;	
			}
		}
	}
	
	/// <summary>
	/// Compresses the inventory to delete "None" elements
	/// </summary>
	public void CommitItemRemoval()
	{
		int emptyItemIdx = -1;
		for (int i = 0; i < 3; ++i)
		{
			if (m_Items[i].m_Name == "None")
			{
				emptyItemIdx = i;
				break;
			}
		}
		
		// No empty slot: nothing to compress
		if (emptyItemIdx == -1)
		{
			return;
		}
		
		// Pushing all the items
		if (emptyItemIdx < 2)
		{
			for (int j = emptyItemIdx; j < 2; ++j)
			{
				m_Items[j].m_Name = m_Items[j + 1].m_Name;
				m_Items[j].m_CurrentIcon = m_Items[j + 1].m_CurrentIcon;
				m_Items[j].m_ActivationIcon = m_Items[j + 1].m_ActivationIcon;
				m_Items[j].m_DeActivationIcon = m_Items[j + 1].m_DeActivationIcon;
				m_Items[j].m_Count = m_Items[j + 1].m_Count;
				m_Items[j].m_AlwaysActive = m_Items[j + 1].m_AlwaysActive;
				m_Items[j].m_Locked = m_Items[j + 1].m_Locked;
				m_Items[j].m_Count = m_Items[j + 1].m_Count;
				m_Items[j].m_Changed = m_Items[j + 1].m_Changed;
			}
		}
		
		m_Items[2].m_Name = "None";
	
		NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryChanged");
	
	}
	
	/// <summary>
	/// Gets the donut icon.
	/// Return an icon depending on the status of the player (if it is in the Donut floor or not)
	/// </summary>
	/// <returns>
	/// The donut icon.
	/// </returns>
	/// <param name='itemName'>
	/// Item name.
	/// </param>
	private string GetDonutIcon(string itemName)
	{
		// Check is player is in the donut floor
		Vector3 pos = m_Player.transform.position;
		pos.y -= 5.0f;
		if (m_Grid.IsInsideCollider(pos) == true)
		{
			return m_InventoryDatas[itemName].m_DeActivationIcon;
		}
		
		// Return the activation icon
		return m_InventoryDatas[itemName].m_ActivationIcon;
	}

	/// <summary>
	/// Determines whether the specified itemName is a donut item
	/// </summary>
	/// <returns>
	/// <c>true</c> if the specified item name is a donut item; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='itemName'>
	/// Item name.
	/// </param>
	private bool IsDonutItem(string itemName)
	{
		return	itemName == "Inv_Donut" ||
				itemName == "Inv_RadioactiveDonut" ||
				itemName == "Inv_LaxativeDonut";
	}
	

	/// <summary>
	/// Loads the datas from the XML file
	/// </summary>
	private void LoadDatas()
	{
		if (m_InventoryDataFile == null)
		{
			return;
		}
		
		// String used for describing an inventory
		string itemID = string.Empty;
		string maxNumber = string.Empty;
		string alwaysActive = string.Empty;
		string activationIcon = string.Empty;
		string desactivationIcon = string.Empty;
		
		// Open the XML file
		TinyXmlReader reader = new TinyXmlReader(m_InventoryDataFile.text);
		
		// Start parsing
		while (reader.Read())
		{
			// Check if a new description tag has been found
			if (reader.tagName == "Desc" && reader.isOpeningTag)
			{
				while (reader.Read("Desc"))
				{
					// Check if a tag has been found
					// Check the ItemName tag
					if (reader.tagName == "ID" && reader.isOpeningTag)
					{
						itemID = reader.content;
					}
					
					// Check the max number
					if (reader.tagName == "MaxNumber" && reader.isOpeningTag)
					{
						maxNumber = reader.content;
					}
					
					// Check the Always active
					if (reader.tagName == "AlwaysActive" && reader.isOpeningTag)
					{
						alwaysActive = reader.content;
					}
					
					// Check the Activation Icon
					if (reader.tagName == "ActivationIcon" && reader.isOpeningTag)
					{
						activationIcon = reader.content;
					}
					
					// Check the DeActivation Icon
					if (reader.tagName == "DeactivationIcon" && reader.isOpeningTag)
					{
						desactivationIcon = reader.content;
					}
				}
				
				// Write the data
				InventoryData data = new InventoryData();
				data.m_MaxNumber = int.Parse(maxNumber);
				data.m_AlwaysActive = (alwaysActive == "1")?true:false;
				data.m_ActivationIcon = activationIcon;
				data.m_DeActivationIcon = desactivationIcon;
				
				m_InventoryDatas.Add(itemID, data);	
			}
		}	
	}
	
	private void OnDisableBookLauncher()
	{
		m_BookLauncher.Enable(false);
	}
	
	private void OnEnableBookLauncher()
	{
		m_BookLauncher.Enable(true);
	}
	
	/// <summary>
	/// Saves the initial state.
	/// </summary>
	public void SaveInitialState()
	{
		DynamicSave dynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
		dynamicSave.AddStateObject(this);
	}
		
	/// <summary>
	/// Saves the state.
	/// </summary>
	public void SaveState(Vector3 playerPos,Vector3 cameraPos)
	{
		if (m_PreviousState == null)
		{
			m_PreviousState = new State();
		}
		
		for (int i = 0; i < 3; ++i)
		{
			m_PreviousState.m_Items[i] = new InventoryItem();
			m_PreviousState.m_Items[i].m_Name = m_Items[i].m_Name;
			m_PreviousState.m_Items[i].m_Count = m_Items[i].m_Count;
			m_PreviousState.m_Items[i].m_CurrentIcon = m_Items[i].m_CurrentIcon;
			m_PreviousState.m_Items[i].m_ActivationIcon = m_Items[i].m_ActivationIcon;
			m_PreviousState.m_Items[i].m_DeActivationIcon = m_Items[i].m_DeActivationIcon;
			m_PreviousState.m_Items[i].m_AlwaysActive = m_Items[i].m_AlwaysActive;
			m_PreviousState.m_Items[i].m_Locked = m_Items[i].m_Locked;
		}
		
		m_PreviousState.m_HasProjectile = m_ProjectileLauncher.IsActivated();
	}	
		
	/// <summary>
	/// Resets to the initial state.
	/// </summary>
	public void ResetToInitialState()
	{
		for (int i = 0; i < 3; ++i)
		{
			// Restore inventory
			m_Items[i] = new InventoryItem();
		}
		m_ProjectileLauncher.Activate(false);
		
		NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryChanged");
			
		}
	
	/// <summary>
	/// Resets to the previous state.
	/// </summary>
	public void ResetToPreviousState()
	{
		for (int i = 0; i < 3; ++i)
		{
			// Restore inventory
			m_Items[i].m_Name = m_PreviousState.m_Items[i].m_Name;
			m_Items[i].m_Count = m_PreviousState.m_Items[i].m_Count;
			m_Items[i].m_ActivationIcon = m_PreviousState.m_Items[i].m_ActivationIcon;
			m_Items[i].m_DeActivationIcon = m_PreviousState.m_Items[i].m_DeActivationIcon;
			if (m_Items[i].m_Name == "Inv_Box")
			{
				// Name is the box : icon should be the activation by default
				m_Items[i].m_CurrentIcon = m_PreviousState.m_Items[i].m_ActivationIcon;
			}
			else
			{
				m_Items[i].m_CurrentIcon = m_PreviousState.m_Items[i].m_CurrentIcon;
			}
			m_Items[i].m_AlwaysActive = m_PreviousState.m_Items[i].m_AlwaysActive;
			m_Items[i].m_Locked = false;
			m_Items[i].m_Changed = false;
		}
		
		
		m_ProjectileLauncher.Activate(m_PreviousState.m_HasProjectile);
		
		NotificationCenter.DefaultCenter.PostNotification(this, "OnInventoryChanged");
	}
		
}
