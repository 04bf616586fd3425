using UnityEngine;

/// <summary>
/// LevelLoader class
/// A background level loader is used, and it needs a scene to be loaded before loading the actual level.
/// This scene is a black one with a "loading" text.
/// 
/// This class is instanciated during this loading scene to start the background loading process.
/// </summary>
[AddComponentMenu("Scripts/Game/LevelLoader")]
public class LevelLoader : MonoBehaviour {
	
	/// <summary>
	/// Prefab for the loading text
	/// </summary>
	public tk2dTextMesh	   m_LoadingText;
	
	/// <summary>
	/// Use this for initialization
	/// Starts background load of the level that is indicated by the SceneManager
	/// </summary>
	void Start () 
	{
		TextManager textManager = (TextManager)FindObjectOfType(typeof(TextManager));
		m_LoadingText.text = textManager.GetMenusText("Txt_Chargement");
		m_LoadingText.Commit();
		
		GameObject sceneManager = GameObject.Find("SceneManager");
		if (sceneManager != null)
		{
			Application.LoadLevelAsync(sceneManager.GetComponent<SceneManager>().m_LevelToLoad);
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		// Nothing to do !
	}
	

}
