/*
 * Common base for area triggers. It tracks whether the trigger has fired and whether the player is
 * inside, and registers with DynamicSave so its state can be saved and restored. Start registers
 * the trigger and then disables the component, so subclasses cannot rely on Update. SaveState
 * keeps only the fired flag. Both resets clear m_PlayerIn and call the Reset hook for subclass
 * state.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Trigger/TriggerBase")]
public class TriggerBase : MonoBehaviour, IStateObject {

	public DynamicSave m_DynamicSave = null;

	protected bool m_IsActivated = false;
	/// <summary>
	/// Trigger calls Activate or DeActivate every frame, so this flag tracks whether the player is
	/// currently inside.
	/// </summary>
	protected bool m_PlayerIn = false;

	private class State
	{
		public bool m_IsActivated;
	};

	private State m_PreviousState = null;
	
	#region Functions
	
	// Use this for initialization
	public virtual void Start () {

		if (m_DynamicSave == null)
			m_DynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
		SaveInitialState();
		enabled = false;
	}
	
	// Update is called once per frame
	public virtual void Update () {

	}

	public virtual void Activate()
	{
		// Don't need to do that, trigger will automatically deactivate
		m_PlayerIn = true;
	}

	public virtual void DeActivate()
	{
		m_PlayerIn = false;
	}

	protected virtual void Reset()
	{

	}

	public void SaveInitialState()
	{
		m_DynamicSave.AddStateObject(this);
	}
	
	public void SaveState(Vector3 playerPos, Vector3 cameraPos)
	{
		if (m_PreviousState == null)
			m_PreviousState = new State();
		
		m_PreviousState.m_IsActivated = m_IsActivated;
	}

	public void ResetToInitialState()
	{
		m_IsActivated = false;
		m_PlayerIn = false;
		Reset();
	}
	
	public void ResetToPreviousState()
	{
		// SaveState must have run at least once, because m_PreviousState stays null until then.
		m_IsActivated = m_PreviousState.m_IsActivated;
		m_PlayerIn = false;
		Reset();
	}
	
	#endregion
}
