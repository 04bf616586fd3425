/*
 * Keeps a list of IStateObject instances and drives them from game notifications. A checkpoint
 * notification makes each object save its state with the player and camera positions. Loading a
 * checkpoint rolls each object back to that saved state, and retrying the level rolls each back to
 * its initial state. Each reset posts OnGamePreReset before the objects run and a completion
 * notification after them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Save/DynamicSave")]
public class DynamicSave : MonoBehaviour
{
	/// <summary>
	/// Objects are called in the order they were added, and the same object added twice is called
	/// twice.
	/// </summary>
	private List<IStateObject>	m_StateObjects;

	//-----------------------------------------------------
	private void Awake()
	{
		m_StateObjects = new List<IStateObject>();
		enabled = false;

		// Each registered name matches a private method of this class with the same name.
		NotificationCenter.DefaultCenter.AddObserver( this, "OnRetryLevel" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnCheckPoint" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnLoadCheckPoint" );
	}

	//-----------------------------------------------------
	public void AddStateObject( IStateObject obj )
	{
		m_StateObjects.Add( obj );
	}


	//-----------------------------------------------------
	public void RemoveStateObject( IStateObject obj )
	{
		m_StateObjects.Remove( obj );
	}


	//-----------------------------------------------------
	public void SaveState( Vector3 playerPos, Vector3 cameraPos )
	{
		// State objects must not be added or removed while this list is being walked, since
		// changing a List inside foreach throws.
		foreach( IStateObject obj in m_StateObjects )
		{
			obj.SaveState( playerPos, cameraPos );
		}
	}

	
	//-----------------------------------------------------
	public void ResetToInitialState()
	{
		NotificationCenter.DefaultCenter.PostNotification( this, "OnGamePreReset" );
		
		foreach( IStateObject obj in m_StateObjects )
		{
			obj.ResetToInitialState();
		}

		NotificationCenter.DefaultCenter.PostNotification( this, "OnGameResetToInitialState" );
	}


	//-----------------------------------------------------
	public void ResetToPreviousState()
	{
		NotificationCenter.DefaultCenter.PostNotification( this, "OnGamePreReset" );

		foreach( IStateObject obj in m_StateObjects )
		{
			obj.ResetToPreviousState();
		}

		NotificationCenter.DefaultCenter.PostNotification( this, "OnGameResetToPreviousState" );
	}
	

	//-----------------------------------------------------
	private void OnRetryLevel()
	{
		ResetToInitialState();
	}


	//-----------------------------------------------------
	private void OnCheckPoint( NotificationCenter.Notification notif )
	{
		Hashtable data = notif.data;
		// Both keys must be present and hold Vector3 values, because a missing key yields null and
		// unboxing null to Vector3 throws.
		Vector3 playerPos = (Vector3) data[ "playerPosition" ];
		Vector3 cameraPos = (Vector3) data[ "cameraPosition" ];

		SaveState( playerPos, cameraPos );
	}
	

	//-----------------------------------------------------
	private void OnLoadCheckPoint()
	{
		ResetToPreviousState();
	}
}
