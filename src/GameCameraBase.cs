/*
 * Moves an orthographic tk2d camera whose transform marks the bottom-left corner of a view box the
 * size of the scaled resolution, so every placement subtracts half that size from a wanted center.
 * Awake picks the zoom from the screen height and measures the box. Start finds its collaborators,
 * subscribes to notifications, snapshots its state into DynamicSave and registers with the input
 * scheduler. The derived cameras move it in ProcessInput by combining Shake, ProcessZoneCollision,
 * RoundPosition, UpdateBackground and CheckInsideZone, while Update here only drives cutscene
 * moves. Locks are counted, and notifications switch lock, shake and zone group.
 */
using System.Collections;
using UnityEngine;

/*----------------------------------------------------------------------------------------------
  This is the base camera class. It should be extended for specific platforms. It contains all
  the common informations of a camera.
  ----------------------------------------------------------------------------------------------*/
[AddComponentMenu("Scripts/Camera/GameCameraBase")]
public abstract class GameCameraBase : MonoBehaviour, IInputListener, IStateObject
{
	/// <summary>
	/// Zone that contains the view center; CheckInsideZone replaces it when the center leaves it,
	/// and the derived cameras skip zone handling while it is null.
	/// </summary>
	public CameraZone m_CurrentZone = null;

	protected Transform		m_LockedTarget = null;
	public float			m_Speed = 700;
	public float			m_SpeedLocked = 100;
	protected bool			m_IsLocked = false;
	/// <summary>
	/// View size in world units, rounded to whole numbers in Awake; the four corners used below are
	/// the position plus 0, this value's y, this value, and this value's x.
	/// </summary>
	protected Vector2		m_ScaledResolution;

	// Colision with zone data member
	protected bool				m_ProcessZoneCollision = true;
	public CameraZoneGroup		m_ZoneGroup = null;

	/* Variable used for camera shake */
	public float				m_ShakeForce = 3;
	/// <summary>
	/// Length of the current shake in seconds; OnBombExploded sets 0.5 and OnBookHit sets 0.25.
	/// </summary>
	private float				m_ShakeTime  = 0.5f;
	/// <summary>
	/// Elapsed shake time, with -1 meaning no shake is running.
	/// </summary>
	private float				m_ShakeTimer = -1;
	private Vector2				m_ShakeVector = Vector3.zero;
	/// <summary>
	/// Counts shake frames so that Shake alternates between a new random offset and its negation.
	/// </summary>
	private int					m_ShakeFrame = 0;

	// Dynamic Save
	public DynamicSave			m_DynamicSave = null;

	// Pause
	public TimeManager			m_TimeManager = null;

	// Input scheduler
	public InputScheduler		m_InputScheduler = null;

	// Game Manager
	public GameManager		m_GameManager = null;

	// Player transform
	public GameObject			m_Player = null;

	// Background Parallax
	public Parallax				m_Background = null;

	// Cutscene
	protected bool				m_Cutscene = false;
	private Vector3				m_CutsceneTarget;
	/// <summary>
	/// Event name posted when the cutscene move reaches m_CutsceneTarget.
	/// </summary>
	private string				m_CutsceneEvent;

	// Lock count
	private int					m_LockCount = 0;

	// Save state
	private State				m_InitialState = null;
	/// <summary>
	/// Filled by SaveState and restored by ResetToPreviousState; it stays null until SaveState
	/// first runs.
	/// </summary>
	private State				m_PreviousState = null;
	private class State
	{
		public Vector3		m_Position = Vector3.zero;
		public CameraZone	m_Zone	   = null;
		public bool			m_IsLocked = false;
	}


