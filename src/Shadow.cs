/*
 * Draws a shadow under one moving object. It follows the object at a fixed depth while the object
 * is at ground height on this shadow's floor. Otherwise, or once a cyborg owner is killed, it is
 * hidden. SetMovingObject must run before the first Update.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

	private MovingObject m_MovingObject;
	private Item m_ObjectItem;
	private CyborgScientist m_Cyborg;
	private Floor m_Floor;
	private Vector3 m_Position;

	// Update is called once per frame
	void Update () {

		if (m_Cyborg != null && m_Cyborg.IsKilled()) {
			if(renderer.enabled)
				renderer.enabled = false;
		}
		else if (m_ObjectItem.m_GroundHeight == 0f && m_MovingObject.m_CurrentFloor == m_Floor)
		{
			if (!renderer.enabled)
				renderer.enabled = true;

			m_Position = m_ObjectItem.transform.position;
			m_Position.z = -0.5f;
			transform.position = m_Position;
		}
		else if (renderer.enabled)
		{
			renderer.enabled = false;
		}
	}

	public void SetMovingObject(MovingObject obj)
	{
		m_MovingObject = obj;
		m_Cyborg = m_MovingObject.GetComponent<CyborgScientist>();
		m_ObjectItem = m_MovingObject.GetComponent<Item>();
		// The Floor must sit on the grandparent transform, which here is the parent of
		// ShadowManager.
		m_Floor = transform.parent.parent.GetComponent<Floor>();
	}
}
