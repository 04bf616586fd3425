using UnityEngine;

/// <summary>
/// Icon alarm class. 
/// When player is far from the SNCF bullet, an alarm icon is display on the bullet
/// to inform player it needs to get back closer
/// </summary>
[AddComponentMenu("Scripts/Icons/IconAlarm")]
public class IconAlarm : BaseIcon 
{
	public GameObject m_Stand;

	private GameCameraBase m_Camera;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start()
	{
		base.Start ();
		
		m_Camera = Camera.main.GetComponent<GameCameraTablet>();
	}
	
	/// <summary>
	/// Update this instance.
	/// Update base class, and check if the new position of the icon is inside the camera, and
	/// correct it if it is outside
	/// </summary>
	public override void Update()
	{
		base.Update ();
		
		transform.localPosition = SetInsideCameraView(transform.localPosition);
	}
	
	/// <summary>
	/// Sets the inside camera view.
	/// </summary>
	/// <returns>
	/// The inside camera view.
	/// </returns>
	/// <param name='pos'>
	/// Position.
	/// </param>
	private Vector3 SetInsideCameraView(Vector3 pos)
	{
		Vector2 resolution = m_Camera.GetScaledResolution();
		Vector3 cameraPos = m_Camera.transform.position;
		Renderer renderer = this.renderer;
		if (renderer == null)
		{
			renderer = GetComponentInChildren<Renderer>();
		}
			
		// check on x
		if (pos.x + renderer.bounds.size.x < cameraPos.x)
		{
			pos.x = cameraPos.x;
		}
		else if (pos.x > cameraPos.x + resolution.x)
		{
			pos.x = cameraPos.x + resolution.x - renderer.bounds.size.x;
		}
		
		// check on y
		if (pos.y + renderer.bounds.size.y < cameraPos.y)
		{
			pos.y = cameraPos.y;
		}
		else if (pos.y > cameraPos.y + resolution.y)
		{
			pos.y = cameraPos.y + resolution.y - renderer.bounds.size.y;
		}
		
		return pos;
	}

}
