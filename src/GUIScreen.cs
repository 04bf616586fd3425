///-----------------------------------------------------------------------------
// Class:	GUIScreen
// Description:	Base class for all other screens
///-----------------------------------------------------------------------------

using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/GUI/GUIScreen")]
[System.Serializable]
public class GUIScreen : MonoBehaviour
{
    public GUIManager.GUIType m_Type;
	/// <summary>
	/// Static, so the first screen to wake finds the manager and all later screens share it.
	/// </summary>
	protected static GUIManager m_GuiManager;
	public TextManager m_TextManager;

	protected bool m_IsActive;
	protected bool m_Fading;
	protected Collider[] m_Colliders;

	protected Dictionary<string , GUIButton> m_Buttons = new Dictionary<string , GUIButton>();

	#region MonoBehaviour
	public virtual void Awake()
	{
		// Colliders and buttons are cached once, so children added after Awake are never raycast
		// or routed. Buttons are keyed by GameObject name, and a duplicate name makes
		// Dictionary.Add throw.
		m_Colliders = GetComponentsInChildren<Collider>();
		
		GUIButton[] buttons = GetComponentsInChildren<GUIButton>();
		for(int i = 0 ; i < buttons.Length; i ++)
		{
			m_Buttons.Add(buttons[i].name , buttons[i]);
		}

		// check if we have our GUI Manager
		if(m_GuiManager == null)
		{
			// find it
			m_GuiManager = (GUIManager)FindObjectOfType(typeof(GUIManager));
		}

		if(m_TextManager == null)
		{
			m_TextManager = (TextManager)FindObjectOfType(typeof(TextManager));
		}

		
		m_IsActive = false;
		// A GUIManager must already exist in the scene, or this call fails on null.
		m_GuiManager.RegisterScreen(this , m_Type);
	}

    public virtual void Update()
    {

	}
	#endregion

	#region GUI Base Functionality
	public virtual void Reset()
	{
		gameObject.SetActive(false);
		m_IsActive = false;
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
		// Every child animation is rewound and sampled, so the screen opens on its first frame
		// rather than where it was last hidden.
		RewindAllAnims();
		
		m_IsActive = true;
		// Showing cancels any pending fade, so a later fade notification is ignored by subclasses
		// that check m_Fading.
		m_Fading = false;
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
		m_IsActive = false;
	}

	public virtual bool IsDetachable()
	{
		return false;
	}

	public virtual void OnAnimationEvent(string eventName)
	{

	}

	public virtual void OnInteractiveItem(string item)
	{

	}
	
	public virtual void OnButton(string item)
	{

	}
	
	public void OnInteractiveItemDown(string item)
	{
		if(m_Buttons.ContainsKey(item))
		{
			m_Buttons[item].OnClicDown();
		}
	}
	
	/// <summary>
	/// OnButton fires only if this button is still in CLIC_DOWN, so press and release must both
	/// land on the same button. For example, pressing "A" then releasing on "B" fires nothing, and
	/// the loop below resets A.
	/// </summary>
	public void OnInteractiveItemUp(string item)
	{
		bool foundButton = false;
		
		if(m_Buttons.ContainsKey(item))
		{
			if(m_Buttons[item].GetState() == GUIButton.ButtonState.BUTTON_CLIC_DOWN)
			{
				OnButton(item);
			}

			foundButton = true;
		}

		// Every button is released, not only the one under the pointer, so none stays stuck
		// pressed. A release on a collider that is not a button goes to OnInteractiveItem instead.
		foreach(string key in m_Buttons.Keys)
		{
			m_Buttons[key].OnClicUp();
		}
		
		if(foundButton)
			return;
		else
			OnInteractiveItem(item);
	}
	
	public virtual void OnInteractiveItemRollOver(string item)
	{
		if(m_Buttons.ContainsKey(item))
		{
			m_Buttons[item].OnRollOver();
            return;
		}
	}

	public void OnEmptyMouseUp()
	{
		foreach(string key in m_Buttons.Keys)
		{
			m_Buttons[key].OnClicUp();
		}
	}

	public virtual bool OnInputKey()
	{
		return false;
	}
	
	/// <summary>
	/// Returns the first collider in cached order that the ray hits within 1000 units, not the
	/// nearest one. An inactive screen never reports hits.
	/// </summary>
	public virtual Collider Raycast(Ray ray)
	{
		if(!m_IsActive)
		{
			return null;
		}

		RaycastHit hit;

		
		foreach(Collider col in m_Colliders)
		{
			if(col.Raycast(ray, out hit, 1000.0F)) {
				return hit.collider;
			}
		}

		return null;
	}

	public virtual void Activate(bool active)
	{
		m_IsActive = active;
	}

    public bool IsActive()
	{
		return m_IsActive;
	}

	#endregion
	
	#region Animation Methods
	protected void SetAnimSpeed(Animation anim , float speed)
	{
		foreach (AnimationState state in anim) {
			// Set the speed of the animation
			state.speed = speed;
		}
	}

	protected void SetAnimTime(Animation anim , float time)
	{
		foreach (AnimationState state in anim) {
			// Set the time of the animation
			state.time = time;
		}
	}

	protected void RewindAnim(Animation anim)
	{
		foreach (AnimationState state in anim) {
			// Set the time of the animation
			state.time = 0;
		}
	}

	protected void RewindAllAnims()
	{
		Animation[] anims = GetComponentsInChildren<Animation>();

		foreach (Animation anim in anims)
		{
			foreach (AnimationState state in anim)
			{
				// Set the time of the animation
				state.time = 0;
			}
			// Sample applies the rewound pose at once instead of waiting for the next animation
			// update.
			anim.Sample();
		}
	}

	protected Animation SetAnimation(GameObject cont , string clipName)
	{
		Animation anim = cont.GetComponent<Animation>();
		
		// Only selects the default clip; nothing starts playing.
		anim.clip = anim.GetClip(clipName);
	
		return anim;
	}
	#endregion
}
