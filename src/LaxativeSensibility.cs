/*
 * A PNJ that runs to the toilet after a laxative donut. Once its own guard has eaten one
 * ("OnInfectedByLaxative" from its SecurityAgent) it shows Pop_Toilet, walks to its toilet (a point
 * the scene gives), stays there m_SALaxativeToiletTime, then takes up its patrol again where it
 * left it. SecurityAgent looks for no donut meanwhile. A retry or a checkpoint reload puts it back
 * on its patrol, not going to the toilet (NavPath puts the guard back at its first nav point).
 */
using UnityEngine;

[AddComponentMenu("Scripts/Characters/LaxativeSensibility")]
public class LaxativeSensibility : MonoBehaviour, IStateObject
{
	public Vector3 m_ToiletPosition;	// where its toilet is, on its floor
	public MovingObject m_MovingObject;
	public NavPath m_NavPath;
	public VisionCone m_VisionCone;
	public IconLoader m_IconLoader;
	public TimeManager m_TimeManager;
	public DynamicSave m_DynamicSave;

	private bool m_GoingToToilet = false;
	private float m_ToiletTimer = -1;	// time spent at the toilet, -1 until there
	private BaseIcon m_ToiletIcon;

	void Start()
	{
		if (m_MovingObject == null)
		{
			m_MovingObject = GetComponent<MovingObject>();
		}
		if (m_NavPath == null)
		{
			m_NavPath = GetComponent<NavPath>();
		}
		if (m_VisionCone == null)
		{
			m_VisionCone = GetComponent<VisionCone>();
		}
		if (m_IconLoader == null)
		{
			m_IconLoader = (IconLoader)FindObjectOfType(typeof(IconLoader));
		}
		if (m_TimeManager == null)
		{
			m_TimeManager = (TimeManager)FindObjectOfType(typeof(TimeManager));
		}
		if (m_DynamicSave == null)
		{
			m_DynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
		}
		m_ToiletIcon = m_IconLoader.InstantiateIcon("Pop_Toilet").GetComponent<BaseIcon>();
		m_ToiletIcon.Initialize(gameObject, new Vector2(0, 100.0f));
		NotificationCenter.DefaultCenter.AddObserver(this, "OnInfectedByLaxative");
		SaveInitialState();
	}

	void Update()
	{
		// at the toilet; the time stands still while the guard is suspicious
		if (m_ToiletTimer < 0 || m_VisionCone.IsSuspicious() || m_VisionCone.IsGameOver() || m_VisionCone.IsRestarting())
		{
			return;
		}
		m_ToiletTimer += m_TimeManager.GetDeltaTime();
		if (m_ToiletTimer >= GameParameters.Params.m_SALaxativeToiletTime)
		{
			Clear();
			m_MovingObject.SetStopped(false);
			// continue patrol
			m_NavPath.MoveObjectToNextStep(transform.position);
		}
	}

	public bool IsGoingToToilet()
	{
		return m_GoingToToilet;
	}

	/// <summary>
	/// MovingObject calls it at the end of the walk to the toilet: the guard stays there, its NavPath waiting.
	/// </summary>
	public void OnToiletReached()
	{
		m_MovingObject.SetStopped(true);
		m_ToiletTimer = 0;
	}

	void OnInfectedByLaxative(NotificationCenter.Notification notif)
	{
		if (notif.sender.gameObject != gameObject)
		{
			return;
		}
		m_GoingToToilet = true;
		m_ToiletIcon.Activate();
		SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_LAXATIVE, false);

		Grid grid = m_MovingObject.GetGrid();
		Vector2 target;
		GridPath path = null;
		if (grid.SelectNearestFreeCross(m_ToiletPosition, out target))
		{
			path = grid.ComputePathFinding(grid.WorldToGrid(transform.position), target);
		}
		if (path == null)
		{
			Debug.LogWarning("No path to the toilet: " + name);
			OnToiletReached();
			return;
		}
		path.Optimize(grid);
		m_MovingObject.Move(path);
		SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_GO_TO_TOILET, false);
	}

	private void Clear()
	{
		m_GoingToToilet = false;
		m_ToiletTimer = -1;
		m_ToiletIcon.DeActivate();
	}

	////////////// Save interface //////////////

	public void SaveInitialState()
	{
		m_DynamicSave.AddStateObject(this);
	}

	public void SaveState(Vector3 playerPos, Vector3 cameraPos)
	{
		// nothing: a reload puts the guard back on its patrol
	}

	public void ResetToInitialState()
	{
		Clear();
	}

	public void ResetToPreviousState()
	{
		Clear();
	}
}
