/*
 * A photocopier that a non-player character uses and that the player can break by using a coffee
 * item on it. While the player is in the zone, OnEnter or OnStay offers the Inv_Coffee item
 * through a notification. Clicking that item calls Activate(true), which marks the machine broken,
 * plays the explosion and broken animations, turns the player toward it and removes the coffee. A
 * non-player activation either shows the copying animation or, once the machine is broken, posts
 * OnBrokenPhotocopierUsed. The broken flag is registered with DynamicSave, snapshotted by
 * SaveState and restored by the reset methods.
 */
using UnityEngine;
using System.Collections;

public class PhotocopierPNJInteraction : InteractionBase, IStateObject 
{

	public GameObject m_AnimatedSprite;
	public GameObject m_BrokenAnimation;
	public GameObject m_ExplosionAnimation;
	
	public DynamicSave m_DynamicSave;

	/// <summary>
	/// Set by a player activation and cleared by ResetToInitialState or restored by
	/// ResetToPreviousState. While set, it blocks further breaking and the coffee offer.
	/// </summary>
	bool m_IsBroken;
	
	MovingObject m_Player;
	
	private State m_PreviousState;

	public override void Start()
	{
		m_AnimatedSprite.renderer.enabled = false;
		if(m_ExplosionAnimation != null)
		{
			m_ExplosionAnimation.SetActive(false);
		}
		if(m_BrokenAnimation != null)
		{
			m_BrokenAnimation.SetActive(false);
		}
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnInventoryItemClicked");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnGameOver");
		if(m_DynamicSave == null)
		{
			m_DynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
		}
		
		SaveInitialState();
		
