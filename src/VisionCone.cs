/*
 * Each frame, checks whether the player is inside this guard's vision cone and drives detection
 * from that. Distances are measured from a point just ahead of the guard, and line of sight from
 * the guard itself. A close or mid-range unblocked sighting starts game over at once. A far
 * sighting starts a suspicion timer, which either runs out into game over or winds down through a
 * restart timer once the player is out of view. Three timers use -1 for idle and values from 0 up
 * for running. Two line renderers can draw the cone, and every reset hook returns all of this
 * state to idle.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu ("Scripts/Characters/VisionCone")]
public class VisionCone : MonoBehaviour, IStateObject 
{
	
	/// <summary>
	/// Parent for the flash object; when it is not assigned, Start searches for a child named
	/// GroundLayer two levels up, then three levels up.
	/// </summary>
	public Transform m_GroundLayer;

	/// <summary>
	/// Set when suspicion starts and cleared by CheckEndOfSuspicious. While it is true, hiding in a
	/// Box or LoadingZone no longer protects the player.
	/// </summary>
	private bool m_PlayerDetected = false;
	public bool m_DisplayCone = false;
	/// <summary>
	/// The tests against -1.0f compare for exact equality, so these timers must only ever be set to
	/// exactly -1.0f or counted up from 0.
	/// </summary>
	private float m_SuspiciousTimer = -1.0f;
	private float m_RestartTimer = -1.0f;
	private float m_GameOverTimer = -1.0f;
	
	public MovingObject m_MovingObject;
	public SecurityAgent m_SecurityAgent;
	public CyborgScientist m_Cyborg;
	public MovingObject m_Player;

	/// <summary>
	/// Outer radius of the suspicion band. StopMovingObject shrinks it by m_VCOffset, and ending or
	/// escalating suspicion grows it back by the same amount, so starts and ends must stay paired.
	/// </summary>
	private float m_ActualRadius3 = 0;
	
	private LineRenderer m_LineRender1 = null;
	private LineRenderer m_LineRender2 = null;

	private IconAlarm m_SuspiciousIcon = null;
	private IconAlarm m_DetectedIcon = null;
	private bool m_MustPlayPopAnim = false;
	private Flash m_Flash = null;
	
	public TimeManager m_TimeManager = null;
	public GameManager m_GameManager = null;
	public IconLoader m_IconLoader = null;

	public DynamicSave m_DynamicSave = null;
	
	private static GameObject m_FlashPrefab = null;

	/// <summary>
	/// Fills any unassigned references. It throws if no object named Perso or no IconLoader exists,
	/// or if the transform has fewer than two parents.
	/// </summary>
	void Start () 
	{
		if(m_MovingObject == null)
		{
			m_MovingObject = GetComponent<MovingObject>();
		}
		if(m_SecurityAgent == null)
		{
			m_SecurityAgent = GetComponent<SecurityAgent>();
		}
		if(m_Cyborg == null)
		{
			m_Cyborg = GetComponent<CyborgScientist>();
		}
		if(m_Player == null)
		{
			m_Player = GameObject.Find("Perso").GetComponent<MovingObject>();
		}
		if(m_GroundLayer == null)
		{
			m_GroundLayer = this.transform.parent.parent.Find("GroundLayer");
		}
		if(m_GroundLayer == null)
		{
			m_GroundLayer = this.transform.parent.parent.parent.Find("GroundLayer");
		}
		
		m_ActualRadius3 = GameParameters.Params.m_VCRadius3;
		
		Material lineMaterial = (Material)Resources.Load("PathMaterial");
		
		GameObject lineObject1 = new GameObject();
		m_LineRender1 = lineObject1.AddComponent<LineRenderer>();
		m_LineRender1.material = lineMaterial;
		// Reading renderer.material makes a per-renderer copy, so the two tints do not overwrite
		// each other on the shared PathMaterial.
		m_LineRender1.material.color = new Color(1,0,0,0.5f);
		m_LineRender1.SetWidth(3,3);
		lineObject1.transform.parent = this.transform;
		
		GameObject lineObject2 = new GameObject();
		m_LineRender2 = lineObject2.AddComponent<LineRenderer>();
		m_LineRender2.material = lineMaterial;
		m_LineRender2.material.color = new Color(1,0.5f,0,0.5f);
		m_LineRender2.SetWidth(3,3);
		lineObject2.transform.parent = this.transform;

		// Icons
		if(m_IconLoader == null)
		{
			m_IconLoader = (IconLoader)FindObjectOfType(typeof(IconLoader));
		}

		m_SuspiciousIcon = m_IconLoader.InstantiateIcon("Pop_Callout").GetComponent<IconAlarm>();
		m_SuspiciousIcon.Initialize(gameObject, new Vector2(0,100));
		
		m_DetectedIcon = m_IconLoader.InstantiateIcon("Pop_GameOver").GetComponent<IconAlarm>();
		m_DetectedIcon.Initialize(gameObject, new Vector2(0,100));

		// Managers
		if(m_TimeManager == null)
		{
			m_TimeManager = (TimeManager)FindObjectOfType(typeof(TimeManager));
		}

		if(m_GameManager == null)
		{
			m_GameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		}

		if(m_DynamicSave == null)
		{
			m_DynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
		}

		// Flash
		// Because loading is long, load prefab only once and affect only to the first instance, next ones will cloned from it
		if(m_FlashPrefab == null)
		{
			m_FlashPrefab = (GameObject)Resources.Load("Prefabs/VisionCone");
		}
		m_Flash = ((GameObject)Instantiate(m_FlashPrefab)).GetComponent<Flash>();
		m_Flash.SetPNJ(gameObject);
		if(m_GroundLayer != null)
		{
			m_Flash.transform.parent = m_GroundLayer;
		}
		else
		{
			Debug.LogWarning("No Ground Layer set for VisionCone : " + name);
		}

		// Must come after m_DynamicSave is found, because SaveInitialState registers this object
		// with it.
		SaveInitialState();
	}
	
	void Update () 
	{
		// After detection, this counts with Time.deltaTime up to m_VCDelayBeforeGameOver. From
		// then on it posts the game over screen request every frame until the game manager reports
		// the screen is shown.
		if(!m_GameManager.IsGameOverDisplayed() && m_GameOverTimer >= 0.0f)
		{
			m_GameOverTimer += Time.deltaTime;
			if(m_GameOverTimer >= GameParameters.Params.m_VCDelayBeforeGameOver)
			{
				Hashtable ht = new Hashtable();
				ht.Add("screenID", GUIManager.GUIType.GameOverGUI);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", ht);
			}
		}

		// Once game over has started, no more detection or cone drawing happens, so the cone lines
		// keep their last vertices.
		if(m_GameOverTimer >= 0.0f)
		{
			return;
		}
		
		// Facing is straight down rotated clockwise by the guard's angle. For example, angle 0
		// gives (0,-1) and angle 90 gives (-1,0).
		Quaternion rotationQuat = Quaternion.AngleAxis(m_MovingObject.GetAngle(), -Vector3.forward);
		Vector2 facing = rotationQuat * -Vector2.up;
		
		// Moves the cone apex m_VCOffset ahead along the facing. Zone distances come from this
		// point, while occlusion is tested from the guard's position.
		Vector2 center = (Vector2)transform.position + facing * GameParameters.Params.m_VCOffset;
		
		Vector2 playerDir = m_Player.transform.position - (Vector3)center;
		float sqrMag = playerDir.sqrMagnitude;
		
		// Every hidden mode hides by default. A Box fails once the player is detected or within
		// m_VCBoxRadius, a LoadingZone fails once detected, and for a SecurityAgent or
		// CyborgScientist neither Newspaper nor Box ever hides.
		bool playerHidden = m_Player.GetHiddenMode() != MovingObject.HiddenMode.None;
		if(m_Player.GetHiddenMode() == MovingObject.HiddenMode.Box)
		{
			if((m_PlayerDetected == true) || (sqrMag <= GameParameters.Params.m_VCBoxRadius * GameParameters.Params.m_VCBoxRadius))
			{
				playerHidden = false;
			}
		}

		if(m_Player.GetHiddenMode() == MovingObject.HiddenMode.LoadingZone)
		{
			if(m_PlayerDetected == true) 
			{
				playerHidden = false;
			}
		}

		if(m_SecurityAgent != null || m_Cyborg != null)
		{
			if(m_Player.GetHiddenMode() == MovingObject.HiddenMode.Newspaper)
			{
				playerHidden = false;
			}
		}

		if(m_SecurityAgent != null || m_Cyborg != null)
		{
			if(m_Player.GetHiddenMode() == MovingObject.HiddenMode.Box)
			{
				playerHidden = false;
			}
		}
		
		// Detection only applies on the same floor with god mode off; otherwise any suspicion
		// winds down.
		if(!playerHidden && m_Player.m_CurrentFloor == m_MovingObject.m_CurrentFloor && !m_GameManager.m_GodMode)
		{
			// Squared distances avoid square roots. Zones are the front half-disc within
			// m_VCRadius1, then bands out to m_VCRadius2 and m_ActualRadius3, narrowed by
			// m_VCAngle1 and m_VCAngle2.
			if(sqrMag <= m_ActualRadius3 * m_ActualRadius3)
			{
				float angle = Mathf.Abs(Vector2.Angle(facing, playerDir));
				// The close zone uses the whole front half (angle below 90) rather than
				// m_VCAngle1. With m_VCRadius1 at 100, an unblocked player 80 units away and 70
				// degrees off-axis ends the game.
				if(angle < 90.0f && sqrMag <= GameParameters.Params.m_VCRadius1 * GameParameters.Params.m_VCRadius1)
				{
					if(!m_MovingObject.GetGrid().CheckOcclusion(transform.position, m_Player.transform.position))
					{
						m_GameOverTimer = 0.0f;
						m_Player.Stop();
						m_Player.DisableMovingAbility();
						
						// SetSuspicious and the pop animation only fire here if suspicion was not
						// already running, so they are not repeated.
						if(m_SuspiciousTimer == -1.0f)
						{
							m_MovingObject.SetSuspicious();
							m_MustPlayPopAnim = true;
						}
						m_SuspiciousTimer = -1.0f;
						m_RestartTimer = -1.0f;
						
						m_SuspiciousIcon.DeActivate();
						m_DetectedIcon.Activate();

						m_Flash.GameOver();

						SoundHelper.PlayJingle(this, SoundType.FXSoundType.FX_IG_PNJ_GAMEOVER);

						SendMessage("OnPlayerDetected", SendMessageOptions.DontRequireReceiver);

						NotificationCenter.DefaultCenter.PostNotification(this, "OnDisableInteractions");
						Hashtable ht = new Hashtable();
						NotificationCenter.DefaultCenter.PostNotification(this, "OnDisableInventory", ht);

						ht.Add("PNJ", gameObject);
						NotificationCenter.DefaultCenter.PostNotification(this, "OnGameOver", ht);
						NotificationCenter.DefaultCenter.PostNotification(this, "OnPauseGame");
					}
					else
					{
						CheckEndOfSuspicious(0);
					}
				}
				else if(angle < GameParameters.Params.m_VCAngle2 / 2.0f)
				{
					if(angle < GameParameters.Params.m_VCAngle1 / 2.0f)
					{
						// Middle band, from m_VCRadius1 out to m_VCRadius2, inside the narrow
						// m_VCAngle1 cone: an unblocked sighting ends the game with no suspicion
						// phase.
						if(sqrMag < GameParameters.Params.m_VCRadius2 * GameParameters.Params.m_VCRadius2
						   && sqrMag >= GameParameters.Params.m_VCRadius1 * GameParameters.Params.m_VCRadius1)
						{
							if(!m_MovingObject.GetGrid().CheckOcclusion(transform.position, m_Player.transform.position))
							{
								m_GameOverTimer = 0.0f;

								m_Player.Stop();
								m_Player.DisableMovingAbility();
								
								if(m_SuspiciousTimer == -1.0f)
								{
									m_MovingObject.SetSuspicious();
									m_MustPlayPopAnim = true;
								}
								m_SuspiciousTimer = -1.0f;
								m_RestartTimer = -1.0f;
								
								m_SuspiciousIcon.DeActivate();
								m_DetectedIcon.Activate();

								m_Flash.GameOver();

								SoundHelper.PlayJingle(this, SoundType.FXSoundType.FX_IG_PNJ_GAMEOVER);
								
								SendMessage("OnPlayerDetected", SendMessageOptions.DontRequireReceiver);

								NotificationCenter.DefaultCenter.PostNotification(this, "OnDisableInteractions");
								Hashtable ht = new Hashtable();
								NotificationCenter.DefaultCenter.PostNotification(this, "OnDisableInventory", ht);

								ht.Add("PNJ", gameObject);
								NotificationCenter.DefaultCenter.PostNotification(this, "OnGameOver", ht);
								NotificationCenter.DefaultCenter.PostNotification(this, "OnPauseGame");
							}
							else
							{
								CheckEndOfSuspicious(1);
							}
						}
						else if(sqrMag >= GameParameters.Params.m_VCRadius2 * GameParameters.Params.m_VCRadius2)
						{
							// Far band: an unblocked sighting raises suspicion, except when this
							// guard's SecurityAgent has m_DonutTarget set.
							if(!m_MovingObject.GetGrid().CheckOcclusion(transform.position, m_Player.transform.position)
							   && !(m_SecurityAgent != null && m_SecurityAgent.m_DonutTarget != null))
							{
								// Suspicion starts on the first sighting frame only; after that,
								// each frame of continued sighting adds time in
								// CheckSuspiciousGameOver.
								if(m_SuspiciousTimer == -1.0f && m_GameOverTimer == -1.0f)
								{
									StopMovingObject();
								}
								CheckSuspiciousGameOver();
							}
							else
							{
								CheckEndOfSuspicious(2);
							}
						}
						else
						{
							CheckEndOfSuspicious(3);
						}
					}
					else if(sqrMag >= GameParameters.Params.m_VCRadius2 * GameParameters.Params.m_VCRadius2)
					{
						if(!m_MovingObject.GetGrid().CheckOcclusion(transform.position, m_Player.transform.position)
						   && !(m_SecurityAgent != null && m_SecurityAgent.m_DonutTarget != null))
						{
							if(m_SuspiciousTimer == -1.0f && m_GameOverTimer == -1.0f)
							{
								StopMovingObject();
							}
							CheckSuspiciousGameOver();
						}
						else
						{
							CheckEndOfSuspicious(4);
						}
					}
					else
					{
						CheckEndOfSuspicious(5);
					}
				}
				else
				{
					CheckEndOfSuspicious(6);
				}
			}
			else
			{
				CheckEndOfSuspicious(7);
			}
			
			// While suspicious or detected, the guard turns toward the player and plays the pop
			// animation once, using the flipped clip when its x scale is negative.
			if(IsGameOver() || IsSuspicious())
			{
				OrientMovingObject(m_Player.transform.position - transform.position);

				if(m_MustPlayPopAnim)
				{
					if(animation)
					{
						if(transform.localScale.x >= 0)
						{
							animation.Play("Character_Pop");
						}
						else
						{
							animation.Play("Character_PopFlip");
						}
					}
					m_MustPlayPopAnim = false;
				}
			}
		}
		else
		{
			CheckEndOfSuspicious(8);
		}
		
		if(m_DisplayCone)
		{
			DrawVisionCone(center, facing);
		}
		else
		{
			// With display off, clearing the vertex counts every frame hides the lines.
			m_LineRender1.SetVertexCount(0);
			m_LineRender2.SetVertexCount(0);
		}
	}
	
	/// <summary>
	/// Clears the timers and the detection flag only. m_ActualRadius3, the icons and the flash keep
	/// their current state, unlike ResetToInitialState.
	/// </summary>
	public void ResetTimers()
	{
		m_SuspiciousTimer = -1.0f;
		m_RestartTimer = -1.0f;
		m_GameOverTimer = -1.0f;
		m_PlayerDetected = false;
	}

	public bool IsSuspicious()
	{
		return m_SuspiciousTimer >= 0;
	}

	public bool IsRestarting()
	{
		return m_RestartTimer >= 0;
	}

	public bool IsGameOver()
	{
		return m_GameOverTimer >= 0;
	}
	
	/// <summary>
	/// Starts suspicion. SetSuspicious is skipped during the restart phase, because the guard has
	/// not yet been ended by EndSuspicious.
	/// </summary>
	private void StopMovingObject()
	{
		m_PlayerDetected = true;
		if(m_RestartTimer == -1.0f)
		{
			m_MovingObject.SetSuspicious();
		}
		
		m_SuspiciousTimer = 0;
		m_RestartTimer = -1.0f;
		
		m_ActualRadius3 -= GameParameters.Params.m_VCOffset;

		m_SuspiciousIcon.Activate();

		m_Flash.Suspicious();

		m_MustPlayPopAnim = true;

		SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_IG_PNJ_SUSPICIOUS, false);
	}
	
	/// <summary>
	/// Uses the TimeManager's delta. For example, with m_VCSuspiciousDuration at 2, about two
	/// seconds of continuous far sighting runs the same game over sequence as a close sighting.
	/// </summary>
	private void CheckSuspiciousGameOver()
	{
		m_SuspiciousTimer += m_TimeManager.GetDeltaTime();
		
		if(m_SuspiciousTimer >= GameParameters.Params.m_VCSuspiciousDuration)
		{
			m_GameOverTimer = 0.0f;
			m_Player.Stop();
			m_Player.DisableMovingAbility();
			
			m_SuspiciousTimer = -1.0f;
			m_RestartTimer = -1.0f;
			
			m_ActualRadius3 += GameParameters.Params.m_VCOffset;
			
			m_SuspiciousIcon.DeActivate();
			m_DetectedIcon.Activate();
			
			m_Flash.GameOver();

			SoundHelper.PlayJingle(this, SoundType.FXSoundType.FX_IG_PNJ_GAMEOVER);

			SendMessage("OnPlayerDetected", SendMessageOptions.DontRequireReceiver);

			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisableInteractions");
			Hashtable ht = new Hashtable();
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisableInventory", ht);

			ht.Add("PNJ", gameObject);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnGameOver", ht);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnPauseGame");
		}
	}
	
	/// <summary>
	/// Called whenever the player is not being sighted. The first call after suspicion hides the
	/// icon, restores the radius and starts the restart timer. Later calls count up to
	/// m_VCRestartDuration and then call EndSuspicious. When both timers are idle, it only clears
	/// m_PlayerDetected.
	/// </summary>
	private void CheckEndOfSuspicious(int debug)
	{
		m_PlayerDetected = false;
		
		if(m_RestartTimer == -1.0f)
		{
			if(m_SuspiciousTimer >= 0)
			{
				m_RestartTimer = 0;
				
				m_ActualRadius3 += GameParameters.Params.m_VCOffset;

				m_SuspiciousIcon.DeActivate();

				m_Flash.Hide();

				m_SuspiciousTimer = -1.0f;
			}               
		}
		else
		{
			m_RestartTimer += m_TimeManager.GetDeltaTime();
			
			if(m_RestartTimer >= GameParameters.Params.m_VCRestartDuration)
			{
				m_SuspiciousTimer = -1.0f;
				m_MovingObject.EndSuspicious();
				m_RestartTimer = -1.0f;
			}
		}
	}
	
	/// <summary>
	/// Converts a direction into the angle used by the facing computation in Update. For example,
	/// (-1,0) gives 90, and (1,0) gives 90 flipped to 270.
	/// </summary>
	private void OrientMovingObject(Vector2 playerDir)
	{
		float angle = Vector2.Angle(-Vector2.up, playerDir.normalized);
		if(playerDir.x > 0)
		{
			angle = 360 - angle;
		}
		m_MovingObject.Orient(angle);
	}
	
	/// <summary>
	/// Draws the m_VCRadius1 to m_VCRadius2 band at m_VCAngle1 in red, and the m_VCRadius2 to
	/// m_ActualRadius3 band at m_VCAngle2 in orange, so the outer band's drawing shrinks while
	/// suspicion is running.
	/// </summary>
	private void DrawVisionCone(Vector2 center, Vector2 dir)
	{
		DrawArc(m_LineRender1, GameParameters.Params.m_VCRadius1, GameParameters.Params.m_VCRadius2, GameParameters.Params.m_VCAngle1, center, dir);
		DrawArc(m_LineRender2, GameParameters.Params.m_VCRadius2, m_ActualRadius3, GameParameters.Params.m_VCAngle2, center, dir);
	}
	
	/// <summary>
	/// Outlines a ring sector with 11 vertices: 5 along the inner radius in quarter steps, 5 back
	/// along the outer radius, and 1 closing vertex. For an angle of 60, the steps fall at -30,
	/// -15, 0, 15 and 30 degrees. All vertices sit at z -100.
	/// </summary>
	private void DrawArc(LineRenderer lineRenderer, float innerRadius, float outerRadius, float angle, Vector2 center, Vector2 dir)
	{
		lineRenderer.SetVertexCount(11);
		
		Quaternion rot1 = Quaternion.AngleAxis(-angle / 2.0f, -Vector3.forward);
		Quaternion rot2 = Quaternion.AngleAxis(angle / 2.0f, -Vector3.forward);
		
		int k = 0;
		
		for(int j = 0; j < 5; j++)
		{
			Quaternion rot = Quaternion.Slerp(rot1, rot2, 0.25f * j);
			Vector2 dir1 = rot * dir;
			Vector2 pos=  center + dir1 * innerRadius;
			lineRenderer.SetPosition(k, new Vector3(pos.x, pos.y, -100));
			k++;
		}
		for(int j = 0; j < 5; j++)
		{
			Quaternion rot = Quaternion.Slerp(rot2, rot1, 0.25f * j);
			Vector2 dir1 = rot * dir;
			Vector2 pos=  center + dir1 * outerRadius;
			lineRenderer.SetPosition(k, new Vector3(pos.x, pos.y, -100));
			k++;
		}
		
		Vector2 dir2 = rot1 * dir;
		Vector2 pos2=  center + dir2 * innerRadius;
		lineRenderer.SetPosition(k, new Vector3(pos2.x, pos2.y, -100));
	}

	#region IStateObject implementation

	public void SaveInitialState ()
	{
		m_DynamicSave.AddStateObject(this);
	}

	public void SaveState (Vector3 playerPos, Vector3 cameraPos)
	{
		// need not be saved
	}

	public void ResetToInitialState ()
	{
		m_ActualRadius3 = GameParameters.Params.m_VCRadius3;
		m_SuspiciousTimer = -1.0f;
		m_RestartTimer = -1.0f;
		m_GameOverTimer = -1.0f;
		m_PlayerDetected = false;

		m_SuspiciousIcon.Reset();
		m_DetectedIcon.Reset();
		m_Flash.Hide();
	}
	
	/// <summary>
	/// Same as the initial reset, since SaveState keeps nothing to return to.
	/// </summary>
	public void ResetToPreviousState ()
	{
		m_ActualRadius3 = GameParameters.Params.m_VCRadius3;
		m_SuspiciousTimer = -1.0f;
		m_RestartTimer = -1.0f;
		m_GameOverTimer = -1.0f;
		m_PlayerDetected = false;

		m_SuspiciousIcon.Reset();
		m_DetectedIcon.Reset();
		m_Flash.Hide();
	}

	#endregion
}
