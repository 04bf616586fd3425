/*
 * A PNJ that runs to the toilet after a laxative donut.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Characters/LaxativeSensibility")]
public class LaxativeSensibility : MonoBehaviour
{
	public bool IsGoingToToilet()
	{
		throw new System.NotImplementedException();
	}
}
