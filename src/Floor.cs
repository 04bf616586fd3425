/*
 * Root of one floor of a level. It holds the "PlayerLayer" and "GroundLayer" children, the
 * CameraZoneGroup, the Grid and the floor's objects.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/Floor")]
public class Floor : MonoBehaviour
{
}
