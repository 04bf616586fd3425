/*
 * An object that falls from a conveyor belt; OnGamePreReset puts it back.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/FallingObject")]
public class FallingObject : MonoBehaviour
{
	public virtual void Start()
	{
		throw new System.NotImplementedException();
	}

	protected void OnGamePreReset()
	{
		throw new System.NotImplementedException();
	}
}
