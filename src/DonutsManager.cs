/*
 * Keeps the donuts lying in the level and which PNJ went for each: the level's pickable donuts
 * at the start, and the ones the player puts down at its feet by clicking a donut of the
 * inventory bar that shows its activation icon. A donut picked up or eaten leaves the list (an
 * eaten one disappears). The resets put the donuts back where they lay at the start or at the
 * checkpoint; a donut object is reused, or copied when all of its kind are lying, to be put down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Game/DonutsManager")]
public class DonutsManager : MonoBehaviour, IStateObject
{
	// Not serializable: SecurityAgent.m_DonutTarget must start null.
	public class Donut
	{
		public Transform m_DonutTransform;
		public GameObject m_PNJ;		// the PNJ going for it, null when free
	}

	// The donuts lying and where
	private class State
	{
		public List<Transform> m_Transforms = new List<Transform>();
		public List<Vector3> m_Positions = new List<Vector3>();
	}

	public MovingObject m_Player;
	public Inventory m_Inventory;
	public DynamicSave m_DynamicSave;

	private List<Donut> m_Donuts = new List<Donut>();
	private List<Transform> m_DonutObjects = new List<Transform>();	// lying or not
	private State m_InitialState;
	private State m_PreviousState;

	void Start()
	{
		if (m_Player == null)
		{
			m_Player = GameObject.Find("Perso").GetComponent<MovingObject>();
		}
		if (m_Inventory == null)
		{
			m_Inventory = (Inventory)FindObjectOfType(typeof(Inventory));
		}
		if (m_DynamicSave == null)
		{
			m_DynamicSave = (DynamicSave)FindObjectOfType(typeof(DynamicSave));
		}

		foreach (PickableObjectInteraction pickable in FindObjectsOfType(typeof(PickableObjectInteraction)))
		{
			if (IsDonut(pickable.name))
			{
				m_DonutObjects.Add(pickable.transform);
				AddDonut(pickable.transform);
			}
		}
		m_InitialState = GetState();

		NotificationCenter.DefaultCenter.AddObserver(this, "OnInventoryItemClicked");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnRemoveDonut");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnEatDonut");
		SaveInitialState();
	}

	public List<Donut> GetDonutList()
	{
		return m_Donuts;
	}

	/// <summary>
	/// A donut of the bar showing its activation icon is put down at the player's feet.
	/// </summary>
	void OnInventoryItemClicked(NotificationCenter.Notification notif)
	{
		string itemName = (string)notif.data["itemName"];
		if (!IsDonut(itemName))
		{
			return;
		}
		for (int i = 0; i < 3; ++i)
		{
			Inventory.InventoryItem item = m_Inventory.GetItem(i);
			if (item.m_Name == itemName && item.m_CurrentIcon == item.m_ActivationIcon)
			{
				Transform donut = GetFreeDonut(itemName);
				if (donut == null)
				{
					Debug.LogError("No donut object for : " + itemName);
					return;
				}
				Vector3 pos = m_Player.transform.position;
				pos.z = donut.position.z;
				PutDown(donut, pos);
				SoundHelper.PlayFXSound(donut, SoundType.FXSoundType.FX_IG_PUT_DONUT);

				Hashtable h = new Hashtable();
				h.Add("itemName", itemName);
				NotificationCenter.DefaultCenter.PostNotification(this, "OnRemoveItemFromInventory", h);
				return;
			}
		}
	}

	void OnRemoveDonut(NotificationCenter.Notification notif)
	{
		m_Donuts.Remove(FindDonut((Transform)notif.data["donutTransform"]));
	}

	void OnEatDonut(NotificationCenter.Notification notif)
	{
		Donut donut = (Donut)notif.data["donut"];
		m_Donuts.Remove(donut);
		donut.m_DonutTransform.gameObject.SetActive(false);
	}

	private bool IsDonut(string name)
	{
		return	name == "Inv_Donut" ||
				name == "Inv_RadioactiveDonut" ||
				name == "Inv_LaxativeDonut";
	}

	private void AddDonut(Transform donutTransform)
	{
		Donut donut = new Donut();
		donut.m_DonutTransform = donutTransform;
		m_Donuts.Add(donut);
	}

	private Donut FindDonut(Transform donutTransform)
	{
		return m_Donuts.Find(donut => donut.m_DonutTransform == donutTransform);
	}

	/// <summary>
	/// A donut object of that name not lying in the level, else a copy of one, else null.
	/// </summary>
	private Transform GetFreeDonut(string itemName)
	{
		Transform model = null;
		foreach (Transform t in m_DonutObjects)
		{
			if (t.name == itemName)
			{
				if (FindDonut(t) == null)
				{
					return t;
				}
				model = t;
			}
		}
		if (model == null)
		{
			return null;
		}
		Transform copy = ((GameObject)Instantiate(model.gameObject)).transform;
		copy.parent = model.parent;
		m_DonutObjects.Add(copy);
		return copy;
	}

	/// <summary>
	/// The donut lies at the position, shown and free to pick up.
	/// </summary>
	private void PutDown(Transform donut, Vector3 pos)
	{
		donut.gameObject.SetActive(true);
		donut.GetComponent<InteractiveObject>().MoveTo(pos);
		donut.GetComponent<PickableObjectInteraction>().ResetToInitialState();
		AddDonut(donut);
	}

	private State GetState()
	{
		State state = new State();
		foreach (Donut donut in m_Donuts)
		{
			state.m_Transforms.Add(donut.m_DonutTransform);
			state.m_Positions.Add(donut.m_DonutTransform.position);
		}
		return state;
	}

	/// <summary>
	/// The donuts of the state lie where they were, the others are hidden.
	/// </summary>
	private void ResetTo(State state)
	{
		m_Donuts.Clear();
		foreach (Transform t in m_DonutObjects)
		{
			int i = state.m_Transforms.IndexOf(t);
			if (i < 0)
			{
				t.gameObject.SetActive(false);
			}
			else
			{
				PutDown(t, state.m_Positions[i]);
			}
		}
	}

	#region IStateObject implementation

	public void SaveInitialState()
	{
		m_DynamicSave.AddStateObject(this);
	}

	public void SaveState(Vector3 playerPos, Vector3 cameraPos)
	{
		m_PreviousState = GetState();
	}

	public void ResetToInitialState()
	{
		ResetTo(m_InitialState);
	}

	public void ResetToPreviousState()
	{
		ResetTo(m_PreviousState);
	}

	#endregion
}
