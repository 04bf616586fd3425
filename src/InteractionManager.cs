/*
 * Dispatches the clicks in the level to the icons and interactive objects registered
 * with it.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Interaction/InteractionManager")]
public class InteractionManager : MonoBehaviour
{
	public void AddIconCollider(Collider collider)
	{
		throw new System.NotImplementedException();
	}

	public void AddInteractionCollider(Collider collider)
	{
		throw new System.NotImplementedException();
	}
}
