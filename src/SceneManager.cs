using UnityEngine;

/// <summary>
/// SceneManager class
/// Kept over scene loads. On "OnLoadScene" it remembers the scene asked for and loads the "LevelLoader" scene,
/// whose LevelLoader then loads the remembered scene in the background.
/// </summary>
[AddComponentMenu("Scripts/Game/SceneManager")]
public class SceneManager : MonoBehaviour {

	/// <summary>
	/// Name of the scene the LevelLoader loads
	/// </summary>
	public string m_LevelToLoad;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLoadScene");
	}

	void OnLoadScene(NotificationCenter.Notification notif)
	{
		m_LevelToLoad = (string)notif.data["scene"];
		Application.LoadLevel("LevelLoader");
	}
}
