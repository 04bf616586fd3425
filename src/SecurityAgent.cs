/*
 * Lets a patrolling character spot donuts and react to eating them. Update runs one mode per
 * frame, in priority order: a short delay before walking a computed path to a claimed donut, a
 * stun countdown, a post-stun countdown that resumes the NavPath patrol, or a search of the donut
 * list with IsInsideView. Every timer uses -1 to mean inactive. StartEatDonut records the donut's
 * name, and OnDonutEated uses it to choose the outcome: a radioactive donut leads to a sick
 * animation and then a stun through OnSickEnd, a laxative one posts a notification, and any other
 * resumes the patrol. Only the stun timer is saved for ResetToPreviousState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * SecurityAgent class
 * 
 * Monitors the PNJ's behavior on an homogenous matrix of squares.
 * Field of view is divided in two : Half circle and cone
 * If a donut is located in field of view, the PNJ will check for wall occlusion
 * 
 **/ 

[AddComponentMenu("Scripts/Characters/SecurityAgent")]
public class SecurityAgent : MonoBehaviour, IStateObject
{
	public DonutsManager m_DonutManager;
	public DynamicSave m_DynamicSave;
	/// <summary>
	/// Donut claimed by this agent. While set, find mode does not run.
	/// </summary>
	public DonutsManager.Donut m_DonutTarget;
	public VisionCone m_VisionCone;
	public MovingObject m_MovingObject;
	public NavPath m_NavPath;
	public LaxativeSensibility m_LaxativeSensibility;
	public IconLoader m_IconLoader;
	public TimeManager m_TimeManager;

	private BaseIcon m_DonutIcon;
	private BaseIcon m_SickIcon;
	private IconDizzy m_DizzyIcon;
	/// <summary>
	/// Donuts that had no path from this agent. They are skipped on later searches until OnEatDonut
	/// or a reset drops them.
	/// </summary>
	private List<DonutsManager.Donut> m_UnreachableDonuts = new List<DonutsManager.Donut>();
	private GridPath m_PathToDonut;
	/// <summary>
	/// -1 when inactive. Otherwise it counts up to 0.5 before the agent starts walking to the
	/// donut.
	/// </summary>
	private float m_DonutTimer = -1;
	private float m_PostStunTimer = -1;
	/// <summary>
	/// Name of the target donut, captured in StartEatDonut so OnDonutEated can still read it.
	/// </summary>
	private string m_DonutType;
	private float m_StunTimer = -1;
	/// <summary>
	/// Snapshot written by SaveState and read by ResetToPreviousState.
	/// </summary>
	SecurityAgent.State m_PreviousState;

	void Start () 
	{
		if (m_DonutManager == null)
		{
			m_DonutManager = (DonutsManager)GameObject.FindObjectOfType(typeof(DonutsManager));
		}
		if (m_DonutManager == null)
		{
			Debug.LogError("Il manque le script DonutManager sur Main");
		}
		if (m_VisionCone == null)
		{
			m_VisionCone =  gameObject.GetComponent<VisionCone>();
		}
		if (m_VisionCone == null)
		{
			Debug.LogError("Il manque le script VisionCone sur le PNJ "+name);
		}
		if (m_MovingObject == null)
		{
			m_MovingObject = gameObject.GetComponent<MovingObject>();
		}
		if (m_MovingObject == null)
		{
			Debug.LogError("Il manque le script MovingObject sur le PNJ "+name);
		}
		if (m_NavPath == null)
		{
			m_NavPath = gameObject.GetComponent<NavPath>();
		}
		if (m_NavPath == null)
		{
			Debug.LogError("Il manque le script NavPath sur le PNJ "+name);
		}
		if (m_LaxativeSensibility==null)
		{
			m_LaxativeSensibility = gameObject.GetComponent<LaxativeSensibility>();
		}
		if (m_DynamicSave == null)
		{
			m_DynamicSave = (DynamicSave)GameObject.FindObjectOfType(typeof(DynamicSave));
		}
		if (m_IconLoader==null)
		{
			m_IconLoader = (IconLoader)GameObject.FindObjectOfType(typeof(IconLoader));
		}
		if (m_TimeManager == null)
		{
			m_TimeManager = (TimeManager)GameObject.FindObjectOfType(typeof(TimeManager));
		}

		// All three icons share an offset of 100 units above the agent.
		m_DonutIcon = m_IconLoader.InstantiateIcon("Pop_Donut").GetComponent<BaseIcon>();
		m_DonutIcon.Initialize(gameObject,new Vector2 (0,100.0f));
		m_SickIcon = m_IconLoader.InstantiateIcon("Pop_Sick").GetComponent<BaseIcon>();
		m_SickIcon.Initialize(gameObject,new Vector2 (0,100.0f));
		m_DizzyIcon = m_IconLoader.InstantiateIcon("Pop_Dizzy").GetComponent<IconDizzy>();
		m_DizzyIcon.Initialize(gameObject,new Vector2 (0,100.0f));
		m_DizzyIcon.SetTotalTime(GameParameters.Params.m_SARadioactiveStunTime);
		NotificationCenter.DefaultCenter.AddObserver(this,"OnEatDonut");
		NotificationCenter.DefaultCenter.AddObserver(this,"OnPlayerDetected");
		SaveInitialState();
	}
	
