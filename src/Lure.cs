/*
 * Marks an object as a lure for the security scanners.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/Lure")]
public class Lure : MonoBehaviour
{
}
