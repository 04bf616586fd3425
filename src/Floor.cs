/*
 * Root of one floor of a level. Its children are "PlayerLayer" (the player and the PNJs),
 * "GroundLayer", the Grid, the CameraZoneGroup with its CameraZones, the ShadowManager, and the
 * layers holding the floor's objects (interactive objects two or three levels below the Floor).
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/Floor")]
public class Floor : MonoBehaviour
{
}
