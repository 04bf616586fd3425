/*
 * An in-game screen whose button container is shown or hidden together with the screen. Any
 * interactive item, or the Escape key, posts a pause notification first and then asks for the
 * pause screen to be displayed.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/IngameGUI")]
public class IngameGUI : GUIScreen
{
	#region Unity Methods
	public override void Awake()
	{
		transform.FindChild("Cont_Boutons").gameObject.SetActive(true);

		base.Awake();
	}
	#endregion

	#region IGUIScreen
	public override void OnInteractiveItem(string item)
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnPauseGame");

		Hashtable data = new Hashtable();
		data.Add("screenID", GUIManager.GUIType.PauseGUI);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", data);
	}

	public override bool OnInputKey()
	{
		if (!m_IsActive)
			return false;

		// Retour menu d'options
		if (Input.GetKey(KeyCode.Escape))
		{
			// Escape reuses the item handler, so it pauses exactly like a button; GetKey stays
			// true on every frame the key is held.
			OnInteractiveItem(string.Empty);
			return true;
		}

		return false;
	}
	#endregion

	public override void Activate(bool active)
	{
		base.Activate(active);

		Transform container = transform.Find("Cont_Boutons");
		container.gameObject.SetActive(active);
	}
}