	void Update () 
	{
		// While suspicious, game over, restarting or heading to the toilet, every mode is frozen,
		// timers included.
		if (m_VisionCone.IsSuspicious() ||
			m_VisionCone.IsGameOver() ||
			m_VisionCone.IsRestarting() ||
		    m_LaxativeSensibility!=null && m_LaxativeSensibility.IsGoingToToilet())
		{
			return;
		}

		// go to donut target mode
		if (m_DonutTarget!=null&&m_DonutTimer>=0.0f)
		{
			// With deltas of 0.2, the timer reads 0.2, 0.4 and 0.6, and the move starts on the
			// fourth frame.
			if (m_DonutTimer>=0.5f)
			{
				m_MovingObject.MoveToDonut(m_PathToDonut);
				// The target stays set, so find mode remains off while walking.
				m_DonutTimer= -1.0f;
			}
			else
			{
				m_DonutTimer += m_TimeManager.GetDeltaTime();
			}
		}
		// stunned mode
		else if (m_StunTimer!=-1)
		{
			if (m_StunTimer>= GameParameters.Params.m_SARadioactiveStunTime)
			{
				m_StunTimer=-1;
				m_DizzyIcon.DeActivate();
				// Stun ends and post-stun begins from zero.
				m_PostStunTimer = 0.0f;
				// back to normal
				m_MovingObject.SetAnimation("Stand_000");
			}
			else
			{
				m_StunTimer += m_TimeManager.GetDeltaTime();
			}
		}
		// post stunned mode
		else if (m_PostStunTimer!=-1.0f)
		{
			if (m_PostStunTimer>=GameParameters.Params.m_SARadioactivePostStunTime)
			{
				m_PostStunTimer = -1.0f;
				// Movement and vision are restored, and the patrol resumes from the current
				// position toward the current step's point.
				m_MovingObject.SetStopped(false);
				m_VisionCone.enabled=true;
				// continue patrol
				m_NavPath.MoveObjectToNextStep(transform.position);
			}
			else
			{
				m_PostStunTimer += m_TimeManager.GetDeltaTime();
			}
		}
		// find mode
		else if (m_DonutTarget==null)
		{
			List<DonutsManager.Donut> donuts = m_DonutManager.GetDonutList(); 
			// Checks donuts in list order.
			foreach(DonutsManager.Donut donut in donuts)
			{
				// donut already taken or already failed
				if (donut.m_PNJ!=null||m_UnreachableDonuts.Contains(donut)){continue;}
				
				// In the sequence of field of view
				if (IsInsideView(donut.m_DonutTransform.position))
				{
					// check position in case of nav point
					Vector3 srcPos = this.transform.position;
					// On a waypoint the agent may have been snapped to an interactive point, so
					// the path starts from the recorded entry position.
					if (m_NavPath.IsOnNavPoint())
					{
						srcPos = m_NavPath.GetCurrentNavPointPosition();
					}

					// move to
					Grid grid = m_MovingObject.GetGrid();
					Vector2 target ;
					grid.SelectNearestFreeCross(donut.m_DonutTransform.position,out target);
					m_PathToDonut = grid.ComputePathFinding(grid.WorldToGrid(srcPos),target);
					// A null path marks the donut unreachable for this agent.
					if (m_PathToDonut!=null)
					{
						// Claiming the donut makes other agents skip it.
						donut.m_PNJ = this.gameObject;
						m_DonutTarget = donut;
						// The donut's own position, converted to grid units by dividing by the
						// cell size, is appended as the final point.
						m_PathToDonut.Add(donut.m_DonutTransform.position/Grid.CELL_SIZE);
						m_PathToDonut.Optimize(grid);
						// Leaves the waypoint: restores the entry position and sets its timer to
						// -1.
						m_NavPath.LeaveNavPoint(m_NavPath.GetCurrentStep());
						m_MovingObject.SetFocusOnDonut();
						// orient to donut
						Vector3 move = m_DonutTarget.m_DonutTransform.position-this.transform.position;
						// Angle is measured from facing down. Moving right (1,0) gives 90,
						// mirrored to 270; moving left stays 90.
						float angle = Vector2.Angle(-Vector2.up,move.normalized);
						if (move.x>0)
						{
							angle = 360-angle;
						}
						m_MovingObject.Orient(angle);
						// The sign of the x scale selects the pop animation for the flipped or
						// normal sprite.
						if (this.transform.localScale.x>=0)
						{
							this.animation.Play("Character_Pop");
						}
						else
						{
							this.animation.Play("Character_PopFlip");
						}

						// icon
						m_DonutIcon.Activate();
						m_DonutTimer = 0.0f;
						SoundHelper.PlayFXSound(this,SoundType.FXSoundType.FX_IG_PNJ_SURPRISED,false);

						Hashtable args = new Hashtable();
						args.Add("donut", donut.m_DonutTransform.gameObject);
						NotificationCenter.DefaultCenter.PostNotification(this,"OnDonutDetected",args);
						// At most one donut is claimed per frame.
						break;
					}
					else
					{
						m_UnreachableDonuts.Add(donut);
					}
				}
			}
		}
	}
	
