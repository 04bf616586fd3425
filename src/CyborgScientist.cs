/*
 * A PNJ that sees through hiding places and can be killed.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Characters/CyborgScientist")]
public class CyborgScientist : MonoBehaviour
{
	private bool m_Killed = false;

	public bool IsKilled()
	{
		return m_Killed;
	}
}
