/*
 * A distributor; the interactions linked to it are enabled once it has been pushed twice.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Interaction/DistributorInteraction")]
public class DistributorInteraction : InteractionBase
{
	private int m_PushCount = 0;

	public override void Activate(bool playerActivation, bool bladeActivation = false)
	{
		if (playerActivation)
		{
			m_PushCount++;
		}
	}

	public int GetPushCount()
	{
		return m_PushCount;
	}
}