		// Update is empty, so the component is disabled; zone events come from InteractiveObject
		// calling OnEnter, OnStay and OnExit.
		enabled = false;
	}
	
	public override void Update()
	{
	}
	
	public override void Activate(bool playerActivation, bool bladeActivation = false)
	{
		if(playerActivation)
		{
			if(m_IsBroken)
			{
				return;
			}

			m_IsBroken = true;

			if(m_ExplosionAnimation != null)
			{
				m_ExplosionAnimation.SetActive(true);
				
				tk2dAnimatedSprite anim = m_ExplosionAnimation.GetComponent<tk2dAnimatedSprite>();
				// Restarts the current clip from frame 0; OnExplosionComplete hides the explosion
				// when the clip ends.
				anim.Play(anim.CurrentClip, 0);
				anim.animationCompleteDelegate = OnExplosionComplete;
			}
			
			if(m_BrokenAnimation != null)
			{
				m_BrokenAnimation.SetActive(true);
			}
			
			if(!bladeActivation)
			{
				// This branch uses m_Player, which is assigned only in OnEnter or OnStay.
				Vector3 photoCopierPosition = renderer.bounds.center;
				Vector3 dir = photoCopierPosition - m_Player.transform.position;
				
				// Vector3.Angle gives only 0 to 180 degrees, so directions with positive x are
				// mirrored to cover a full turn measured from down. A photocopier straight to the
				// right gives 90, which becomes 270; one straight to the left stays at 90.
				float angle = Vector3.Angle(dir, Vector3.down);
				if(dir.x > 0)
				{
					angle = 360 - angle;
				}
				m_Player.PlayGenericAction(angle, null);
			}
			
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_SHORT_CIRCUIT, false);
		}
		else
		{
			if(m_IsBroken)
			{
				Hashtable h = new Hashtable();
				h.Add("photocopier", this);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnBrokenPhotocopierUsed", h);
			}
			else
			{
				if(m_AnimatedSprite != null)
				{
					m_AnimatedSprite.renderer.enabled = true;
					SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_PNJ_PHOTOCOPIER, true);
				}
			}
		}
	}
	
	public override void DeActivate(bool playerActivation)
	{
		// this is for the pnj
		if(playerActivation == false)
		{
			if(m_AnimatedSprite != null)
			{
				m_AnimatedSprite.renderer.enabled = false;
			}
		}

		SoundHelper.StopFXSound(this);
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
		if(m_IsEnabled == false || m_IsActive || m_IsBroken || obj.name != "Perso")
		{
			return;
		}
		
		m_IsActive = true;

		m_Player = obj;
		
		Hashtable h = new Hashtable();
		h.Add("itemName", "Inv_Coffee");
		NotificationCenter.DefaultCenter.PostNotification(this, "OnActivateInventoryItem", h);
	}
	
	public override void OnExit(MovingObject obj)
	{
		if(m_IsEnabled == false || m_IsActive == false || obj.name != "Perso")
		{
			return;
		}
		
		m_IsActive = false;
		
		Hashtable h = new Hashtable();
		h.Add("itemName", "Inv_Coffee");
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDeactivateInventoryItem", h);
	}
	
	public override void OnStay(MovingObject obj)
	{
		// OnStay repeats the OnEnter test, so the coffee is offered again when the player is still
		// inside after m_IsActive has been cleared, for example by a reset.
		if(m_IsEnabled == false || m_IsActive || m_IsBroken || obj.name != "Perso")
		{
			return;
		}
		
		m_IsActive = true;
		
		m_Player = obj;
		
		Hashtable h = new Hashtable();
		h.Add("itemName", "Inv_Coffee");
		NotificationCenter.DefaultCenter.PostNotification(this, "OnActivateInventoryItem", h);
	}

	void OnInventoryItemClicked(NotificationCenter.Notification notif)
	{
		// m_IsActive is true only while the player is in the zone, so a coffee click made
		// elsewhere is ignored.
		if(m_IsEnabled == false || m_IsActive == false)
		{
			return;
		}
		
		string itemName = (string)notif.data["itemName"];
		if(itemName == "Inv_Coffee")
		{
			Activate(true);
			Hashtable h = new Hashtable();
			h.Add("itemName", "Inv_Coffee");
			NotificationCenter.DefaultCenter.PostNotification(this, "OnRemoveItemFromInventory", h);
		}
	}
	
	void OnExplosionComplete(tk2dAnimatedSprite sprite, int clipId)
	{
		tk2dAnimatedSprite anim = m_ExplosionAnimation.GetComponent<tk2dAnimatedSprite>();
		anim.animationCompleteDelegate = null;
		m_ExplosionAnimation.SetActive(false);
	}
	
	void OnGameOver()
	{
		SoundHelper.StopFXSound(this);
	}

	public void SaveInitialState()
	{
		m_DynamicSave.AddStateObject(this);
	}
	
	public void SaveState(Vector3 playerPos, Vector3 cameraPos)
	{
		// Only the broken flag is kept. ResetToPreviousState reads this snapshot, so SaveState
		// must run before it.
		m_PreviousState = new State();
		
		m_PreviousState.m_IsBroken = m_IsBroken;
	}

	public void ResetToInitialState()
	{
		if(m_AnimatedSprite != null)
		{
			m_AnimatedSprite.renderer.enabled = false;
		}
		m_IsBroken = false;
		
		if(m_ExplosionAnimation != null)
		{
			m_ExplosionAnimation.SetActive(false);
		}
		if(m_BrokenAnimation != null)
		{
			m_BrokenAnimation.SetActive(false);
		}
		
		m_IsActive = false;
		
		OnEnableInteractions();
	}

	public void ResetToPreviousState()
	{
		if(m_AnimatedSprite != null)
		{
			m_AnimatedSprite.renderer.enabled = false;
		}
		
		m_IsBroken = m_PreviousState.m_IsBroken;
		
		if(m_ExplosionAnimation != null)
		{
			m_ExplosionAnimation.SetActive(false);
		}
		
		if(m_IsBroken && m_BrokenAnimation != null)
		{
			m_BrokenAnimation.SetActive(true);
		}
		else if(m_IsBroken == false && m_BrokenAnimation != null)
		{
			m_BrokenAnimation.SetActive(false);
		}

		m_IsActive = false;
		
		OnEnableInteractions();
	}

	/// <summary>
	/// Snapshot written by SaveState and read by ResetToPreviousState.
	/// </summary>
	private class State
	{
		public bool m_IsBroken;
	}
}
