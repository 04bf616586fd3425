using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Icon loader class.
/// Loads all the icons in the resource directory and keep them as Objects. These objects can then
/// be instanciated on demand
/// </summary>
[AddComponentMenu("Scripts/Icons/IconLoader")]
public class IconLoader : MonoBehaviour 
{
	// The HUD pops that still remains the prefabs to used
	private Dictionary<string, Object> m_Icons;
	
	// Need a gameobject reference to "parent" all the icons generated at runtime
	public GameObject m_IconLayer;
	public InteractionManager m_InteractionManager = null;
	
	
	// Name of the prefabs of all icons
	private string[] m_IconPrefabsNames = {"Pop_Action","Pop_Callout", "Pop_GameOver", "Pop_Getout", "Pop_Look", 
										   "Pop_Sleep", "Pop_Donut", "Pop_Question", "Pop_Dizzy", "Pop_Sick", 
										   "Pop_Toilet", "Pop_Coffee"};
	
	private string m_IconFolder = "Prefabs/Pop/";
	
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	void Awake () 
	{
		// Find references :
		// Find the icon layer
		if (m_IconLayer == null)
		{
			m_IconLayer = GameObject.Find("IconLayer");
		}
		
		if (m_InteractionManager == null)
		{
			m_InteractionManager = (InteractionManager)FindObjectOfType(typeof(InteractionManager));
		}
		
		LoadIconPrefabs();
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Instantiates the icon.
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	public GameObject InstantiateIcon(string name)
	{
		// Instantiate object
		Object prefab;
		m_Icons.TryGetValue(name, out prefab);
		if (prefab != null)
		{
			GameObject icon = (GameObject)Instantiate(prefab);
			icon.transform.parent = m_IconLayer.transform;
			
			if (icon.collider != null)
			{
				m_InteractionManager.AddIconCollider(icon.collider);
			}
			
			return icon;
		}
		
		Debug.LogError("Pop " + name + " not loaded!!");
		return null;
	}
	
	/// <summary>
	/// Loads the icon prefabs.
	/// </summary>
	private void LoadIconPrefabs()
	{
		m_Icons = new Dictionary<string, Object>();
		
		foreach (string name in m_IconPrefabsNames)
		{
			Object prefab = Resources.Load(m_IconFolder + name);
			if (prefab != null)
			{
				m_Icons.Add(name, prefab);
			}
			else
			{
				Debug.LogError("Unable to load " + m_IconFolder + name);
			}
		}
	}
}