	public bool IsDizzy()
	{
		// Dizzy exactly while the stun countdown is active.
		return m_StunTimer!=-1;
	}
	
	public bool IsEatingDonut()
	{
		tk2dAnimatedSprite	anim = GetComponent<tk2dAnimatedSprite>();
		// Both "Eating_000" and "Eating2_000" match.
		return anim.CurrentClip.name.Contains("Eating");
	}
	
	public void StartEatDonut()
	{
		m_DonutType = m_DonutTarget.m_DonutTransform.name;

		Hashtable eventArgs = new Hashtable();
		eventArgs.Add("donut",m_DonutTarget);
		NotificationCenter.DefaultCenter.PostNotification(this,"OnEatDonut",eventArgs);

		if (m_DonutType.Contains("RadioactiveDonut"))
		{
			m_MovingObject.SetAnimation("Eating2_000");
		}
		else
		{
			m_MovingObject.SetAnimation("Eating_000");
		}
		SoundHelper.PlayFXSound(this,SoundType.FXSoundType.FX_IG_PNJ_EATDONUT,false);
	}

	/// <summary>
	/// Resumes the patrol only if a donut was claimed, then drops the target.
	/// </summary>
	public void OnEndSuspicious()
	{
		if (m_DonutTarget!=null)
		{
			m_NavPath.MoveObjectToNextStep(transform.position);
			m_DonutTarget = null;
		}
	}
	
	/// <summary>
	/// The view centre sits m_VCOffset ahead of the agent along its facing. A point within
	/// m_VCRadius3 is visible if it lies in the front half circle of radius m_VCRadius1, or within
	/// half of m_VCAngle2 of the facing; it is then rejected when CheckOcclusion from the agent's
	/// own position returns true.
	/// </summary>
	private bool IsInsideView(Vector3 pos)
	{
		// Rotating down (-up) by the agent's angle about -forward gives the facing direction, so
		// angle 0 faces down.
		Quaternion rot = Quaternion.AngleAxis(m_MovingObject.GetAngle(), - Vector3.forward) ;
		Vector2 normalView =  rot * -Vector2.up;
		Vector2 vcPosition = (Vector2)transform.position + normalView*GameParameters.Params.m_VCOffset;
		Vector2 toTarget = (Vector2)pos - vcPosition;
		float sqrDistance = toTarget.sqrMagnitude;
		// Squared distances avoid a square root.
		if (sqrDistance <= GameParameters.Params.m_VCRadius3*GameParameters.Params.m_VCRadius3)
		{
			float viewAngle = Mathf.Abs(Vector2.Angle (normalView,toTarget));
			bool visible = false;
			// in vison one
			if (viewAngle < 90 && sqrDistance <= GameParameters.Params.m_VCRadius1*GameParameters.Params.m_VCRadius1)
			{
				visible = true;
			}						

			// in vison two	
			if (viewAngle <= GameParameters.Params.m_VCAngle2/2)
			{
				visible = true;
			}										
			
			if (visible && !m_MovingObject.GetGrid().CheckOcclusion(transform.position,pos))
			{
				return true;
			}
		}
		return false;
	}
	
