/*
 * Shows a row of intro images that slide horizontally to the selected index, driven by arrow
 * buttons or arrow keys. The arrows are hidden while a slide animates and reappear when it
 * arrives. Stepping past the last image starts a fade; when the fade-out begins, the screen posts
 * level parameters, loads the intro scene and hides.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/IntroGUI")]
public class IntroGUI : GUIScreen
{
	public float m_Speed = 2000.0f;
	/// <summary>
	/// Spacing between image slots: image n sits at base x minus n times this value.
	/// </summary>
	private static float IMAGE_OFFSET = 1376.0f;

	private int m_ImagesCount;
	private Transform m_ContImages;
	private GameObject m_ContArrows;
	private Vector3 m_BasePosition;

	/// <summary>
	/// Vector3.zero means no slide is in progress.
	/// </summary>
	private Vector3 m_TargetPosition;
	private int m_Offset;

	#region Unity Methods
	public override void Awake()
	{
		m_ContImages = transform.Find("Cont_Images");
		m_ImagesCount = m_ContImages.childCount;
		m_ContArrows = transform.Find("Cont_Bt").gameObject;
		m_BasePosition = m_ContImages.localPosition;

		base.Awake();

		GUIScreen.m_GuiManager.AddToMiddleCenter(transform);
	}
	#endregion

	#region IGUIScreen
	public override void Reset()
	{
		base.Reset();

		// Registers for the fade-out notification handled by OnFadeOutStart.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFadeOutStart");
	}

	public override void Show()
	{
		base.Show();

		m_ContImages.localPosition = m_BasePosition;
		m_TargetPosition = Vector3.zero;
		m_Offset = 0;
		m_ContArrows.SetActive(true);
	}

	public override bool IsDetachable()
	{
		return true;
	}

	public override void Update()
	{
		if (m_TargetPosition != Vector3.zero)
		{
			float currentPosX = m_ContImages.localPosition.x;
			float sign = Mathf.Sign(m_TargetPosition.x - currentPosX);
			// Moves at m_Speed units per second, e.g. 2000 × 0.02 s = 40 units per frame, so a
			// 1376-unit slide takes about 35 frames.
			currentPosX += sign * Time.deltaTime * m_Speed;

			// On overshoot, snap to the target and end the slide.
			if ((sign < 0 && currentPosX < m_TargetPosition.x) || (sign > 0 && currentPosX > m_TargetPosition.x))
			{
				currentPosX = m_TargetPosition.x;
				m_TargetPosition = Vector3.zero;
				m_ContArrows.SetActive(true);
			}

			Vector3 position = m_ContImages.localPosition;
			position.x = currentPosX;
			m_ContImages.localPosition = position;
		}
	}

	public override void OnButton(string item)
	{
		if (!m_IsActive)
			return;

		switch (item)
		{
			case "Bt_Left":
				ChangeImage(-1);
				break;
			case "Bt_Right":
				ChangeImage(1);
				break;
		}
	}

	public override bool OnInputKey()
	{
		if (!m_IsActive)
			return false;

		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			OnButton("Bt_Left");
			return true;
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			OnButton("Bt_Right");
			return true;
		}

		return false;
	}

	public override void OnAnimationEvent(string eventName)
	{

	}
	#endregion

	#region Other Methods
	private void ChangeImage(int offset)
	{
		// With 3 images, going back from index 0 gives -1 and plays the error sound, while going
		// forward from index 2 gives 3 and starts the fade.
		int newOffset = m_Offset + offset;

		if (newOffset < 0)
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_ERROR, false);
			return;
		}
		else
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_ARROW, false);
		}

		if (newOffset >= m_ImagesCount)
		{
			// Marks this screen as the one that requested the fade.
			m_Fading = true;
			m_IsActive = false;

			Hashtable data = new Hashtable();
			data.Add("screenID", GUIManager.GUIType.FadeGUI);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", data);
			return;
		}

		m_Offset = newOffset;

		m_TargetPosition = m_ContImages.position;
		// Keeps the world y and z and sets x from the base, e.g. index 2 gives base x minus 2752.
		m_TargetPosition.x = m_BasePosition.x - m_Offset * IMAGE_OFFSET;

		m_ContArrows.SetActive(false);
	}

	private void GoBack()
	{
		m_IsActive = false;
		m_Fading = true;		

		Hashtable data = new Hashtable();
		data.Add("screenID", GUIManager.GUIType.FadeGUI);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", data);
	}

	private void OnFadeOutStart()
	{
		// Ignores fade-outs this screen did not request, and repeats.
		if (!m_Fading)
			return;

		m_Fading = false;

		// Charge le niveau d'intro
		Hashtable data = new Hashtable();
		data.Add("world", 0);
		data.Add("level", 0);
		data.Add("isInMenuScene", true);
		data.Add("progressAnim", false);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSetLevelSelectionParameters", data);

		// The same table is reused, so the load request also carries the selection parameters.
		data.Add("scene", "ExWorld1_Lvl1");
		NotificationCenter.DefaultCenter.PostNotification(this, "OnLoadScene", data);

		Hide();
	}
	#endregion
}
