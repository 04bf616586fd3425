/*
 * Hands each frame's input to the registered listeners, lowest priority value first, and stops at
 * the first one that returns false (the GUI keeps a click from the camera that way). Listeners are
 * components: destroyed ones are forgotten.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Input/InputScheduler")]
public class InputScheduler : MonoBehaviour
{
	private List<IInputListener> m_Listeners = new List<IInputListener>();

	public void RegisterListener(IInputListener listener)
	{
		if (m_Listeners.Contains(listener))
			return;

		m_Listeners.Add(listener);
		m_Listeners.Sort((a, b) => a.GetPriority().CompareTo(b.GetPriority()));
	}

	private void Update()
	{
		m_Listeners.RemoveAll(listener => (Object)listener == null);

		for (int i = 0; i < m_Listeners.Count; i++)
		{
			if (!m_Listeners[i].ProcessInput())
				break;
		}
	}
}
