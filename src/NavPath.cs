/*
 * Moves a character around a looping list of waypoints. Start places it on the first point and
 * applies that point's settings: animation, facing, height, vision cone, icon and events. Update
 * then counts time while the character stands there, and once the point's duration passes,
 * GoToNextStep finds a grid path to the next point. ObjectArrived applies the current point again
 * when the moving object reports arrival. m_Timer doubles as a state flag: zero or more means the
 * character is on a point, and -1 means it has left one. A point with an event to receive halts
 * the loop until OnNavPathReceiveEvent sees that event name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings for one waypoint, serializable so the m_NavPoints list is stored and edited with the
/// component.
/// </summary>
[System.Serializable()]
public class NavPoint
{
	public Vector3 m_Position = new Vector3(0,0,0);
	public tk2dSpriteAnimation m_Animation;
	/// <summary>
	/// Index into m_Animation.clips. The clip name must contain an underscore followed by an
	/// integer angle, which ActOnNavPoint parses.
	/// </summary>
	public int m_Clip= 0;
	public int m_Orientation = 0;
	/// <summary>
	/// When set, the parsed angle is mirrored and the x scale is forced to -1.
	/// </summary>
	public bool m_Flip = false;
	/// <summary>
	/// Time to stay before moving on, counted with the TimeManager delta. Zero with no event to
	/// receive makes ActOnNavPoint move on at once.
	/// </summary>
	public float m_Duration;
	/// <summary>
	/// Empty means no waiting. Names containing "Start_Loop" are waited on only once until a reset
	/// sets m_FirstLoopEvent back to true.
	/// </summary>
	public string m_EventToReceive;
	public string m_EventToSend;
	/// <summary>
	/// When set, the character is placed on this object's interactive point and takes its corrected
	/// height, and LeaveNavPoint deactivates it again.
	/// </summary>
	public InteractiveObject m_InteractiveObject;
	public Color m_Color = Color.red;
	public bool m_VisionConeEnabled=true;
	public GameObject m_Icon;
}

[AddComponentMenu("Scripts/Characters/NavPath")]
public class NavPath : MonoBehaviour, IStateObject
{
	public List<NavPoint> m_NavPoints;
	public GameObject m_NavPointsCont;
	public MovingObject m_MovingObject;
	/// <summary>
	/// Index of the current point. It wraps to zero after the last point.
	/// </summary>
	private int  m_Step = 0;
	private float m_Timer=0.0f;
	public TimeManager m_TimeManager;
	public DynamicSave m_DynamicSave;
	/// <summary>
	/// Position recorded before any interactive-object snap, so LeaveNavPoint can put the character
	/// back there.
	/// </summary>
	private Vector3 m_PositionEnteringNavPoint;
	private bool m_WaitForEvent = false;
	/// <summary>
	/// Removal of the event observer is deferred to the next Update rather than done inside
	/// OnNavPathReceiveEvent.
	/// </summary>
	private bool m_NeedToDeleteObserver=false;
	private bool m_FirstLoopEvent=true; // to manage start loop event


	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this,"OnGameResetToPreviousState");
	}
	void Start ()
	{
		if (m_MovingObject == null)
		{
			m_MovingObject = this.GetComponent<MovingObject>();		
		}
		if (m_DynamicSave == null)
		{
			m_DynamicSave = (DynamicSave)GameObject.FindObjectOfType(typeof(DynamicSave));
		}
		if (m_TimeManager == null)
		{
			m_TimeManager = (TimeManager)GameObject.FindObjectOfType(typeof(TimeManager));
		}
		if (m_NavPoints!=null&&m_NavPoints.Count>0)
		{
			transform.position = m_NavPoints[0].m_Position;
			ActOnNavPoint(0);
		}
		m_Step=0;
		m_Timer=0.0f;
		// disable nav point
		for (int i=0;i<transform.childCount;i++)
		{
			// Child objects whose name contains "NavPoint" are hidden at runtime; only the data in
			// m_NavPoints drives movement.
			if(transform.GetChild(i).name.Contains("NavPoint"))
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		NotificationCenter.DefaultCenter.AddObserver(this,"OnGameResetToInitialState");
		NotificationCenter.DefaultCenter.AddObserver(this,"OnBrokenPhotocopierUsed");
		SaveInitialState();
	}
	
	void Update ()
	{
		// The timer advances only while the character is idle: not moving, not stopped and not
		// waiting for an event.
		if (!m_MovingObject.IsMoving()&&!m_MovingObject.IsStopped()&&!m_WaitForEvent)
		{
			// checking if event accomplish is finished - need to delete observer
			if (m_NeedToDeleteObserver)
			{
				NotificationCenter.DefaultCenter.RemoveObserver(this,"OnNavPathReceiveEvent");
				m_NeedToDeleteObserver = false;
			}
			m_Timer += m_TimeManager.GetDeltaTime();
			// With a duration of 2 and frame deltas of 0.5, the step changes on the fourth idle
			// frame.
			if (m_Timer>= m_NavPoints[m_Step].m_Duration)
			{
				// go to next step
				if (m_NavPoints.Count > 1)
				{
					// A single-point path cannot move, so it re-applies point 0 each time the
					// duration runs out.
					GoToNextStep();
				}
				else
				{
					// stay here
					ActOnNavPoint(0);
				}
			}
		}
	}
	
	
	public void	ObjectArrived()
	{
		ActOnNavPoint(m_Step);
	}
	
	/// <summary>
	/// Paths from the given position to the current step's point without advancing m_Step.
	/// SecurityAgent uses it to resume a patrol.
	/// </summary>
	public void MoveObjectToNextStep(Vector3 position)
	{
		Grid grid = m_MovingObject.GetGrid();
		Vector2 target;
		GridPath path = null;
		// If no free cross is found near the point, the path stays null and only warnings are
		// logged; the character does not move.
		if (grid.SelectNearestFreeCross(m_NavPoints[m_Step].m_Position,out target))
		{
			path = grid.ComputePathFinding(grid.WorldToGrid(position),target);
		}
		else
		{
			Debug.LogWarning ("Navpoint in collider !!");
		}
		if (path!=null)
		{
			path.Optimize(grid);
			m_MovingObject.Move(path);
		}
		else
		{
			Debug.LogWarning("Error PNJ path is null : "+this.gameObject.name+" "+m_Step);
		}
	}
	
	public int GetCurrentStep()
	{
		return m_Step;
	}
	
	public bool IsOnNavPoint()
	{
		// True while the character is on a point. LeaveNavPoint sets the timer to -1, which makes
		// this false.
		return m_Timer>=0;
	}
	
	public Vector3 GetCurrentNavPointPosition()
	{
		// Returns the position held when the point was entered, not the current one, which may be
		// an interactive point.
		return m_PositionEnteringNavPoint;
	}
	
	// Go to next step 
	private void GoToNextStep()
	{
		// Leaving first restores the entry position, so the path below starts from there.
		LeaveNavPoint(m_Step);
		Vector3 position = m_NavPoints[m_Step].m_Position;
		// With 3 points, step 2 wraps to 0.
		m_Step = (m_Step +1)%m_NavPoints.Count;
		// Consecutive points at the same spot are applied directly, without pathfinding.
		if (m_NavPoints[m_Step].m_Position==position)
		{
			ActOnNavPoint(m_Step);
			return;
		}
		// begin to move
		Grid grid = m_MovingObject.GetGrid();
		// find an empty cross
		Vector2 target;
		GridPath path = null;
		if (grid.SelectNearestFreeCross(m_NavPoints[m_Step].m_Position,out target))
		{
			path = grid.ComputePathFinding(grid.WorldToGrid(transform.position),target);
		}
		else
		{
			Debug.LogWarning ("Navpoint in collider !!");
		}
		if (path!=null)
		{
			path.Optimize(grid);
			m_MovingObject.Move(path);
		}
		else
		{
			Debug.LogWarning("Error PNJ path is null : "+this.gameObject.name+" "+m_Step);
		}
	}
	
	private void ActOnNavPoint(int step)
	{
		m_Timer=0.0f;
		// Recorded before the interactive-object snap below.
		m_PositionEnteringNavPoint = transform.position;
		if (m_NavPoints[step].m_Animation!=null)
		{
			string animName = m_NavPoints[step].m_Animation.clips[m_NavPoints[step].m_Clip].name;
			m_MovingObject.SetAnimation(animName);
			string[] splitResult = animName.Split('_');
			// For a clip named "Walk_045" the angle is 45. With m_Flip set, it becomes 360 - 45 =
			// 315.
			int angle = int.Parse(splitResult[1]);
			if (m_NavPoints[step].m_Flip)
			{
				angle = 360-angle;
			}
			m_MovingObject.Orient(angle);
			if (m_NavPoints[step].m_Flip)
			{
				Vector3 scale = transform.localScale;
				// The x scale is set to -1, not negated, so the flip cannot toggle back here.
				scale.x = -1;
				transform.localScale=scale;
			}
		}
		Item item = GetComponent<Item>();
		if (m_NavPoints[step].m_InteractiveObject!=null)
		{
			m_NavPoints[step].m_InteractiveObject.Activate(false);
			this.transform.position = m_NavPoints[step].m_InteractiveObject.GetInteractivePoint();
			item.ChangeHeight(m_NavPoints[step].m_InteractiveObject.m_CorrectedHeight);
		}
		else
		{
			item.ChangeHeight(item.m_GroundHeight);
		}
		
		//Vision cone OFF/ON
		VisionCone vc = this.GetComponent<VisionCone>();
		if (vc!=null)
		{
			// Turning the cone off also resets its timers.
			vc.enabled=m_NavPoints[step].m_VisionConeEnabled;
			// reinit chrono
			if(!vc.enabled)
			{
				vc.ResetTimers();
			}
		}
		
		if(m_NavPoints[step].m_Icon)
		{
			m_NavPoints[step].m_Icon.SetActive(true);
		}
		// send event
		if (m_NavPoints[step].m_EventToSend!=string.Empty)
		{
			NotificationCenter.DefaultCenter.PostNotification(this,m_NavPoints[step].m_EventToSend);
		}
		if (m_NavPoints[step].m_EventToReceive!=string.Empty)
		{
			// Ordinary events always cause a wait. "Start_Loop" events cause one only on the first
			// pass after a reset.
			if (!m_NavPoints[step].m_EventToReceive.Contains("Start_Loop")||
			    (m_NavPoints[step].m_EventToReceive.Contains("Start_Loop")&&m_FirstLoopEvent))
			{
				NotificationCenter.DefaultCenter.AddObserver(this,"OnNavPathReceiveEvent");
				m_WaitForEvent = true;
				m_FirstLoopEvent=false;
			}
		}
		// no event no duration - still move else do nothing
		else if (m_NavPoints[m_Step].m_Duration==0)
		{
			if (m_NavPoints.Count > 1)
			{
				GoToNextStep();
			}
			else
			{
				// stay here: Update acts on it again
			}
		}
	}

	public void LeaveNavPoint(int step)
	{
		// only if entered previously
		if (m_Timer>=0)
		{
			m_Timer=-1.0f;
			transform.position = m_PositionEnteringNavPoint;
			if (m_NavPoints[step].m_InteractiveObject!=null)
			{
				m_NavPoints[step].m_InteractiveObject.DeActivate(false);
			}
			Item item = GetComponent<Item>();
			if (item)
			{
				// Height goes to 0 here, while ActOnNavPoint uses the item's ground height.
				item.ChangeHeight(0.0f);
			}
			VisionCone vc = this.GetComponent<VisionCone>();
			if (vc!=null)
			{
				vc.enabled=true;
			}
			if(m_NavPoints[step].m_Icon)
			{
				m_NavPoints[step].m_Icon.SetActive(false);
			}
		}
	}
	
	void OnGameResetToInitialState()
	{
		transform.position = m_NavPoints[0].m_Position;
		ActOnNavPoint(0);
	}

	void OnGameResetToPreviousState()
	{
		KnockOut pnjKnock = GetComponent<KnockOut>();
		CyborgScientist pnjCyborg = GetComponent<CyborgScientist>();
		SecurityAgent sa = GetComponent<SecurityAgent>();
		// Restarts at point 0 unless the character is dizzy (KnockOut or SecurityAgent) or killed
		// (CyborgScientist). Absent components count as passing.
		if ((pnjKnock!=null && !pnjKnock.IsDizzy()) || pnjKnock==null)
		{
			if ((pnjCyborg!=null && !pnjCyborg.IsKilled()) ||  pnjCyborg==null)
			{
				if ((sa!=null && !sa.IsDizzy()) ||  sa==null)
				{
					transform.position = m_NavPoints[0].m_Position;
					ActOnNavPoint(0);
				}
			}
		}
	}
	
	void OnNavPathReceiveEvent(NotificationCenter.Notification notif)
	{
		// The notification carries the event name under the "event" key. A non-matching name is
		// ignored, and the wait goes on.
		string eventName = (string)notif.data["event"];
		if (eventName==m_NavPoints[m_Step].m_EventToReceive)
		{
			m_WaitForEvent = false;
			m_NeedToDeleteObserver = true;
			GoToNextStep();
		}
	}
	
	void OnBrokenPhotocopierUsed(NotificationCenter.Notification notif)
	{
		PhotocopierPNJInteraction photocopier = (PhotocopierPNJInteraction)notif.data["photocopier"];
		// Reacts only while standing on a point whose interactive object is the photocopier named
		// in the notification.
		if (m_Timer>=0 && m_NavPoints[m_Step].m_InteractiveObject != null &&
		    photocopier.gameObject == m_NavPoints[m_Step].m_InteractiveObject.gameObject)
		{
			m_MovingObject.SetSurprised();
		}
	}

	////////////// Save Interface //////////////

	public void SaveInitialState()
	{
		m_DynamicSave.AddStateObject(this);
	}

	/// <summary>
	/// Nothing is recorded; ResetToPreviousState restarts from step zero instead of restoring a
	/// snapshot.
	/// </summary>
	public void SaveState(Vector3 playerPos, Vector3 cameraPos)
	{
	}

	public void ResetToInitialState()
	{
		// The observer is removed only if ActOnNavPoint added it.
		if (m_WaitForEvent) 
		{
		    NotificationCenter.DefaultCenter.RemoveObserver(this,"OnNavPathReceiveEvent");
		}
		m_WaitForEvent = false;
		m_NeedToDeleteObserver = false;
 
		if(m_NavPoints[m_Step].m_Icon)
		{
			m_NavPoints[m_Step].m_Icon.SetActive(false);
		}
		m_Step = 0;
		m_Timer = 0;
		m_FirstLoopEvent=true;
	}

	public void ResetToPreviousState()
	{
		KnockOut pnjKnock = GetComponent<KnockOut>();
		SecurityAgent pnjSecu = GetComponent<SecurityAgent>();
		// A dizzy character keeps its step. The timer is set to -1 so it counts as off its point.
		if ((pnjKnock != null && pnjKnock.IsDizzy()) || (pnjSecu != null && pnjSecu.IsDizzy()))
		{
			m_Timer = -1.0f;
			return;
		}

		if (m_WaitForEvent) 
		{
		    NotificationCenter.DefaultCenter.RemoveObserver(this,"OnNavPathReceiveEvent");
		}
		m_WaitForEvent = false;
		m_NeedToDeleteObserver = false;

		VisionCone vc = this.GetComponent<VisionCone>();
		if (vc!=null)
		{
			vc.enabled=true;
		}

		if(m_NavPoints[m_Step].m_Icon)
		{
			m_NavPoints[m_Step].m_Icon.SetActive(false);
		}
		m_Step = 0;
		m_Timer = 0;
		m_FirstLoopEvent=true;
	}
}
