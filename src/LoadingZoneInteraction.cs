using UnityEngine;

public class LoadingZoneInteraction : InteractionBase, IStateObject 
{
	MovingObject m_Player;
	
	public override void Start ()
	{
		base.Start ();
		
		SaveInitialState();
		
		enabled = false;
	}
	
	public override void Update ()
	{
	}
	
	public override void Activate(bool playerActivation, bool bladeActivation = false)
	{
		m_Player.Stop();
		m_Player.DisableMovingAbility();

		m_Player.transform.position = transform.position + new Vector3(35,27,0);
		
		NotificationCenter.DefaultCenter.PostNotification(this, "OnPlayerStopped");
		
		// Set height to 0
		Item playerItem = m_Player.GetComponent<Item>();
		playerItem.ChangeHeight(0.0f);
		
		m_Player.SetHiddenMode(MovingObject.HiddenMode.LoadingZone);
	}
	
	public override void DeActivate(bool playerActivation)
	{
	}
	    
	public override Vector2 GetActualInteractivePoint()
	{
		InteractiveObject interactive = GetComponent<InteractiveObject>();
		if(interactive != null)
		{
			return interactive.GetInteractivePoint();
		}
		return transform.position;
	}
	
	public override void OnEnter(MovingObject obj)
	{
		if(obj.name != "Perso" || m_IsActive)
		{
			return;
		}

		if(obj.IsHiddenInBox())
		{
			m_IsActive = true;
			
			m_Player = obj;
			Activate(true);
		}
	}
	
	public override void OnExit(MovingObject obj)
	{
		if(obj.name != "Perso" || m_IsActive == false)
		{
			return;
		}
		
		m_IsActive = false;
	}
	
	public override void OnStay(MovingObject obj)
	{
		if(obj.name != "Perso")
		{
			return;
		}
		
		if(m_Player == null && obj.IsHiddenInBox())
		{
			m_IsActive = true;
			m_Player = obj;
			Activate(true);
		}
		else if(m_Player != null && obj.IsHiddenInBox() == false)
		{
			m_IsActive = false;
			m_Player.EnableMovingAbility();
			m_Player = null;
		}
	}

	public bool HasPlayerInside()
	{
		return m_Player != null;
	}
	
	// call this function when the player mode has changed so the player has to leave the loading zone
	public void RemovePlayer()
	{
		m_Player = null;
	}
	
	public void SaveInitialState()
	{
		DynamicSave dynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
		dynamicSave.AddStateObject(this);
	}
	
	// used every time we change floor
	public void SaveState(Vector3 playerPos, Vector3 cameraPos) 
	{
	}
	
	// used to reset to the level beginning (no save data)
	public void ResetToInitialState()
	{
		m_Player = null;
		m_IsActive = false;
		OnEnableInteractions();
	}
	
	// used to reset at the last floor (we died on this floor)
	public void ResetToPreviousState()
	{
		m_Player = null;
		m_IsActive = false;
		OnEnableInteractions();
	}
}
