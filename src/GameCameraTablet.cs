using UnityEngine;

/*----------------------------------------------------------------------------------------------
  This class is an implementation of the game camera. It should be used for tablets platform.
  The camera is moving between the grid of the screen to insure a discret motion
----------------------------------------------------------------------------------------------*/
[AddComponentMenu("Scripts/Camera/GameCameraTablet")]
public class GameCameraTablet : GameCameraBase
{
	Vector2			m_SubPixelMovement = new Vector2();
	bool			m_GamePaused = false;

	/* Component initialization */
	public override void Awake()
	{
		// Enable
		enabled = true;

		// Wake up super class
		base.Awake();

		// If the PC version was enabled, delete it
		GameCameraPC pc = GetComponent<GameCameraPC>();
		if (pc != null)
			Destroy(pc);
	}

	public override void Start()
	{
		base.Start();

		NotificationCenter.DefaultCenter.AddObserver(this, "OnPauseGame");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnUnPauseGame");
	}

	/* Update camera Postition */
	public override bool ProcessInput()
	{
		Vector2 direction = Vector2.zero;
		bool slowMovement = false;

		/* Handle motion from the mouse */
		if (!m_GameManager.IsInCutscene() && !m_IsLocked)
		{
			if (!m_GamePaused)
			{
				// Process mouse motion
				direction = -InputWrapper.Wrapper.GetMouseDisplacement();
				if (direction.sqrMagnitude != 0)
				{
					slowMovement = true;
				}
			}
		}
		else if (m_IsLocked && m_LockedTarget != null)
		{
			// Locked onto the target
			Vector3 playerPos = m_LockedTarget.position;
			playerPos.x -= m_ScaledResolution.x / 2;
			playerPos.y -= m_ScaledResolution.y / 2;

			direction = (Vector2)(playerPos - transform.position);
		}

		Vector2 movement = direction;
		movement += Shake();

		// Process movement, iteract if needed
		if (m_CurrentZone != null)
		{
			movement = ProcessZoneCollision(movement);
		}
		transform.position += new Vector3(movement.x, movement.y, 0);
		RoundPosition(movement);

		// Update background
		UpdateBackground();

		// Check if the camera is still inside the zone
		if (m_CurrentZone != null)
		{
			CheckInsideZone();
		}

		return !slowMovement;
	}

	private void OnPauseGame()
	{
		m_GamePaused = true;
	}
	private void OnUnPauseGame()
	{
		m_GamePaused = false;
	}

	/* Draw the camera frame at the camera position. Should only be used for testing purpose */
	void OnDrawGizmos()
	{
		tk2dCamera tkCamera = GetComponent<tk2dCamera>();
		float scaledResolutionX = tkCamera.ScaledResolution.x;
		float scaledResolutionY = tkCamera.ScaledResolution.y;

		Gizmos.color = Color.white;

		Gizmos.DrawLine(transform.position, transform.position + Vector3.right * scaledResolutionX);
		Gizmos.DrawLine(transform.position, transform.position + Vector3.up * scaledResolutionY);

		Gizmos.DrawLine(transform.position + Vector3.right * scaledResolutionX,
						transform.position + Vector3.right * scaledResolutionX +
						Vector3.up * scaledResolutionY);
		Gizmos.DrawLine(transform.position + Vector3.up * scaledResolutionY,
						transform.position + Vector3.right * scaledResolutionX +
						Vector3.up * scaledResolutionY);
	}
}
