/*
 * A PNJ that can be knocked out.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Characters/KnockOut")]
public class KnockOut : MonoBehaviour
{
	public bool IsDizzy()
	{
		throw new System.NotImplementedException();
	}
}
