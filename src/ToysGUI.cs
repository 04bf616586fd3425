/*
 * Shows sixteen toy slots in a horizontally sliding strip, and marks each one locked or unlocked
 * from the current profile's saved toys. Show resets the strip to its starting position and first
 * toy, then fills in the name, description and collection percentage. The arrow buttons or keys
 * call ChangeToy, which sets a target x; Update slides the strip toward it and then shows the new
 * toy's texts. Back starts a fade through FadeGUI, and the OnFadeOutStart observer added in Reset
 * hides this screen only when GoBack started that fade.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/ToysGUI")]
public class ToysGUI : GUIScreen
{
	private static float TOY_OFFSET = 480f;
	private static int TOY_COUNT = 16;
	private Transform m_ContToys;
	public float m_Speed = 1000f;
	/// <summary>
	/// One child transform per slot, filled in Awake from "Cont_Toys/Cont_01" through
	/// "Cont_Toys/Cont_16".
	/// </summary>
	private Transform[] m_Toys = new Transform[ToysGUI.TOY_COUNT];
	private GameObject m_ToyName;
	private tk2dTextMesh m_Percentage;
	private GameObject m_Infos;
	private Vector3 m_BasePosition;
	/// <summary>
	/// Vector3.zero means no slide is in progress, and Update moves the strip only when this
	/// differs from it.
	/// </summary>
	private Vector3 m_TargetPosition;
	/// <summary>
	/// Index of the toy on display, from 0 to 15; its world is index / 4 + 1 and its level is index
	/// % 4 + 1.
	/// </summary>
	private int m_Offset;
	
	public override void Awake()
	{
		this.m_ContToys = base.transform.FindChild("Cont_Toys");
		for (int i = 0; i < ToysGUI.TOY_COUNT; i++)
		{
			this.m_Toys[i] = base.transform.FindChild("Cont_Toys/Cont_" + (i + 1).ToString("00"));
		}
		this.m_ToyName = base.transform.FindChild("Cont_Name").gameObject;
		this.m_Percentage = base.transform.FindChild("Cont_Titre/Total").GetComponent<tk2dTextMesh>();
		this.m_Infos = base.transform.FindChild("Cont_Infos").gameObject;
		// Captured once so that Show and ChangeToy measure every slot position from the strip's
		// starting x.
		this.m_BasePosition = this.m_ContToys.localPosition;
		base.Awake();
	}
	
	public override void Reset()
	{
		base.Reset();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFadeOutStart");
	}
	
	public override void Show()
	{
		base.Show();
		this.DisplayToys();
		this.m_ContToys.localPosition = this.m_BasePosition;
		this.m_TargetPosition = Vector3.zero;
		this.m_Offset = 0;
		this.SetCurrentToyName();
		this.SetPercentage();
	}
	
	public override void Update()
	{
		if (this.m_TargetPosition != Vector3.zero)
		{
			float currentPosX = this.m_ContToys.localPosition.x;
			float sign = Mathf.Sign(this.m_TargetPosition.x - currentPosX);
			// Moves m_Speed units per second toward the target; on overshoot x snaps to the
			// target, the slide ends and the toy's name appears.
			currentPosX += sign * Time.deltaTime * this.m_Speed;
			if ((sign < 0f && currentPosX < this.m_TargetPosition.x) || (sign > 0f && currentPosX > this.m_TargetPosition.x))
			{
				currentPosX = this.m_TargetPosition.x;
				this.m_TargetPosition = Vector3.zero;
				this.SetCurrentToyName();
			}
			Vector3 localPosition = this.m_ContToys.localPosition;
			localPosition.x = currentPosX;
			this.m_ContToys.localPosition = localPosition;
		}
	}
	
	public override void OnButton(string item)
	{
		if (!this.m_IsActive)
		{
			return;
		}
		if (item != null)
		{
			if (!(item == "Cont_Back"))
			{
				if (!(item == "Cont_ArrowL"))
				{
					if (item == "Cont_ArrowR")
					{
						this.ChangeToy(1);
						return;
					}
				}
				else
				{
					this.ChangeToy(-1);
					return;
				}
			}
			else
			{
				SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_CLOSE, false);
				this.GoBack();
				return;
			}
		}
	}
	
	public override bool OnInputKey()
	{
		if (!this.m_IsActive)
		{
			return false;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			this.OnButton("Cont_Back");
			return false;
		}
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			this.OnButton("Cont_ArrowL");
			return true;
		}
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			this.OnButton("Cont_ArrowR");
			return true;
		}
		return false;
	}
	
	public override void OnAnimationEvent(string eventName)
	{
	}
	
	private void DisplayToys()
	{
		for (int i = 0; i < ToysGUI.TOY_COUNT; i++)
		{
			// For example, slot 5 is world 2, level 2.
			int world = i / 4 + 1;
			int level = i % 4 + 1;
			GameObject unlocked = this.m_Toys[i].FindChild("unlocked").gameObject;
			GameObject locked = this.m_Toys[i].FindChild("locked").gameObject;
			if (StaticSave.GetCurrentProfile().IsToyFound(world, level))
			{
				unlocked.SetActive(true);
				locked.SetActive(false);
			}
			else
			{
				unlocked.SetActive(false);
				locked.SetActive(true);
			}
		}
	}
	
	private void SetCurrentToyName()
	{
		int world = this.m_Offset / 4 + 1;
		int level = this.m_Offset % 4 + 1;
		if (StaticSave.GetCurrentProfile().IsToyFound(world, level))
		{
			// For example, offset 6 gives "Toy_W2_L3".
			string objectID = "Toy_W" + world + "_L" + level;
			this.SetText(this.m_ToyName, this.m_TextManager.GetObjectObtentionDesc(objectID));
			this.SetText(this.m_Infos, this.m_TextManager.GetMenusText(objectID));
		}
		else
		{
			this.SetText(this.m_ToyName, "???");
			this.SetText(this.m_Infos, string.Empty);
		}
	}
	
	private void SetText(GameObject cont, string text)
	{
		// Writes the text to every tk2dTextMesh under the container and commits each one so the
		// change is applied.
		tk2dTextMesh[] textMeshes = cont.GetComponentsInChildren<tk2dTextMesh>();
		foreach (tk2dTextMesh textMesh in textMeshes)
		{
			textMesh.text = text;
			textMesh.Commit();
		}
	}
	
	private void SetPercentage()
	{
		int toysPercentage = StaticSave.GetCurrentProfile().GetToysPercentage();
		// Pads to two digits, so 7 becomes "07%".
		this.m_Percentage.text = toysPercentage.ToString("00") + "%";
		this.m_Percentage.Commit();
	}
	
	private void ChangeToy(int offset)
	{
		int newOffset = this.m_Offset + offset;
		// A move past either end plays the error sound and leaves the offset and strip unchanged.
		if (newOffset < 0 || newOffset >= ToysGUI.TOY_COUNT)
		{
			SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_ERROR, false);
			return;
		}
		SoundHelper.PlayFXSound(this, SoundType.FXSoundType.FX_GUI_ARROW, false);
		this.m_Offset = newOffset;
		this.m_TargetPosition = this.m_ContToys.position;
		// Each step shifts the strip left by TOY_OFFSET, so offset 2 targets base x minus 960; the
		// texts stay blank until Update ends the slide.
		this.m_TargetPosition.x = this.m_BasePosition.x - this.m_Offset * ToysGUI.TOY_OFFSET;
		this.SetText(this.m_ToyName, string.Empty);
		this.SetText(this.m_Infos, string.Empty);
	}
	
	private void GoBack()
	{
		this.m_IsActive = false;
		this.m_Fading = true;
		Hashtable data = new Hashtable();
		data.Add("screenID", GUIManager.GUIType.FadeGUI);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayScreen", data);
	}
	
	private void OnFadeOutStart()
	{
		// Ignores fades that GoBack did not start.
		if (!this.m_Fading)
		{
			return;
		}
		this.m_Fading = false;
		NotificationCenter.DefaultCenter.PostNotification(this, "OnToysHided");
		base.Hide();
	}
}
