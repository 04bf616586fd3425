/*
 * At scene start, creates one shadow per MovingObject, skipping names that contain the cursor,
 * empty or load-slot markers. Each shadow is parented under this object, then the component
 * disables itself because its work is done.
 */
using UnityEngine;

public class ShadowManager : MonoBehaviour {

	public GameObject m_ShadowPrefab;

	// Use this for initialization
	void Start () {

		MovingObject[] movObjs = (MovingObject[])FindObjectsOfType(typeof(MovingObject));
		foreach (var entry in movObjs)
		{
			if (entry.name.Contains("Cursor") || entry.name.Contains("Empty")
				|| entry.name.Contains("1_Load") || entry.name.Contains("2_Load") || entry.name.Contains("3_Load"))
				continue;

			GameObject shadow = (GameObject)Instantiate(m_ShadowPrefab);
			Shadow scriptShadow = shadow.GetComponent<Shadow>();
			scriptShadow.transform.parent = transform;
			scriptShadow.SetMovingObject(entry);
		}

		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
