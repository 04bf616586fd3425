/*
 * An object that falls from a conveyor belt; OnGamePreReset (a game reset, or its subclass when
 * done) puts it back as it was at the start.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/FallingObject")]
public class FallingObject : MonoBehaviour
{
	private Vector3 m_StartPosition;
	private bool m_StartShown;

	public virtual void Start()
	{
		m_StartPosition = transform.position;
		m_StartShown = renderer.enabled;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnGamePreReset");
	}

	protected void OnGamePreReset()
	{
		transform.position = m_StartPosition;
		renderer.enabled = m_StartShown;
	}
}
