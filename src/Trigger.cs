/*
 * While the player is on this trigger's floor, checks each frame whether the player's x and y lie
 * inside the collider bounds. It calls Activate or DeActivate on the TriggerBase of this object. Z
 * is ignored.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Trigger/Trigger")]
public class Trigger : MonoBehaviour {

	public Floor m_Floor;
	public MovingObject m_Player;

	private Bounds m_Bounds;
	// Use this for initialization
	public virtual void Start () {
		
		if (m_Player == null)
			m_Player = (GameObject.Find("Perso")).GetComponent<MovingObject>();
		// Bounds are read only once, so later collider moves do not shift the area.
		m_Bounds = collider.bounds;
	}

	// Update is called once per frame
	void Update () {
	
		if (m_Player.m_CurrentFloor == m_Floor)
		{
			TriggerBase trigger = GetComponent<TriggerBase>();
			if (trigger != null)
			{
				Vector3 playerPos = m_Player.transform.position;
				if (playerPos.x >= m_Bounds.min.x && playerPos.x <= m_Bounds.max.x &&
				    playerPos.y >= m_Bounds.min.y && playerPos.y <= m_Bounds.max.y)
				{
					trigger.Activate();
				}
				else
				{
					trigger.DeActivate();
				}
			}
		}
	}
}
