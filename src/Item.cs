/*
 * A placed object of a floor: its height above the ground, its flips, its collider and, with
 * m_IsOccluder, the occluder its collider makes in the floor's Grid (blocking walking and sight).
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/Item")]
public class Item : MonoBehaviour
{
	public float m_GroundHeight;	// resting height, 0 = on the ground
	public float m_Height;			// current height (the drawing order; nothing is drawn here)
	public bool m_HorizontalFlip;
	public bool m_VerticalFlip;
	public bool m_IsOccluder;		// its BoxCollider or MeshCollider blocks walking and sight
	public RaycastZone m_Zone;		// that occluder, made by the Grid

	void Awake()
	{
		m_Height = m_GroundHeight;
	}

	public void ChangeHeight(float height)
	{
		m_Height = height;
	}

	/// <summary>
	/// A point local to the sprite, mirrored about its anchor as the flipped sprite shows it.
	/// </summary>
	public Vector2 HorizontalFlipPoint(Vector2 point)
	{
		return new Vector2(-point.x, point.y);
	}

	public Vector2 VerticalFlipPoint(Vector2 point)
	{
		return new Vector2(point.x, -point.y);
	}

	public void ActivateCollider(bool active)
	{
		if (collider != null)
		{
			collider.enabled = active;
		}
	}

	/// <summary>
	/// The occluder leaves (false) or enters (true) the floor's Grid.
	/// </summary>
	public void ActivateOccluders(bool active)
	{
		if (m_Zone != null)
		{
			m_Zone.SetActive(active);
		}
	}
}