	void OnEatDonut(NotificationCenter.Notification notif)
	{
		// Another agent's meal removes that donut from this agent's unreachable list.
		DonutsManager.Donut donut = (DonutsManager.Donut)notif.data["donut"];
		if (m_UnreachableDonuts.Contains(donut))
		{
			m_UnreachableDonuts.Remove(donut);
		}
	}

	void OnDonutEated()
	{
		// stop detection icon
		m_DonutIcon.DeActivate();
		// Relies on m_DonutType, which is set by StartEatDonut.
		if (m_DonutType.Contains("RadioactiveDonut"))
		{
			m_SickIcon.Activate();
			m_MovingObject.SetStopped(true);
			m_MovingObject.SetAnimation("Sick_000");
			tk2dAnimatedSprite	anim = GetComponent<tk2dAnimatedSprite>();
			// OnSickEnd runs when the sick clip finishes.
			anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(OnSickEnd);
			m_VisionCone.enabled=false;
            SoundHelper.PlayFXSound(this,SoundType.FXSoundType.FX_PNJ_ILL,false);
		}
		// laxative event
		else if (m_DonutType.Contains("LaxativeDonut"))
		{
			NotificationCenter.DefaultCenter.PostNotification(this,"OnInfectedByLaxative");
		}
		else
		{
			m_NavPath.MoveObjectToNextStep(transform.position);
		}
		m_DonutTarget = null;
	}
	
	public void OnPlayerDetected()
	{
		m_DonutIcon.DeActivate();
	}

	void OnSickEnd(tk2dAnimatedSprite sprite, int clipId)
	{
		tk2dAnimatedSprite	anim = GetComponent<tk2dAnimatedSprite>();
		// Cleared so the callback fires only once.
		anim.animationCompleteDelegate = null;
		// stop sick icon
		m_SickIcon.DeActivate();
		// stunned
		m_StunTimer=0.0f;
		m_DizzyIcon.Activate();
		// animation of stun
		m_MovingObject.SetAnimation("Sick-Stand_000");
	}
	
	////////////// Save interface //////////////
	
	class State
	{
		public float m_StunTimer;
	}
	
	public void SaveInitialState()
	{
		m_DynamicSave.AddStateObject(this);
	}
	
	/// <summary>
	/// Keeps a single snapshot, overwritten on each save.
	/// </summary>
	public void SaveState(Vector3 playerPos, Vector3 cameraPos)
	{
		if (m_PreviousState==null)
		{
			m_PreviousState = new State();
		}
		m_PreviousState.m_StunTimer	= m_StunTimer;
	}
	
	/// <summary>
	/// Clears every mode, so the agent returns to searching.
	/// </summary>
	public void ResetToInitialState()
	{
		m_DonutTimer = -1.0f;
		m_PathToDonut=null;
		m_DonutIcon.DeActivate();
		m_DonutTarget = null;
		m_UnreachableDonuts.Clear();
		m_PostStunTimer=-1.0f;
		m_StunTimer=-1.0f;
		m_DizzyIcon.DeActivate();
		m_SickIcon.DeActivate();
	}
	
	public void ResetToPreviousState()
	{
		m_DonutTimer = -1.0f;
		m_PathToDonut=null;
		m_DonutIcon.DeActivate();
		m_DonutTarget = null;
		m_UnreachableDonuts.Clear();
		m_PostStunTimer=-1.0f;
		// Needs SaveState to have run at least once, since m_PreviousState is created there.
		m_StunTimer = m_PreviousState.m_StunTimer;
		m_DizzyIcon.DeActivate();
		m_SickIcon.DeActivate();

		if (m_StunTimer!=-1)
		{
			// A saved stun resumes with the icon at the elapsed time, vision off and movement
			// stopped.
			m_DizzyIcon.ActivateWithTime(m_StunTimer);
			m_VisionCone.enabled = false;
			m_MovingObject.SetStopped(true);
			m_MovingObject.SetAnimation("Sick-Stand_000");
		}
	}
}
