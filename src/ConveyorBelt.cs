/*
 * A conveyor belt carrying moving objects; m_ID names it in its notifications.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/ConveyorBelt")]
public class ConveyorBelt : MonoBehaviour
{
	public int m_ID;
}
