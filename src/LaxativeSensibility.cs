/*
 * A PNJ that runs to the toilet after a laxative donut.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Characters/LaxativeSensibility")]
public class LaxativeSensibility : MonoBehaviour
{
	private bool m_GoingToToilet = false;

	public bool IsGoingToToilet()
	{
		return m_GoingToToilet;
	}
}
