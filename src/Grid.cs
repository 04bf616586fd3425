/*
 * The walk and sight grid of a floor, in cells of 32 world units: path finding between
 * cells and line of sight occlusion.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Level/Grid")]
public class Grid : MonoBehaviour
{
	public Vector2 WorldToGrid(Vector3 position)
	{
		throw new System.NotImplementedException();
	}

	public bool SelectNearestFreeCross(Vector3 position, out Vector2 cross)
	{
		throw new System.NotImplementedException();
	}

	public GridPath ComputePathFinding(Vector2 start, Vector2 end)
	{
		throw new System.NotImplementedException();
	}

	public bool CheckOcclusion(Vector3 from, Vector3 to)
	{
		throw new System.NotImplementedException();
	}

	public bool IsInsideCollider(Vector3 position)
	{
		throw new System.NotImplementedException();
	}
}
