/*
 * The suspicious / detected flash of a PNJ's vision cone (root of the "Prefabs/VisionCone"
 * prefab).
 */
using UnityEngine;

[AddComponentMenu("Scripts/Characters/Flash")]
public class Flash : MonoBehaviour
{
	public void SetPNJ(GameObject pnj)
	{
		throw new System.NotImplementedException();
	}

	public void Suspicious()
	{
		throw new System.NotImplementedException();
	}

	public void GameOver()
	{
		throw new System.NotImplementedException();
	}

	public void Hide()
	{
		throw new System.NotImplementedException();
	}
}
