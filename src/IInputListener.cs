/*
 * A component that handles input when the InputScheduler asks it, once a frame.
 */
using UnityEngine;

public interface IInputListener
{
	/// <summary>Lower values are asked first.</summary>
	int GetPriority();

	/// <summary>Handle this frame's input; false keeps it from the listeners after this one.</summary>
	bool ProcessInput();
}