	/* Component initialization */
	public virtual void Awake()
	{
		/* Start by setting the zoom scale for the camera */
		tk2dCamera tkCamera = GetComponent<tk2dCamera>();

		// Zoom steps with screen height: for example, 900 pixels is at most 1024, so the zoom is
		// 2.
		if (Screen.height < 600)
			tkCamera.zoomScale = 1;
		else if (Screen.height <= 1024)
			tkCamera.zoomScale = 2;
		else if (Screen.height <= 1536)
			tkCamera.zoomScale = 3;
		else
			tkCamera.zoomScale = 4;

		// The matrix is refreshed before ScaledResolution is read so that the size reflects the
		// zoom just set.
		tkCamera.UpdateCameraMatrix();

		// Update camera scaled resolution
		m_ScaledResolution = tkCamera.ScaledResolution;
		m_ScaledResolution.x = Mathf.RoundToInt(m_ScaledResolution.x);
		m_ScaledResolution.y = Mathf.RoundToInt(m_ScaledResolution.y);


		Debug.Log("!!!!!!  Scale reso : " + m_ScaledResolution);

		// Set camera at the center of its resolution (each tile is 1 unit)
		Vector3 position = transform.position;
		// Shifts by half the view so that the authored position becomes the view center rather
		// than the corner.
		position.x -= m_ScaledResolution.x / 2;
		position.y -= m_ScaledResolution.y / 2;
		transform.position = position;


		// Initialize background parallax
		InitializeBackground();

		// Reset the lock count
		m_LockCount = 0;
	}

