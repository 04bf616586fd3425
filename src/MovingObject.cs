/*
 * An object that walks on a floor: the player "Perso", the PNJs and the objects carried by
 * conveyor belts. It follows grid paths at a steady speed, faces an angle (degrees, 0 = down,
 * 90 = left) and plays the clip "<Action>_<angle>" of that angle in 45-degree steps (000 to 180;
 * an angle over 180 mirrors the clip of 360 - angle with a negative x scale). The player can hide
 * in a box ("Box" clips) and crawl in ducts ("Crawl" clips). A guard stands still while
 * suspicious, stunned or busy with a donut, and IsStopped tells its NavPath to wait meanwhile.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Characters/MovingObject")]
public class MovingObject : MonoBehaviour, IStateObject
{
	public enum HiddenMode
	{
		None,
		Box,
		LoadingZone,
		Newspaper
	}

	public Floor m_CurrentFloor;	// found in the parents when not set
	public Grid m_Grid;				// the grid of the current floor
	public float m_Speed = 128;		// pixels per second
	public bool m_Seated = false;	// a seated PNJ cannot be shot
	public TimeManager m_TimeManager;
	public DynamicSave m_DynamicSave;

	private tk2dAnimatedSprite m_Sprite;
	private float m_Angle = 0;
	/// <summary>Clip played toward the angle ("Walk", "Stand"...), null while a named clip plays.</summary>
	private string m_Action = "Stand";
	private List<Vector2> m_Path;	// world points
	private int m_PathIndex;
	private bool m_Moving = false;
	private bool m_CanMove = true;
	private bool m_Stopped = false;
	private bool m_Suspicious = false;
	private bool m_GoingToDonut = false;	// from SetFocusOnDonut to the end of the eating clip
	private bool m_Crawling = false;
	private bool m_Acting = false;			// the player's action or shot: no walking meanwhile
	private string m_EndClip;				// the once-clip whose end is awaited
	private string m_EndEvent;				// posted when it ends
	private float m_StunTimer = -1;
	private HiddenMode m_HiddenMode = HiddenMode.None;

	// What a suspicious or stunned guard goes back to
	private float m_ResumeAngle;
	private string m_ResumeAction;
	private string m_ResumeClip;
	private Vector3 m_ResumeScale;
	private bool m_ResumeCone;

	private Vector3 m_StartPosition;
	private Floor m_StartFloor;
	private Vector3 m_CheckPointPosition;
	private Floor m_CheckPointFloor;

	void Awake()
	{
		for (Transform t = transform.parent; m_CurrentFloor == null && t != null; t = t.parent)
		{
			m_CurrentFloor = t.GetComponent<Floor>();
		}
		if (m_Grid == null)
		{
			m_Grid = m_CurrentFloor.GetComponentInChildren<Grid>();
		}
	}

	void Start()
	{
		m_Sprite = GetComponent<tk2dAnimatedSprite>();
		if (m_TimeManager == null)
		{
			m_TimeManager = (TimeManager)FindObjectOfType(typeof(TimeManager));
		}
		if (m_DynamicSave == null)
		{
			m_DynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
		}
		m_StartPosition = transform.position;
		m_StartFloor = m_CurrentFloor;
		if (name == "Perso")
		{
			// the box item of the inventory bar
			NotificationCenter.DefaultCenter.AddObserver(this, "OnInventoryItemClicked");
		}
		SaveInitialState();
	}

	void Update()
	{
		float dt = m_TimeManager.GetDeltaTime();
		if (m_StunTimer >= 0)
		{
			m_StunTimer += dt;
			if (m_StunTimer >= GameParameters.Params.m_MOProjectileStunTime)
			{
				Unblind();
				Resume();
			}
			return;
		}
		if (!m_Moving || m_Stopped || m_Suspicious)
		{
			return;
		}
		// Walks m_Speed * dt along the path, turning at each point
		float step = m_Speed * dt;
		while (m_Moving && step > 0)
		{
			Vector3 target = m_Path[m_PathIndex];
			target.z = transform.position.z;
			Vector3 dir = target - transform.position;
			float distance = dir.magnitude;
			if (distance > step)
			{
				transform.position += dir * (step / distance);
				return;
			}
			transform.position = target;
			step -= distance;
			m_PathIndex++;
			if (m_PathIndex < m_Path.Count)
			{
				FaceNextPoint();
			}
			else
			{
				Arrive();
			}
		}
	}

	public Grid GetGrid()
	{
		return m_Grid;
	}

	public void ChangeFloor(Floor floor)
	{
		m_CurrentFloor = floor;
		m_Grid = floor.GetComponentInChildren<Grid>();
	}

	public float GetAngle()
	{
		return m_Angle;
	}

	/// <summary>
	/// Faces the angle: the current action's clip for it (if any) and the mirroring.
	/// </summary>
	public void Orient(float angle)
	{
		m_Angle = (angle % 360 + 360) % 360;
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Abs(scale.x) * (ClipAngle() == SnappedAngle() ? 1 : -1);
		transform.localScale = scale;
		if (m_Action != null)
		{
			PlayClip(ClipName(m_Action));
		}
	}

	/// <summary>
	/// Walks the path (grid units) from its first point; at its end a guard's NavPath is told (its
	/// LaxativeSensibility instead on a walk to the toilet).
	/// Nothing happens while the moving ability is off or the player acts.
	/// </summary>
	public void Move(GridPath path)
	{
		if (!CanMove())
		{
			return;
		}
		m_Path = new List<Vector2>();
		foreach (Vector2 point in path.m_Points)
		{
			m_Path.Add(point * Grid.CELL_SIZE);
		}
		m_PathIndex = 0;
		m_Moving = true;
		m_GoingToDonut = false;
		PlayAction("Walk");
		FaceNextPoint();
	}

	/// <summary>
	/// Walks to the donut; there SecurityAgent.StartEatDonut is called, and "OnDonutEated" is
	/// sent to the guard when the eating clip ends.
	/// </summary>
	public void MoveToDonut(GridPath path)
	{
		Move(path);
		m_GoingToDonut = true;
	}

	public bool IsMoving()
	{
		return m_Moving;
	}

	public void Stop()
	{
		m_Moving = false;
		if (m_Action == "Walk")
		{
			PlayAction("Stand");
		}
	}

	public void SetStopped(bool stopped)
	{
		m_Stopped = stopped;
	}

	/// <summary>
	/// True while frozen, suspicious, stunned or busy with a donut: NavPath waits.
	/// </summary>
	public bool IsStopped()
	{
		return m_Stopped || m_Suspicious || m_GoingToDonut || m_StunTimer >= 0;
	}

	public bool IsSeated()
	{
		return m_Seated;
	}

	/// <summary>
	/// False while the moving ability is off or the player acts: clicks must not walk it.
	/// </summary>
	public bool CanMove()
	{
		return m_CanMove && !m_Acting;
	}

	public void DisableMovingAbility()
	{
		m_CanMove = false;
		Stop();
	}

	public void EnableMovingAbility()
	{
		m_CanMove = true;
	}

	/// <summary>
	/// Crawling in a duct: the "Crawl" clips are played.
	/// </summary>
	public void StartCrawl()
	{
		m_Crawling = true;
		Orient(m_Angle);
	}

	public void EndCrawl()
	{
		m_Crawling = false;
		Orient(m_Angle);
	}

	/// <summary>
	/// Plays the clip of that name as it is, whatever the angle.
	/// </summary>
	public void SetAnimation(string animName)
	{
		m_Action = null;
		PlayClip(animName);
	}

	/// <summary>
	/// The player stops and plays "Action_<angle>", then "OnEndGenericAction" is posted. The icons
	/// are not shown.
	/// </summary>
	public void PlayGenericAction(float angle, List<string> icons)
	{
		Stop();
		PlayOnce("Action", angle, "OnEndGenericAction");
		m_Acting = true;
	}

	/// <summary>
	/// The player stops and plays "Shoot_<angle>".
	/// </summary>
	public void PlayShootAnimation(float angle, List<string> icons)
	{
		Stop();
		PlayOnce("Shoot", angle, null);
		m_Acting = true;
	}

	/// <summary>
	/// The guard faces the shooter (rotation) and stands stunned ("Stunned_<angle>"), stopped and
	/// blind, for m_MOProjectileStunTime, then goes on as before.
	/// </summary>
	public void HitByProjectile(float rotation)
	{
		Freeze();
		m_Suspicious = false;
		if (m_StunTimer < 0)
		{
			VisionCone cone = GetComponent<VisionCone>();
			if (cone != null)
			{
				m_ResumeCone = cone.enabled;
				cone.ResetToInitialState();
				cone.enabled = false;
			}
			SecurityAgent agent = GetComponent<SecurityAgent>();
			if (agent != null)
			{
				agent.enabled = false;
			}
		}
		m_StunTimer = 0;
		m_Action = "Stunned";
		Orient(rotation);
	}

	public HiddenMode GetHiddenMode()
	{
		return m_HiddenMode;
	}

	public void SetHiddenMode(HiddenMode mode)
	{
		m_HiddenMode = mode;
		Orient(m_Angle);
	}

	/// <summary>
	/// In the box, carried or put down in a loading zone.
	/// </summary>
	public bool IsHiddenInBox()
	{
		return m_HiddenMode == HiddenMode.Box || m_HiddenMode == HiddenMode.LoadingZone;
	}

	/// <summary>
	/// The guard stops and stands until MoveToDonut.
	/// </summary>
	public void SetFocusOnDonut()
	{
		Stop();
		m_GoingToDonut = true;
		PlayAction("Stand");
	}

	/// <summary>
	/// The guard stops where it is and stands (VisionCone turns it toward the player).
	/// </summary>
	public void SetSuspicious()
	{
		if (m_Suspicious)
		{
			return;
		}
		Freeze();
		m_Suspicious = true;
		PlayAction("Stand");
	}

	/// <summary>
	/// Back to the path or the clip it had, then SecurityAgent.OnEndSuspicious.
	/// </summary>
	public void EndSuspicious()
	{
		Resume();
		SecurityAgent agent = GetComponent<SecurityAgent>();
		if (agent != null)
		{
			agent.OnEndSuspicious();
		}
	}

	/// <summary>
	/// Plays "Surprised_<angle>" once with its sound, then stands.
	/// </summary>
	public void SetSurprised()
	{
		PlayOnce("Surprised", m_Angle, null);
		SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_PNJ_SURPRISED, false);
	}

	/// <summary>
	/// A click on the "Inv_Box" item puts the player in the box or takes it out; out of a loading
	/// zone, the zone lets it go and the player can move again.
	/// </summary>
	void OnInventoryItemClicked(NotificationCenter.Notification notif)
	{
		if ((string)notif.data["itemName"] != "Inv_Box")
		{
			return;
		}
		if (m_HiddenMode == HiddenMode.None)
		{
			SetHiddenMode(HiddenMode.Box);
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_BOX_IN, false);
			return;
		}
		if (m_HiddenMode == HiddenMode.LoadingZone)
		{
			foreach (LoadingZoneInteraction zone in FindObjectsOfType(typeof(LoadingZoneInteraction)))
			{
				if (zone.HasPlayerInside())
				{
					zone.RemovePlayer();
				}
			}
			EnableMovingAbility();
		}
		SetHiddenMode(HiddenMode.None);
		SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_BOX_OUT, false);
	}

	private void Arrive()
	{
		m_Moving = false;
		PlayAction("Stand");
		if (m_GoingToDonut)
		{
			GetComponent<SecurityAgent>().StartEatDonut();
			AwaitClipEnd(null);
			return;
		}
		LaxativeSensibility laxative = GetComponent<LaxativeSensibility>();
		if (laxative != null && laxative.IsGoingToToilet())
		{
			// at the toilet, off its patrol
			laxative.OnToiletReached();
			return;
		}
		NavPath navPath = GetComponent<NavPath>();
		if (navPath != null)
		{
			navPath.ObjectArrived();
		}
	}

	/// <summary>
	/// Faces the first point of the rest of the path that is not where the object stands.
	/// </summary>
	private void FaceNextPoint()
	{
		for (int i = m_PathIndex; i < m_Path.Count; i++)
		{
			Vector2 dir = m_Path[i] - (Vector2)transform.position;
			if (dir != Vector2.zero)
			{
				float angle = Vector2.Angle(-Vector2.up, dir.normalized);
				if (dir.x > 0)
				{
					angle = 360 - angle;
				}
				Orient(angle);
				return;
			}
		}
	}

	private void PlayAction(string action)
	{
		m_Action = action;
		Orient(m_Angle);
	}

	/// <summary>
	/// Plays "<action>_<angle>" once; at its end the object stands and eventName is posted.
	/// </summary>
	private void PlayOnce(string action, float angle, string eventName)
	{
		m_Action = null;
		Orient(angle);
		// the actions have no box or crawl clips of their own
		PlayClip(action + "_" + ClipAngle().ToString("000"));
		AwaitClipEnd(eventName);
	}

	private void AwaitClipEnd(string eventName)
	{
		m_EndClip = m_Sprite.CurrentClip.name;
		m_EndEvent = eventName;
		m_Sprite.animationCompleteDelegate = OnClipEnd;
	}

	private void OnClipEnd(tk2dAnimatedSprite sprite, int clipId)
	{
		if (sprite.CurrentClip.name != m_EndClip)
		{
			return;
		}
		sprite.animationCompleteDelegate = null;
		m_EndClip = null;
		if (m_GoingToDonut)
		{
			m_GoingToDonut = false;
			SendMessage("OnDonutEated");
			return;
		}
		m_Acting = false;
		PlayAction("Stand");
		if (m_EndEvent != null)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, m_EndEvent);
		}
	}

	/// <summary>
	/// Keeps what to go back to, unless already suspicious or stunned.
	/// </summary>
	private void Freeze()
	{
		if (m_Suspicious || m_StunTimer >= 0)
		{
			return;
		}
		m_ResumeAngle = m_Angle;
		m_ResumeAction = m_Action;
		m_ResumeClip = m_Sprite.CurrentClip.name;
		m_ResumeScale = transform.localScale;
	}

	private void Resume()
	{
		m_Suspicious = false;
		m_StunTimer = -1;
		m_Action = m_ResumeAction;
		Orient(m_ResumeAngle);
		transform.localScale = m_ResumeScale;
		if (m_Action == null)
		{
			PlayClip(m_ResumeClip);
		}
		else if (m_Moving)
		{
			FaceNextPoint();
		}
	}

	private void Unblind()
	{
		VisionCone cone = GetComponent<VisionCone>();
		if (cone != null)
		{
			cone.enabled = m_ResumeCone;
		}
		SecurityAgent agent = GetComponent<SecurityAgent>();
		if (agent != null)
		{
			agent.enabled = true;
		}
	}

	/// <summary>
	/// The 45-degree step of the angle, 0 to 315.
	/// </summary>
	private int SnappedAngle()
	{
		return Mathf.RoundToInt(m_Angle / 45) * 45 % 360;
	}

	/// <summary>
	/// The angle of the clip, 0 to 180 (over 180 the clip of 360 - angle is mirrored).
	/// </summary>
	private int ClipAngle()
	{
		int angle = SnappedAngle();
		return angle > 180 ? 360 - angle : angle;
	}

	private string ClipName(string action)
	{
		string prefix = m_Crawling ? "Crawl" : (m_HiddenMode == HiddenMode.None ? "" : "Box");
		return prefix + action + "_" + ClipAngle().ToString("000");
	}

	/// <summary>
	/// Plays the clip from its start, unless it is a looped clip already playing.
	/// </summary>
	private void PlayClip(string clipName)
	{
		if (m_Sprite == null || (m_Sprite.CurrentClip.name == clipName && m_Sprite.CurrentClip.loop))
		{
			return;
		}
		m_Sprite.clipId = m_Sprite.GetClipIdByName(clipName);
		m_Sprite.Play();
	}

	#region IStateObject implementation

	public void SaveInitialState()
	{
		m_DynamicSave.AddStateObject(this);
	}

	public void SaveState(Vector3 playerPos, Vector3 cameraPos)
	{
		m_CheckPointPosition = playerPos;
		m_CheckPointFloor = m_CurrentFloor;
	}

	public void ResetToInitialState()
	{
		ResetTo(m_StartFloor, m_StartPosition);
	}

	public void ResetToPreviousState()
	{
		ResetTo(m_CheckPointFloor, m_CheckPointPosition);
	}

	/// <summary>
	/// Every moving object stops and stands, able to move, out of every mode; the player also goes
	/// back to the floor and position (NavPath places the guards).
	/// </summary>
	private void ResetTo(Floor floor, Vector3 position)
	{
		if (m_StunTimer >= 0)
		{
			Unblind();
		}
		if (m_Sprite != null && m_EndClip != null)
		{
			m_Sprite.animationCompleteDelegate = null;
		}
		m_EndClip = null;
		m_Moving = false;
		m_CanMove = true;
		m_Stopped = false;
		m_Suspicious = false;
		m_GoingToDonut = false;
		m_Crawling = false;
		m_Acting = false;
		m_StunTimer = -1;
		m_HiddenMode = HiddenMode.None;
		PlayAction("Stand");
		if (name == "Perso")
		{
			if (floor != m_CurrentFloor)
			{
				ChangeFloor(floor);
				transform.parent = floor.transform.Find("PlayerLayer");
			}
			transform.position = position;
		}
	}

	#endregion
}
