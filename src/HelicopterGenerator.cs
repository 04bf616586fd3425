/*
 * Sends the coloured helicopter robots.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/HelicopterGenerator")]
public class HelicopterGenerator : MonoBehaviour
{
	public enum HelicopterColor
	{
		HELICO_GREEN,
		HELICO_RED,
		HELICO_YELLOW
	}
}