	/* Game startup */
	public virtual void Start()
	{
		// If no Zone group is defined, use the one from the spawn floor
		if (m_ZoneGroup == null)
		{
			// With no group assigned, takes the CameraZoneGroup under the floor that the object
			// named "Perso" currently stands on.
			MovingObject obj = GameObject.Find("Perso").GetComponent<MovingObject>();
			Floor floor = obj.m_CurrentFloor;
			m_ZoneGroup = floor.GetComponentInChildren<CameraZoneGroup>();
		}

		// Add camera as notification observer
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCameraLock");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCameraUnlock");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerInPipe");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerOutPipe");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnGameOver");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBombExploded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBookHit");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDarknessActivated");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDarknessDeActivated");

		// Only references left unassigned in the inspector are looked up.
		if (m_TimeManager == null)
			m_TimeManager = (TimeManager)FindObjectOfType(typeof(TimeManager));
		if (m_InputScheduler == null)
			m_InputScheduler = (InputScheduler)FindObjectOfType(typeof(InputScheduler));
		if (m_Player == null)
			m_Player = GameObject.Find("Perso");
		if (m_DynamicSave == null)
			m_DynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
		if (m_GameManager == null)
			m_GameManager = (GameManager)FindObjectOfType(typeof(GameManager));

		// SaveInitialState uses m_DynamicSave and Register uses m_InputScheduler, so both calls
		// must come after the lookups above.
		SaveInitialState();
		Register();
	}

	/* Compute movement and update position */
	public virtual void Update()
	{
		// CutsceneLockCamera sets m_Cutscene and also locks, so this scripted move runs only for
		// CutsceneMoveCamera while nothing holds a lock.
		if (m_Cutscene && !m_IsLocked)
		{
			Vector3 direction = m_CutsceneTarget - transform.position;
			float remainingDist = direction.sqrMagnitude;
			float speed = m_Speed * m_TimeManager.GetSmoothDeltaTime();
			Vector3 movement;

			// Compares squared distance with the squared step. For example, with speed 700 and a
			// smooth delta of 0.02 the step is 14: a remaining distance of 10 snaps onto the
			// target, ends the cutscene and posts the event.
			if (remainingDist > speed * speed)
			{
				movement = direction.normalized * speed;
				transform.position += movement;
			}
			else
			{
				movement = direction;
				transform.position += movement;
				m_Cutscene = false;

				// Listeners get the string passed to CutsceneMoveCamera under the key "event".
				Hashtable hash = new Hashtable();
				hash.Add("event", m_CutsceneEvent);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnCutsceneEvent", hash);
			}

			RoundPosition(movement);
			UpdateBackground();
		}

	}

	// IInputListener
	public int GetPriority()
	{
		return 1;
	}
	public void Register()
	{
		m_InputScheduler.RegisterListener(this);
	}
	// End IInputListener

	public void Lock(Transform target)
	{
		m_LockedTarget = target;
		m_IsLocked = true;
		// Each Lock replaces the target and adds to the count, so a pipe lock followed by a
		// darkness lock needs two Unlock calls before the camera is freed.
		++m_LockCount;
	}

	public virtual bool ProcessInput() { return true; }

	public void Unlock()
	{
		--m_LockCount;
		// The target and flag are cleared only when the count returns to exactly zero.
		if (m_LockCount == 0)
		{
			m_LockedTarget = null;
			m_IsLocked = false;
		}
	}

	public Vector2 GetScaledResolution()
	{
		return m_ScaledResolution;
	}

	/* If the movement is not completly horizontal or vertical, round up the direction entry.
	 * This is used so that we won't lose a pixel everytime we track a small movement */
	protected void RoundPosition(Vector3 movement)
	{
		// Rounds both axes to the nearest whole unit, then adds 1 on each axis that moved
		// negatively. For example, x = 10.4 after a leftward move becomes 10 and then 11.
		Vector3 pos = transform.position;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);

		if (movement.x < 0)
			pos.x += 1;
		if (movement.y < 0)
			pos.y += 1;

		transform.position = pos;
	}

	protected Vector2 ProcessZoneCollision(Vector2 movement)
	{
		// Returns the movement unchanged while zone collision is off (inside a pipe) or when there
		// is no movement.
		if (!m_ProcessZoneCollision)
			return movement;

		if (movement.sqrMagnitude == 0)
			return movement;

		Vector2 correctionVector = Vector2.zero;
		bool redo = false;
		int tries = 0;

		Vector2 p0 = (Vector2)transform.position;
		Vector2 p1 = (Vector2)transform.position + new Vector2(0, m_ScaledResolution.y);
		Vector2 p2 = (Vector2)transform.position + m_ScaledResolution;
		Vector2 p3 = (Vector2)transform.position + new Vector2(m_ScaledResolution.x, 0);

		// The corners stay at the current position and only the movement is adjusted. Each nonzero
		// response from the zone group is added to the movement and then tested again, for at most
		// five corrections.
		do
		{
			/* Retrieve 4 point of the future movement. One for each corner of the camera */
			Vector2 p0Future = p0 + movement;
			Vector2 p1Future = p1 + movement;
			Vector2 p2Future = p2 + movement;
			Vector2 p3Future = p3 + movement;

			correctionVector = m_ZoneGroup.GetCollisionResponse(p0, p0Future,
																p1, p1Future,
																p2, p2Future,
																p3, p3Future);

			if (correctionVector == Vector2.zero)
			{
				redo = false;
			}
			else
			{
				redo = true;
				movement += correctionVector;
				++tries;
			}
		} while (redo && tries < 5);

		return movement;
	}


	protected void TeleportCamera(GameObject target)
	{
		// Nothing happens when the target's renderer bounds are already fully in view.
		if (TargetInside(target))
			return;

		int count = 0;

		// Starts from a view centered on the target, with corners in the order bottom-left,
		// top-left, top-right, bottom-right.
		Vector3 pos = target.transform.position;
		pos.x -= m_ScaledResolution.x / 2;
		pos.y -= m_ScaledResolution.y / 2;

		Vector2 p0 = (Vector2)pos;
		Vector2 p1 = (Vector2)pos + new Vector2(0, m_ScaledResolution.y);
		Vector2 p2 = (Vector2)pos + m_ScaledResolution;
		Vector2 p3 = (Vector2)pos + new Vector2(m_ScaledResolution.x, 0);

		Vector2 cVector;
		Vector2 correctionVector = Vector2.zero;

		do
		{
			cVector = Vector2.zero;

			Vector2 correction = m_ZoneGroup.GetCorrectionVector(p0);
			// cVector starts at zero, so the first corner's nonzero components are taken. Later
			// corners replace an axis only with a larger magnitude, keeping its sign.
			if (Mathf.Abs(correction.x) > Mathf.Abs(cVector.x))
				cVector.x = correction.x;
			if (Mathf.Abs(correction.y) > Mathf.Abs(cVector.y))
				cVector.y = correction.y;

			correction = m_ZoneGroup.GetCorrectionVector(p1);
			if (Mathf.Abs(correction.x) > Mathf.Abs(cVector.x))
				cVector.x = correction.x;
			if (Mathf.Abs(correction.y) > Mathf.Abs(cVector.y))
				cVector.y = correction.y;

			correction = m_ZoneGroup.GetCorrectionVector(p2);
			if (Mathf.Abs(correction.x) > Mathf.Abs(cVector.x))
				cVector.x = correction.x;
			if (Mathf.Abs(correction.y) > Mathf.Abs(cVector.y))
				cVector.y = correction.y;

			correction = m_ZoneGroup.GetCorrectionVector(p3);
			if (Mathf.Abs(correction.x) > Mathf.Abs(cVector.x))
				cVector.x = correction.x;
			if (Mathf.Abs(correction.y) > Mathf.Abs(cVector.y))
				cVector.y = correction.y;

			correctionVector += cVector;
			p0 += cVector;
			p1 += cVector;
			p2 += cVector;
			p3 += cVector;

			++count;
		}
		while (cVector.sqrMagnitude > 0.1f && count <= 3);

		// Place the camera at the corrected position
		Vector3 newPos = transform.position;
		// Applies the summed corrections to the centered start while keeping the current z.
		newPos.x = pos.x + correctionVector.x;
		newPos.y = pos.y + correctionVector.y;
		transform.position = newPos;

		// If target is not inside yet
		if (!TargetInside(target))
			ReTargetCamera(target);
	}

	/* Check if the camera is still inside its zone group, if not change it. */
	protected void CheckInsideZone()
	{
		// Tests the view center, not the corner. Only sibling zones under the current zone's
		// parent are searched, zones whose m_Unlocked is false are skipped, and the first match
		// wins; if none matches, the zone stays the same.
		Vector2 p = (Vector2)transform.position + m_ScaledResolution / 2;

		// if the player is not inside its current zone, search for a new zone
		if (!m_CurrentZone.IsInside(p))
		{
			CameraZone[] zones = m_CurrentZone.transform.parent.GetComponentsInChildren<CameraZone>();
			foreach (CameraZone zone in zones)
			{
				if (zone == m_CurrentZone || !zone.m_Unlocked)
					continue;

				if (zone.IsInside(p))
				{
					m_CurrentZone = zone;
					break;
				}
			}
		}
	}

	protected Vector2 Shake()
	{
		if (m_ShakeTimer == -1)
			return Vector2.zero;

		// Even frames pick a random direction of length m_ShakeForce and odd frames negate it, so
		// each pair of offsets cancels out. Random.Range with integers gives 0 to 358 degrees.
		if (m_ShakeFrame % 2 == 0)
		{
			int rotation = Random.Range(0, 359);
			Quaternion quat = Quaternion.AngleAxis(rotation, Vector3.forward);

			m_ShakeVector = (Vector2)(quat * Vector3.right) * m_ShakeForce;
		}
		else
		{
			m_ShakeVector = -m_ShakeVector;
		}
		++m_ShakeFrame;

		// Check timer if should stop the shake
		m_ShakeTimer += m_TimeManager.GetDeltaTime();
		// The timer advances by GetDeltaTime. The frame that reaches m_ShakeTime still returns its
		// offset before the shake is marked inactive.
		if (m_ShakeTimer >= m_ShakeTime)
		{
			m_ShakeTimer = -1;
			m_ShakeFrame = 0;
		}

		return m_ShakeVector;
	}

	protected void InitializeBackground()
	{
		if (m_Background != null)
		{
			// Called from Awake after centering, so the parallax origin is the first view
			// position.
			m_Background.SetOriginalCameraPosition(transform.position);
		}
	}

	protected void UpdateBackground()
	{
		if (m_Background != null)
		{
			m_Background.UpdateParallax(transform.position);
		}
	}


	private bool TargetInside(GameObject target)
	{
		// True only when the renderer bounds lie entirely inside the view box; bounds touching an
		// edge count as inside.
		Vector3 minBound = target.renderer.bounds.min;
		Vector3 maxBound = target.renderer.bounds.max;

		if (minBound.x < transform.position.x)
			return false;
		if (minBound.y < transform.position.y)
			return false;
		if (maxBound.x > transform.position.x + m_ScaledResolution.x)
			return false;
		if (maxBound.y > transform.position.y + m_ScaledResolution.y)
			return false;

		return true;
	}

	private void ReTargetCamera(GameObject target)
	{
		Vector2 targetMiddlePoint = (Vector2)target.transform.position;
		Vector2 p0 = (Vector2)transform.position;
		Vector2 p1 = (Vector2)transform.position + new Vector2(0, m_ScaledResolution.y);
		Vector2 p2 = (Vector2)transform.position + m_ScaledResolution;
		Vector2 p3 = (Vector2)transform.position + new Vector2(m_ScaledResolution.x, 0);

		// Initialize the closest distance as the p0 -> target distance
		int closestPoint = 1;
		float closestSqrDist = (p0 - targetMiddlePoint).sqrMagnitude;

		// Find the closest distance between camera corners and target
		float sqrDist = (p1 - targetMiddlePoint).sqrMagnitude;
		if (sqrDist < closestSqrDist)
		{
			closestSqrDist = sqrDist;
			closestPoint = 2;
		}
		sqrDist = (p2 - targetMiddlePoint).sqrMagnitude;
		if (sqrDist < closestSqrDist)
		{
			closestSqrDist = sqrDist;
			closestPoint = 3;
		}
		sqrDist = (p3 - targetMiddlePoint).sqrMagnitude;
		if (sqrDist < closestSqrDist)
		{
			closestSqrDist = sqrDist;
			closestPoint = 4;
		}

		// Position the camera so that its closest corners is targetted at the target
		Vector3 pos = Vector3.zero;
		switch (closestPoint)
		{
		case 1:
			// Each case puts the chosen view corner one unit beyond the target's matching bounds
			// corner. For example, bounds min (20,30) gives a camera corner of (19,29), leaving
			// the target one unit inside the bottom-left edge.
			pos = target.renderer.bounds.min + new Vector3(-1, -1, 0);
			break;
		case 2:
			pos.x = target.renderer.bounds.min.x - 1;
			pos.y = target.renderer.bounds.max.y + 1 - m_ScaledResolution.y;
			break;
		case 3:
			pos = target.renderer.bounds.max + new Vector3(1 - m_ScaledResolution.x, 1 - m_ScaledResolution.y, 0);
			break;
		case 4:
			pos.x = target.renderer.bounds.max.x + 1 - m_ScaledResolution.x;
			pos.y = target.renderer.bounds.min.y - 1;
			break;
		}

		// Conserve z
		pos.z = transform.position.z;

		// Position camera
		transform.position = pos;
	}

	/* Notification method */
	private void OnCameraLock(NotificationCenter.Notification notif)
	{
		// The lock target is read from the notification data under "playerTransform".
		Transform target = (Transform)notif.data["playerTransform"];
		Lock(target);
	}
	private void OnCameraUnlock()
	{
		Unlock();
	}

	private void OnPlayerInPipe(NotificationCenter.Notification notif)
	{
		Transform target = (Transform)notif.data["playerTransform"];
		Lock(target);

		// Follows the target to its current floor's zone group and turns off zone collision while
		// in the pipe; the lock taken here is not released by OnPlayerOutPipe.
		Floor floor = target.GetComponent<MovingObject>().m_CurrentFloor;
		m_ZoneGroup = floor.GetComponentInChildren<CameraZoneGroup>();
		m_ProcessZoneCollision = false;
	}

	private void OnPlayerOutPipe()
	{
		// Uses the target locked on pipe entry to find the floor it came out on, then turns zone
		// collision back on.
		Floor floor = m_LockedTarget.GetComponent<MovingObject>().m_CurrentFloor;
		m_ZoneGroup = floor.GetComponentInChildren<CameraZoneGroup>();
		m_ProcessZoneCollision = true;
	}

	private void OnGameOver(NotificationCenter.Notification notif)
	{
		// Teleports only when the notification carries a "PNJ" object.
		if (notif.data["PNJ"] == null)
			return;

		GameObject pnj = (GameObject)notif.data["PNJ"];
		TeleportCamera(pnj);
	}

	private void OnBombExploded()
	{
		// Setting the timer to 0 starts a shake, or restarts one already running, from its first
		// frame.
		m_ShakeTimer = 0;
		m_ShakeTime = 0.5f;
		m_ShakeFrame = 0;
	}

	private void OnBookHit()
	{
		m_ShakeTimer = 0;
		m_ShakeTime = 0.25f;
		m_ShakeFrame = 0;
	}

	private void OnDarknessActivated(NotificationCenter.Notification notif)
	{
		Transform target = (Transform)notif.data["playerTransform"];
		Lock(target);
	}

	private void OnDarknessDeActivated()
	{
		Unlock();
	}

	/// <summary>
	/// The given position is a view center; it is converted to the corner form that Update moves
	/// toward.
	/// </summary>
	public void CutsceneMoveCamera(Vector3 position, string onFinished)
	{
		m_Cutscene = true;
		m_CutsceneTarget = position;
		m_CutsceneTarget.x -= m_ScaledResolution.x / 2;
		m_CutsceneTarget.y -= m_ScaledResolution.y / 2;
		m_CutsceneTarget.z = transform.position.z;

		m_CutsceneEvent = onFinished;
	}

	public void CutsceneLockCamera(Transform target)
	{
		m_Cutscene = true;
		Lock(target);
	}

	public void CutsceneUnlockCamera()
	{
		m_Cutscene = false;
		Unlock();
	}


	public void SaveInitialState()
	{
		// Registers this camera with DynamicSave, then records position, zone and lock flag as the
		// state to reset to.
		m_DynamicSave.AddStateObject(this);

		m_InitialState = new State();
		m_InitialState.m_Position = transform.position;
		m_InitialState.m_Zone = m_CurrentZone;
		m_InitialState.m_IsLocked = m_IsLocked;
	}

	public void SaveState(Vector3 playerPos, Vector3 cameraPos)
	{
		if (m_PreviousState == null)
			m_PreviousState = new State();

		// cameraPos is treated as a view center and converted to the corner form, keeping the
		// current z.
		Vector3 position = cameraPos;
		position.x -= m_ScaledResolution.x / 2;
		position.y -= m_ScaledResolution.y / 2;
		position.z = transform.position.z;

		m_PreviousState.m_Position = position;
		m_PreviousState.m_Zone = m_CurrentZone;
		m_PreviousState.m_IsLocked = m_IsLocked;
	}

	public void ResetToInitialState()
	{
		// Restores position and zone, but always ends unlocked whatever was saved. It sets the
		// culling mask to -1 (every layer) and clears cutscene, shake and lock count so that later
		// Lock/Unlock pairs start from zero.
		transform.position = m_InitialState.m_Position;
		m_CurrentZone = m_InitialState.m_Zone;
		m_IsLocked = false;
		camera.cullingMask = -1;

		m_LockedTarget = null;
		m_ProcessZoneCollision = true;
		m_Cutscene = false;

		m_ShakeTimer = -1;
		m_ShakeFrame = 0;

		m_LockCount = 0;
	}

	public void ResetToPreviousState()
	{
		// Same reset as ResetToInitialState but from the snapshot taken by SaveState.
		transform.position = m_PreviousState.m_Position;
		m_CurrentZone = m_PreviousState.m_Zone;
		m_IsLocked = false;
		camera.cullingMask = -1;

		m_LockedTarget = null;
		m_ProcessZoneCollision = true;
		m_Cutscene = false;

		m_ShakeTimer = -1;
		m_ShakeFrame = 0;

		m_LockCount = 0;
	}
}
