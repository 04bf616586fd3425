/*
 * An object whose state DynamicSave snapshots at checkpoints and restores when the player retries
 * the level or goes back to the last checkpoint.
 */
using UnityEngine;

public interface IStateObject
{
	/// <summary>Keep the current state as the checkpoint state.</summary>
	void SaveState(Vector3 playerPos, Vector3 cameraPos);

	/// <summary>Go back to the state at the start of the level.</summary>
	void ResetToInitialState();

	/// <summary>Go back to the state kept at the last checkpoint.</summary>
	void ResetToPreviousState();
}
