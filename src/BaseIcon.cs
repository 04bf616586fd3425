using UnityEngine;

/// <summary>
/// Base icon class. Icons are spree to be displayed when something needs to be shown.
/// @see IconLoader
/// </summary>
public class BaseIcon : MonoBehaviour 
{
	protected GameObject m_Parent = null;
	protected Vector2 m_Offset = Vector2.zero;
	
	/// <summary>
	/// Start is called only once.
	/// </summary>
	public virtual void Start()
	{
		// Nothing to do !
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	public virtual void Update () 
	{
		// Move the icon according to the parent icon
		if (m_Parent != null)
		{
			Vector3 parentPosition = m_Parent.transform.position;
			parentPosition.x += m_Offset.x;
			parentPosition.y += m_Offset.y;
			parentPosition.z = 0.0f;
			transform.localPosition = parentPosition;
		}
	}
	
	/// <summary>
	/// Initialize the icon with a parent game object, and an offset related to it.
	/// </summary>
	/// <param name='parent'>
	/// Parent.
	/// </param>
	/// <param name='offset'>
	/// Offset.
	/// </param>
	public void Initialize(GameObject parent, Vector2 offset)
	{
		m_Parent = parent;
		m_Offset = offset;
		
		gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Gets the parent.
	/// </summary>
	/// <returns>
	/// The parent.
	/// </returns>
	public GameObject GetParent()
	{
		return m_Parent;
	}
	
	/// <summary>
	/// Activate this instance.
	/// Activates the icon, and compute the position of the icon from its parent position + offset
	/// </summary>
	public virtual void Activate()
	{
		// Only activate if the icon isn't already activated
		if (gameObject.activeInHierarchy == false)
		{
			gameObject.SetActive (true);
			
			// Compute the position
			if (m_Parent != null)
			{
				Vector3 parentPosition = m_Parent.transform.position;
				parentPosition.x += m_Offset.x;
				parentPosition.y += m_Offset.y;
				parentPosition.z = 0.0f;
				transform.localPosition = parentPosition;
			}
		}
	}
	
	
	/// <summary>
	/// DeActivate this instance.
	/// </summary>
	public virtual void DeActivate()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Reset this instance.
	/// </summary>
	/// 
	public virtual void Reset()
	{
		gameObject.SetActive(false);
	}
	
	
	


}
