/*
 * A stopped robot, repaired with the drop of its colour.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/BrokenRobot")]
public class BrokenRobot : MonoBehaviour
{
	public HelicopterGenerator.HelicopterColor m_Color;

	public HelicopterGenerator.HelicopterColor GetColor()
	{
		return m_Color;
	}
}
