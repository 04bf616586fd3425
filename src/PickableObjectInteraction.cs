/*
 * Lets the player pick up an object shown in the level. Entering the zone shows an action icon,
 * and Activate hides the object, pauses the game and shows the object-obtained screen. When that
 * screen is hidden, OnHideScreen either starts the object's dialog and leaves OnDialogFinished to
 * complete the pickup, or completes it at once. Completing means unpausing, adding Inv_ items to
 * the inventory, hiding toys and making Inv_Drop items takeable again. Behaviour branches on the
 * object's name: Toy, Inv_, Inv_Drop and three donut names. Taken state is saved and reset through
 * DynamicSave, except for donuts, which are not registered here.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Interaction/PickableObjectInteraction")]
public class PickableObjectInteraction : InteractionBase, IStateObject 
{
	public int m_DialogID = -1;
	public GameObject m_AnimatedObject;
	public GameObject m_OffVersion; 
	public IconLoader m_IconLoader;
	public DynamicSave m_DynamicSave;
	public GameManager m_GameManager;
	
	public Item m_Item;
	public Item m_AnimatedItem;
	
	IconAction m_ActivateInteractionIcon;
	
	/// <summary>
	/// m_ObjectTaken blocks the icon and IsActivable, and m_WasActivated limits the dialog to once
	/// per object. m_IsClicked marks that this object's pickup flow is running, so the shared
	/// screen and dialog notifications act only on it. m_Detected is set by donut detection and
	/// blocks the icon.
	/// </summary>
	bool m_ObjectTaken;
	bool m_WasActivated;
	bool m_IsClicked;
	bool m_Detected;
	
	private State m_PreviousState;

	public override void Start ()
	{
		base.Start ();
		
		if(m_Item == null)
		{
			m_Item = gameObject.GetComponent<Item>();
		}
		if(m_AnimatedItem == null && m_AnimatedObject != null)
		{
			m_AnimatedItem = m_AnimatedObject.GetComponent<Item>();
		}
		if(m_IconLoader == null)
		{
			m_IconLoader = (IconLoader) FindObjectOfType(typeof(IconLoader));
		}
		if(m_DynamicSave == null)
		{
			m_DynamicSave = (DynamicSave) FindObjectOfType(typeof(DynamicSave));
		}
		if(m_GameManager == null)
		{
			m_GameManager = (GameManager) FindObjectOfType(typeof(GameManager));
		}
		
		// A toy that has already been found is switched off before the icon is created or any
		// observer is added, so none of the later setup runs for it.
		if(name.Contains("Toy"))
		{
			if(m_GameManager.IsToyFound())
			{
				gameObject.SetActive(false);
				m_AnimatedObject.SetActive(false);
				return;
			}
		}
		
		m_ActivateInteractionIcon = m_IconLoader.InstantiateIcon("Pop_Action").GetComponent<IconAction>();
		m_ActivateInteractionIcon.Initialize(gameObject, m_IconPosition);
		
		// When an animated version exists, that version is the one shown and this renderer stays
		// hidden.
		if(m_AnimatedObject != null)
		{
			renderer.enabled = false;
		}
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDialogFinished");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnHideScreen");
		
		// Donuts listen for detection instead of calling SaveInitialState, so they are not added
		// to DynamicSave here.
		if(name == "Inv_Donut" ||
			name == "Inv_RadioactiveDonut" ||
			name == "Inv_LaxativeDonut")
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnDonutDetected");
		}
		else
		{
			SaveInitialState();
		}

		enabled = false;
	}
	
	public override void Update ()
	{
	}
	
	public override void Activate(bool playerActivation, bool bladeActivation = false)
	{
		// Occluders and colliders are turned off only when there is no off version to show in the
		// object's place.
		if(m_Item && m_OffVersion == null)
		{
			m_Item.ActivateOccluders(false);
			m_Item.ActivateCollider(false);
		}
		if(m_AnimatedItem && m_OffVersion == null)
		{
			m_AnimatedItem.ActivateOccluders(false);
			m_AnimatedItem.ActivateCollider(false);
		}
		
		m_IsClicked = true;
		m_ObjectTaken = true;
		
		if(m_AnimatedObject != null)
		{
			m_AnimatedObject.renderer.enabled = false;	
		}
		renderer.enabled = false;
		if(m_OffVersion != null)
		{
			m_OffVersion.SetActive(true);
		}
		
		m_ActivateInteractionIcon.Click();
		
		// The game stays paused until OnHideScreen or OnDialogFinished posts OnUnPauseGame.
		NotificationCenter.DefaultCenter.PostNotification(this, "OnPauseGame");
		
		Hashtable h = new Hashtable();
		h.Add("screenID", GUIManager.GUIType.ObjectObtentionGUI);
		h.Add("objectName", name);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", h);
		
		if(name.Contains("Toy"))
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnToyFound");
		}
	}
	
	public override void DeActivate(bool playerActivation)
	{
		// not usefull for this
	}
	    
	public override Vector2 GetActualInteractivePoint()
	{
		return transform.position;
	}
	
	public override void OnEnter(MovingObject obj)
	{
		if(m_IsEnabled == false || obj.name != "Perso" || m_IsActive || m_ObjectTaken || m_Detected)
		{
			return;
		}
		
		m_IsActive = true;
		m_ActivateInteractionIcon.Activate();
	}
	
	public override void OnExit(MovingObject obj)
	{
		if(m_IsEnabled == false || obj.name != "Perso" || m_IsActive == false)
		{
			return;
		}
		
		m_IsActive = false;
		m_ActivateInteractionIcon.DeActivate();
	}
	
	public override void OnStay(MovingObject obj)
	{
		if(m_IsEnabled == false || obj.name != "Perso" || m_IsActive || m_ObjectTaken || m_Detected)
		{
			return;
		}
		
		m_IsActive = true;
		m_ActivateInteractionIcon.Activate();
	}
	
	public override bool IsActivable()
	{
		return m_IsEnabled && m_ObjectTaken == false;
	}
	
	public void SetDetected(bool detected)
	{
		m_Detected = detected;
	}

	void OnDialogFinished(NotificationCenter.Notification notif)
	{
		int dialogID = (int)notif.data["dialogID"];
		// This runs only after OnHideScreen started this object's dialog and returned with
		// m_IsClicked still set. It completes the pickup as OnHideScreen's direct path does,
		// except that m_IsActive is left unchanged.
		if(m_IsClicked && m_DialogID == dialogID)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnUnPauseGame");
			if(name.Contains("Inv_"))
			{
				Hashtable h = new Hashtable();
				h.Add("itemName", name);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnAddItemToInventory", h);
			}
			
			m_IsClicked = false;
			
			if(name.Contains("Toy"))
			{
				gameObject.SetActive(false);
				m_AnimatedObject.SetActive(false);
			}
			else if(name.Contains("Inv_Drop"))
			{
				// An Inv_Drop item is reset to untaken and deactivated, with its renderer
				// re-enabled so it shows when activated again.
				renderer.enabled = true;
				gameObject.SetActive(false);
				m_ObjectTaken = false;

			}
		}
	}

	void OnHideScreen(NotificationCenter.Notification notif)
	{
		if(m_IsClicked)
		{
			GUIManager.GUIType guiType = (GUIManager.GUIType)notif.data["screenID"];
			if(guiType == GUIManager.GUIType.ObjectObtentionGUI)
			{
				// The dialog is requested whenever m_DialogID is not 0 and this object has not
				// requested it before. The method then returns with m_IsClicked still set, so that
				// OnDialogFinished completes the pickup.
				if(m_DialogID != 0 && m_WasActivated == false)
				{
					// toys can only activate the dialog once (triggered globally)
					if(!name.Contains("Toy") || !GameSession.m_ToyDialogTriggered)
					{
						// GameSession.m_ToyDialogTriggered is shared by all toys: the first toy to
						// reach here sets it, and later toys fall through to the direct finish
						// below.
						if(name.Contains("Toy"))
						{
							GameSession.m_ToyDialogTriggered = true;
						}
						
						Hashtable h = new Hashtable();
						h.Add("dialogID", m_DialogID);
						NotificationCenter.DefaultCenter.PostNotification(this, "OnActivateDialog", h);
						h.Clear();
						h.Add("screenID", GUIManager.GUIType.InventoryGUI);
						NotificationCenter.DefaultCenter.PostNotification(this, "OnDeActivateScreen", h);
						m_WasActivated = true;
						return;
					}
				}
				
				NotificationCenter.DefaultCenter.PostNotification(this, "OnUnPauseGame");
				if(name.Contains("Inv_"))
				{
					Hashtable h = new Hashtable();
					h.Add("itemName", name);
					NotificationCenter.DefaultCenter.PostNotification(this, "OnAddItemToInventory", h);
				}
				
				m_IsActive = false;
				m_IsClicked = false;
				
				if(name.Contains("Toy"))
				{
					gameObject.SetActive(false);
					m_AnimatedObject.SetActive(false);
				}
				else if(name.Contains("Inv_Drop"))
				{
					renderer.enabled = true;
					gameObject.SetActive(false);
					m_ObjectTaken = false;
				}
				
				if(name == "Inv_Donut" ||
					name == "Inv_RadioactiveDonut" ||
					name == "Inv_LaxativeDonut")
				{
					Hashtable h = new Hashtable();
					h.Add("donutTransform", transform);
					NotificationCenter.DefaultCenter.PostNotification(this, "OnRemoveDonut", h);
				}
			}
		}
	}

	void OnDonutDetected(NotificationCenter.Notification notif)
	{
		GameObject donut = (GameObject)notif.data["donut"];
		// Every donut receives this notification, so only the one matching the sent GameObject
		// reacts. It hides its icon, and m_Detected stops OnEnter and OnStay from showing the icon
		// again.
		if(donut == gameObject)
		{
			m_Detected = true;
			m_IsActive = false;
			m_ActivateInteractionIcon.DeActivate();
		}
	}

	public void SaveInitialState()
	{
		m_DynamicSave.AddStateObject(this);
	}
	
	public void SaveState(Vector3 playerPos, Vector3 cameraPos)
	{
		// The State is created once and reused, so later snapshots overwrite the same instance.
		if(m_PreviousState == null)
		{
			m_PreviousState = new State();
		}
		
		m_PreviousState.m_ObjectTaken = m_ObjectTaken;
	}

	public void ResetToInitialState()
	{
		if(m_AnimatedObject != null)
		{
			m_AnimatedObject.renderer.enabled = true;
		}
		else
		{
			renderer.enabled = true;
		}
		if(m_OffVersion != null)
		{
			m_OffVersion.SetActive(false);
		}

		// Occluders and colliders are restored only if Activate turned them off, which is why this
		// runs before m_ObjectTaken is cleared.
		if(m_Item && m_ObjectTaken && m_OffVersion == null)
		{
			m_Item.ActivateOccluders(true);
			m_Item.ActivateCollider(true);
		}

		m_ObjectTaken = false;
		m_Detected = false;
		m_IsClicked = false;
		
		m_ActivateInteractionIcon.DeActivate();
		
		m_IsActive = false;
		
		OnEnableInteractions();
	}

	public void ResetToPreviousState()
	{
		if(m_Item && m_ObjectTaken && m_OffVersion == null)
		{
			m_Item.ActivateOccluders(true);
			m_Item.ActivateCollider(true);
		}
		
		// Inv_Drop items keep their current taken flag instead of the snapshot, since they reset
		// themselves to untaken after pickup.
		if(name.Contains("Inv_Drop") == false)
		{
			// This needs SaveState to have run, because m_PreviousState is created there.
			m_ObjectTaken = m_PreviousState.m_ObjectTaken;
		}
		
		m_Detected = false;
		m_IsClicked = false;
		
		// The object is shown again only if it is untaken after the restore.
		if(m_ObjectTaken == false)
		{
			if(m_AnimatedObject != null)
			{
				m_AnimatedObject.renderer.enabled = true;
			}
			else
			{
				renderer.enabled = true;
			}
			if(m_OffVersion != null)
			{
				m_OffVersion.SetActive(false);
			}
		}
		
		m_ActivateInteractionIcon.DeActivate();

		m_IsActive = false;
		
		OnEnableInteractions();
	}

	private class State
	{
		public bool m_ObjectTaken;
	}
}
