/*
 * Data holder: a list of Vector3 points plus two integer step counters.
 */
using UnityEngine;
using System.Collections.Generic;

internal class BossPath
{
	public int					m_Step;
	public int					m_StepPickUp;
	public List<Vector3>		m_Points = new List<Vector3>();
}
