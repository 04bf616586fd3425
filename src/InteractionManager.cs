/*
 * The player's clicks in the level, asked after the GUI and the camera. A click on an action icon
 * activates what the icon stands for (its interactive object, or a monolog trigger's dialog); a
 * click on an interactive object's collider walks the player to the object's interactive point;
 * any other click walks the player to the nearest free point. While an action icon plays its
 * click, the game is paused or the player cannot move, clicks do nothing; a release that ends a
 * drag of the camera is no click.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Interaction/InteractionManager")]
public class InteractionManager : MonoBehaviour, IInputListener
{
	private List<Collider> m_IconColliders = new List<Collider>();
	private List<Collider> m_InteractionColliders = new List<Collider>();
	private MovingObject m_Player;
	private TimeManager m_TimeManager;
	private Vector3 m_PressPosition;

	void Start()
	{
		m_Player = GameObject.Find("Perso").GetComponent<MovingObject>();
		m_TimeManager = (TimeManager)FindObjectOfType(typeof(TimeManager));
		((InputScheduler)FindObjectOfType(typeof(InputScheduler))).RegisterListener(this);
	}

	/// <summary>
	/// The collider of an icon (IconLoader.InstantiateIcon).
	/// </summary>
	public void AddIconCollider(Collider collider)
	{
		m_IconColliders.Add(collider);
	}

	/// <summary>
	/// The collider of an InteractiveObject's m_InteractiveCollider.
	/// </summary>
	public void AddInteractionCollider(Collider collider)
	{
		m_InteractionColliders.Add(collider);
	}

	// IInputListener
	public int GetPriority()
	{
		return 2;
	}

	public bool ProcessInput()
	{
		Vector3 mouse = InputWrapper.Wrapper.GetMousePosition();
		if (Input.GetMouseButtonDown(0))
			m_PressPosition = mouse;

		if (!InputWrapper.Wrapper.GetMouseClic() || mouse != m_PressPosition || !CanClick())
			return true;

		Ray ray = Camera.main.ScreenPointToRay(mouse);

		Collider col = Raycast(m_IconColliders, ray);
		if (col != null)
		{
			GameObject parent = col.GetComponent<BaseIcon>().GetParent();
			InteractiveObject obj = parent.GetComponent<InteractiveObject>();
			MonologTrigger monolog = parent.GetComponent<MonologTrigger>();
			if (obj != null)
			{
				if (obj.IsActivable())
					obj.Activate(true);
				return true;
			}
			if (monolog != null)
			{
				monolog.DisplayDialog();
				return true;
			}
		}

		col = Raycast(m_InteractionColliders, ray);
		if (col != null)
		{
			foreach (InteractiveObject obj in (InteractiveObject[])FindObjectsOfType(typeof(InteractiveObject)))
			{
				if (obj.m_InteractiveCollider == col.gameObject)
				{
					WalkTo(obj.GetInteractivePoint());
					return true;
				}
			}
		}

		WalkTo((Vector2)ray.origin);
		return true;
	}
	// End IInputListener

	private bool CanClick()
	{
		m_IconColliders.RemoveAll(collider => collider == null);
		foreach (Collider collider in m_IconColliders)
		{
			IconAction icon = collider.GetComponent<IconAction>();
			if (icon != null && icon.gameObject.activeInHierarchy && icon.IsClicked())
				return false;
		}

		return !m_TimeManager.IsPaused() && m_Player.CanMove();
	}

	private Collider Raycast(List<Collider> colliders, Ray ray)
	{
		RaycastHit hit;
		foreach (Collider collider in colliders)
		{
			if (collider != null && collider.Raycast(ray, out hit, 1000.0f))
				return collider;
		}
		return null;
	}

	/// <summary>
	/// Walks the player along the shortest path to the free grid cross nearest to the position.
	/// </summary>
	private void WalkTo(Vector3 position)
	{
		Grid grid = m_Player.GetGrid();
		Vector2 cross;
		if (!grid.SelectNearestFreeCross(position, out cross))
			return;

		GridPath path = grid.ComputePathFinding(grid.WorldToGrid(m_Player.transform.position), cross);
		if (path != null)
		{
			path.Optimize(grid);
			m_Player.Move(path);
		}
	}
}
