/*
 * Tracks which moving objects stand inside a rectangular world-space zone around a sprite and
 * forwards enter, stay and exit events to the InteractionBase component on the same object. Awake
 * looks for the floor, and when one is found, ProcessInteractionInfos reads the interactive point
 * and zone from the tk2d sprite definition, applies the item's flips, moves them into world space
 * and picks up the InteractionBase. Start then replaces the point with the one the interaction
 * reports and builds the list of moving objects, which notifications keep current. Move and MoveTo
 * shift the cached zone and point, because Update only tests these cached values and they are not
 * recomputed from the transform.
 */
using System;
using UnityEngine;

using System.Collections.Generic;

[AddComponentMenu("Scripts/Interaction/InteractiveObject")]
public class InteractiveObject : MonoBehaviour
{
	public int m_CorrectedHeight;
	public GameObject m_InteractiveCollider;
	
	public Vector3 m_InteractivePosition;
	Vector2 m_InteractivePoint;
	bool m_HasInteractiveZone;
	Vector2 m_InteractiveZoneMin;
	Vector2 m_InteractiveZoneMax;
	public InteractionManager m_InteractionManager;
	
	public Floor m_Floor;
	public Item m_Item;
	
	InteractionBase m_Interaction;
	MovingObject m_Player;
	List<MovingObject> m_MovingObjects;

	/// <summary>
	/// Objects currently counted as inside the zone: an object gets OnEnter when it is added,
	/// OnStay each frame while it remains, and OnExit when it is removed.
	/// </summary>
	private List<MovingObject> m_ObjectsInside = new List<MovingObject>();
	
	void Awake()
	{
		if(m_InteractionManager == null)
		{
			m_InteractionManager = (InteractionManager)FindObjectOfType(typeof(InteractionManager));
		}
		// The Floor is looked up on the grandparent first, then on the great-grandparent, so the
		// object can sit two or three levels below its floor.
		if(m_Floor == null && transform.parent != null && transform.parent.parent != null)
		{
			m_Floor = transform.parent.parent.GetComponent<Floor>();
		}
		if(m_Floor == null && transform.parent != null && transform.parent.parent != null && transform.parent.parent.parent != null)
		{
			m_Floor = transform.parent.parent.parent.GetComponent<Floor>();
		}
		if(m_Item == null)
		{
			m_Item = GetComponent<Item>();
		}
		// Without a floor, ProcessInteractionInfos does not run, so m_Interaction stays null.
		// Start then logs it, and Update does nothing for this object.
		if(m_Floor != null)
		{
			ProcessInteractionInfos();
		}
		m_Player = GameObject.Find("Perso").GetComponent<MovingObject>();
	}

	void OnLevelWasLoaded(int level)
	{
	
	}
	
	void Start ()
	{
		if(m_Interaction != null)
		{
			// Start runs after Awake, so this overwrites the point computed in
			// ProcessInteractionInfos with whatever the interaction reports. Some interactions
			// return GetInteractivePoint here, which is that same value.
			m_InteractivePoint = m_Interaction.GetActualInteractivePoint();
		}
		else
		{
			Debug.Log("Interaction Null " + name);
		}
		m_MovingObjects = new List<MovingObject>((MovingObject[]) FindObjectsOfType(typeof(MovingObject)));
		// Observers are added after m_MovingObjects is built, because both handlers write to that
		// list.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMovingObjectCreated");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMovingObjectRemoved");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_Interaction == null)
		{
			return;
		}
		
		if(m_HasInteractiveZone)
		{
			foreach(MovingObject obj in m_MovingObjects)
			{
				// Only objects on this object's floor are tested; objects on other floors are
				// neither entered nor exited.
				if(obj.m_CurrentFloor != m_Floor)
				{
					continue;
				}

				// If it's not the player and the interaction is not with a PNJ
			 	if(obj != m_Player && m_Interaction.IsInteractiveWithPNJ() == false)
				{
					continue;
				}

				if(m_ObjectsInside.Contains(obj))
				{
					// The bounds are inclusive: a position exactly on Min or Max counts as inside,
					// both here and in the entry test below.
					if(obj.transform.position.x < m_InteractiveZoneMin.x || obj.transform.position.x > m_InteractiveZoneMax.x || 
					   obj.transform.position.y < m_InteractiveZoneMin.y || obj.transform.position.y > m_InteractiveZoneMax.y)
					{
						m_ObjectsInside.Remove(obj);
						if(m_Interaction)
						{
							m_Interaction.OnExit(obj);
						}
					}
					else
					{
						if(m_Interaction)
						{
							m_Interaction.OnStay(obj);
						}
					}
				}
				else if(obj.transform.position.x >= m_InteractiveZoneMin.x && obj.transform.position.x <= m_InteractiveZoneMax.x && 
				        obj.transform.position.y >= m_InteractiveZoneMin.y && obj.transform.position.y <= m_InteractiveZoneMax.y)
				{
					m_ObjectsInside.Add(obj);
					if(m_Interaction)
					{
						m_Interaction.OnEnter(obj);
					}
				}
			}
		}
	}
	
