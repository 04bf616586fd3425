/*
 * A placed object of a floor: its height above the ground, its flips, its walk collider and
 * its sight occluders.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/Item")]
public class Item : MonoBehaviour
{
	public float m_GroundHeight;	// resting height, 0 = on the ground
	public bool m_HorizontalFlip;
	public bool m_VerticalFlip;

	public void ChangeHeight(float height)
	{
		throw new System.NotImplementedException();
	}

	public Vector2 HorizontalFlipPoint(Vector2 point)
	{
		throw new System.NotImplementedException();
	}

	public Vector2 VerticalFlipPoint(Vector2 point)
	{
		throw new System.NotImplementedException();
	}

	public void ActivateCollider(bool active)
	{
		throw new System.NotImplementedException();
	}

	public void ActivateOccluders(bool active)
	{
		throw new System.NotImplementedException();
	}
}
