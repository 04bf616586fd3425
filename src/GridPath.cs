/*
 * A path of points in grid units (world / 32), as Grid.ComputePathFinding finds it.
 */
using UnityEngine;

public class GridPath
{
	public void Add(Vector3 point)
	{
		throw new System.NotImplementedException();
	}

	public void Optimize(Grid grid)
	{
		throw new System.NotImplementedException();
	}
}