	public Vector2 GetInteractivePoint()
	{
		return m_InteractivePoint;
	}
	
	public void Activate(bool playerActivation)
	{
		if(m_Interaction != null)
		{
			m_Interaction.Activate(playerActivation);
		}
	}
	
	public void DeActivate(bool playerActivation)
	{
		if(m_Interaction != null)
		{
			m_Interaction.DeActivate(playerActivation);
		}
	}
	
	public void Move(Vector3 offset)
	{
		// The cast drops offset.z, so only the 2D zone and point follow the move.
		m_InteractiveZoneMin += (Vector2)offset;
		m_InteractiveZoneMax += (Vector2)offset;
		m_InteractivePoint += (Vector2)offset;
	}
	
	public bool IsActivable()
	{
		if(m_Interaction != null)
		{
			return m_Interaction.IsActivable();
		}
		return false;
	}
	
	public void ProcessInteractionInfos()
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		tk2dSpriteDefinition spriteDefinition = sprite.collection.spriteDefinitions[sprite.spriteId];
		
		
		m_InteractivePoint = spriteDefinition.interactivePoint;
		
		// horizontal flip
		if(m_Item != null && m_Item.m_HorizontalFlip)
		{
			m_InteractivePoint = m_Item.HorizontalFlipPoint(m_InteractivePoint);
		}
		
		// vertical flip
		if(m_Item != null && m_Item.m_VerticalFlip)
		{
			m_InteractivePoint = m_Item.VerticalFlipPoint(m_InteractivePoint);
		}
		
		// Flips are applied while the point is still relative to the sprite, before it is
		// translated into world space.
		m_InteractivePoint += (Vector2)transform.position;

		if(spriteDefinition.interactiveZoneType == tk2dSpriteDefinition.InteractiveZoneType.Set)
		{
			m_HasInteractiveZone = true;
			m_InteractiveZoneMin = spriteDefinition.interactiveZoneMin;
			m_InteractiveZoneMax = spriteDefinition.interactiveZoneMax;
			
			// horizontal flip
			if(m_Item != null && m_Item.m_HorizontalFlip)
			{
				m_InteractiveZoneMin = m_Item.HorizontalFlipPoint(m_InteractiveZoneMin);
				m_InteractiveZoneMax = m_Item.HorizontalFlipPoint(m_InteractiveZoneMax);
				// A flip can reverse which edge is the smaller one, so the x values of Min and Max
				// are swapped to keep Min below Max for the range tests in Update.
				float tmp = m_InteractiveZoneMin.x;
				m_InteractiveZoneMin.x = m_InteractiveZoneMax.x;
				m_InteractiveZoneMax.x = tmp;
			}
			
			// vertical flip
			if(m_Item != null && m_Item.m_VerticalFlip)
			{
				m_InteractiveZoneMin = m_Item.VerticalFlipPoint(m_InteractiveZoneMin);
				m_InteractiveZoneMax = m_Item.VerticalFlipPoint(m_InteractiveZoneMax);
				float tmp = m_InteractiveZoneMin.y;
				m_InteractiveZoneMin.y = m_InteractiveZoneMax.y;
				m_InteractiveZoneMax.y = tmp;
			}
			
			m_InteractiveZoneMin += (Vector2)transform.position;
			m_InteractiveZoneMax += (Vector2)transform.position;
		}
		
		// The interaction is fetched here rather than in Start, so it is found only when Awake
		// located a floor.
		m_Interaction = GetComponent<InteractionBase>();
		
		if(m_InteractiveCollider != null)
		{
			if(m_InteractiveCollider.collider != null)
			{
				m_InteractionManager.AddInteractionCollider(m_InteractiveCollider.collider);
			}
			else
			{
				Debug.LogWarning("No interactive collider on " + name);
			}
		}
	}
	
	public void MoveTo(Vector3 pos)
	{
		// offsetPos is the old position minus the new one, so subtracting it moves the cached
		// values by new minus old. For example, moving from x 10 to x 15 gives offsetPos.x of -5,
		// and Min.x grows by 5.
		Vector3 offsetPos = transform.position - pos;
		m_InteractiveZoneMin -= (Vector2)offsetPos;
		m_InteractiveZoneMax -= (Vector2)offsetPos;
		m_InteractivePoint -= (Vector2)offsetPos;
		transform.position = pos;
		Item item = GetComponent<Item>();
		item.ChangeHeight(0.0f);
	}
	
	void OnMovingObjectCreated(NotificationCenter.Notification notif)
	{
		MovingObject obj = (MovingObject)notif.data["object"];
		m_MovingObjects.Add(obj);
	}
	
	void OnMovingObjectRemoved(NotificationCenter.Notification notif)
	{
		MovingObject obj = (MovingObject)notif.data["object"];
		if(m_MovingObjects.Contains(obj))
		{
			m_MovingObjects.Remove(obj);
		}
	}
}
