using UnityEngine;

/*----------------------------------------------------------------------------------------------
  This class is an implementation of the game camera. It should be used for computers platform.
  Keyboard buttons allow continuous movement of the camera on screen.
  ----------------------------------------------------------------------------------------------*/
[AddComponentMenu("Scripts/Camera/GameCameraPC")]
public class GameCameraPC : GameCameraBase
{
	Vector2			m_SubPixelMovement = new Vector2();

	/* Component initialization */
	public override void Awake()
	{
		// Disable
		enabled = false;
	}

	public override void Start()
	{
	}

	/* Update camera Postition */
	public override bool ProcessInput()
	{
		Vector2 direction = Vector2.zero;
		float speed = m_Speed;

		/* Handle motion from the keyboard */
		if (!m_GameManager.IsInCutscene() && !m_IsLocked)
		{
			if (InputWrapper.Wrapper.GetCameraRightButton())
				direction.x = 1;
			if (InputWrapper.Wrapper.GetCameraLeftButton())
				direction.x = -1;
			if (InputWrapper.Wrapper.GetCameraUpButton())
				direction.y = 1;
			if (InputWrapper.Wrapper.GetCameraDownButton())
				direction.y = -1;
		}
		else if (m_IsLocked && m_LockedTarget != null)
		{
			speed = m_SpeedLocked;

			Vector3 playerPos = m_LockedTarget.position;
			playerPos.x -= m_ScaledResolution.x / 2;
			playerPos.y -= m_ScaledResolution.y / 2;

			direction = (Vector2)(playerPos - transform.position);
			if (direction.sqrMagnitude < 25)
			{
				direction = Vector2.zero;
			}
			else
			{
				direction *= 0.1f;
			}
		}

		Vector2 movement = direction * speed * m_TimeManager.GetSmoothDeltaTime();
		movement += Shake();

		// Process movement, iteract if needed
		if (m_CurrentZone != null)
		{
			movement = ProcessZoneCollision(movement);
		}
		transform.position += new Vector3(movement.x, movement.y, 0);

		// Update background
		UpdateBackground();

		// Check if the camera is still inside the zone
		if (m_CurrentZone != null)
		{
			CheckInsideZone();
		}

		return true;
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
