/*
 * Keeps the donuts lying in the level and which PNJ went for each.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Game/DonutsManager")]
public class DonutsManager : MonoBehaviour
{
	// Not serializable: SecurityAgent.m_DonutTarget must start null.
	public class Donut
	{
		public Transform m_DonutTransform;
		public GameObject m_PNJ;		// the PNJ going for it, null when free
	}

	public List<Donut> GetDonutList()
	{
		throw new System.NotImplementedException();
	}
}
