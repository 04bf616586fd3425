/*
 * A distributor; the interactions linked to it are enabled once it has been pushed twice.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Interaction/DistributorInteraction")]
public class DistributorInteraction : InteractionBase
{
	public int GetPushCount()
	{
		throw new System.NotImplementedException();
	}
}
