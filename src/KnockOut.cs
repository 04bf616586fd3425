/*
 * A PNJ that can be knocked out.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Characters/KnockOut")]
public class KnockOut : MonoBehaviour
{
	private bool m_Dizzy = false;

	public bool IsDizzy()
	{
		return m_Dizzy;
	}
}
