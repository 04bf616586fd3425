/*
 * A PNJ that sees through hiding places and can be killed.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Characters/CyborgScientist")]
public class CyborgScientist : MonoBehaviour
{
	public bool IsKilled()
	{
		throw new System.NotImplementedException();
	}
}
