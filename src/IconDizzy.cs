using UnityEngine;

/// <summary>
/// Icon Dizzy class.
/// Handles the "dizzy" icon that appears above head when something affects the player vision
/// 
/// When the icon is activate with a remaining time value :
/// - the icon starts with a number of stars that is proportional to the remaining time
/// - once the total time is elapsed, the icon is deactivated
/// </summary>
public class IconDizzy : BaseIcon 
{

	// Reference to the animated sprite 
	private tk2dAnimatedSprite m_AnimatedSprite;
	
	// Reference to the time manager
	private TimeManager m_TimeManager;
	
	// Current time (negative = deactivated)
	private float m_CurrentTime = -1.0f;
	// Total time for dizzyness
	private float m_TotalTime = 5.0f;
	
	// Number of stars for the icon
	private int m_StarCount = 4;
	
	/// <summary>
	/// Start animator
	/// </summary>
	public override void Start()
	{
		// Get a reference to the animated sprite
		m_AnimatedSprite = GetComponent<tk2dAnimatedSprite>();
		
		// Set the default number of stars
		m_StarCount = 4;
		ChangeStarCount();
		
		m_TimeManager = (TimeManager)FindObjectOfType(typeof(TimeManager));
	}
	
	/// <summary>
	/// Updates the dizzy status, and stars number if necessary
	/// </summary>
	public override void Update()
	{
		base.Update ();
		if (m_CurrentTime >= 0)
		{
			m_CurrentTime +=m_TimeManager.GetDeltaTime();
			if (m_CurrentTime >= m_TotalTime)
			{
				DeActivate();
			}
			else if ((m_CurrentTime >= m_TotalTime * 0.75f) && (m_StarCount > 1))
			{
				m_StarCount --;
				ChangeStarCount();
			}
			else if ((m_CurrentTime >= m_TotalTime * 0.5f) && (m_StarCount > 2))
			{
				m_StarCount --;
				ChangeStarCount();
			}
			else if ((m_CurrentTime >= m_TotalTime * 0.25f) && (m_StarCount > 3))
			{
				m_StarCount --;
				ChangeStarCount();
			}
		}
	}
	
	/// <summary>
	/// Activate the icon with default time
	/// </summary>
	public override void Activate ()
	{
		base.Activate ();
		m_CurrentTime = 0.0f;
		
		if (m_AnimatedSprite != null)
		{
			m_StarCount = 4;
			ChangeStarCount();
		}
		
	}
	
	/// <summary>
	/// DeActivate the icon
	/// </summary>
	public override void DeActivate ()
	{
		base.DeActivate();
		m_CurrentTime = -1.0f;
	}
	
	/// <summary>
	/// Activates the with time.
	/// </summary>
	/// <param name='time'>
	/// Time.
	/// </param>
	public void ActivateWithTime(float time)
	{
		// "Reactivate" the same icon class
		Activate();
		
		// Setting the time
		m_CurrentTime = time;
		
		// Setting the right number of stars
		m_StarCount = (int)((m_TotalTime - m_CurrentTime)/(m_TotalTime * 0.25f)) + 1;
		if (m_StarCount > 4)
		{
			m_StarCount = 4;
		}
		ChangeStarCount();
	}
	
	/// <summary>
	/// Sets the total time.
	/// </summary>
	/// <param name='time'>
	/// Time.
	/// </param>
	public void SetTotalTime(float time)
	{
		m_TotalTime = time;
	}
	
	/// <summary>
	/// Changes the star count.
	/// </summary>
	private void ChangeStarCount()
	{
		// Get the clip id
		int clipID = m_AnimatedSprite.GetClipIdByName("FX_Stars_0" + m_StarCount);
		
		m_AnimatedSprite.clipId = clipID;
		m_AnimatedSprite.Play(m_AnimatedSprite.ClipTimeSeconds);
	}
}
