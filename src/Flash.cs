/*
 * The suspicious / detected flash of a PNJ's vision cone (root of the "Prefabs/VisionCone"
 * prefab). It follows its PNJ on the ground and is shown while the PNJ is suspicious or has
 * detected the player.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Characters/Flash")]
public class Flash : MonoBehaviour
{
	private GameObject m_PNJ;

	void Awake()
	{
		renderer.enabled = false;
	}

	void LateUpdate()
	{
		Vector3 pos = m_PNJ.transform.position;
		pos.z = transform.position.z;
		transform.position = pos;
	}

	public void SetPNJ(GameObject pnj)
	{
		m_PNJ = pnj;
	}

	public void Suspicious()
	{
		renderer.enabled = true;
	}

	public void GameOver()
	{
		renderer.enabled = true;
	}

	public void Hide()
	{
		renderer.enabled = false;
	}
}
