/*
 * A stopped robot, repaired with the drop of its colour.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/BrokenRobot")]
public class BrokenRobot : MonoBehaviour
{
	public HelicopterGenerator.HelicopterColor GetColor()
	{
		throw new System.NotImplementedException();
	}
}
