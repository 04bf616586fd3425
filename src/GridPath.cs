/*
 * A path of points in grid units (world / Grid.CELL_SIZE), as Grid.ComputePathFinding finds it:
 * the start first, then the crosses to walk through, the end last.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridPath
{
	public List<Vector2> m_Points = new List<Vector2>();

	/// <summary>
	/// Appends a point given in grid units.
	/// </summary>
	public void Add(Vector3 point)
	{
		m_Points.Add(point);
	}

	/// <summary>
	/// Drops every point that a straight line, crossing no occluder of the grid, can skip.
	/// </summary>
	public void Optimize(Grid grid)
	{
		int i = 0;
		while (i + 2 < m_Points.Count)
		{
			if (grid.CheckOcclusion(m_Points[i] * Grid.CELL_SIZE, m_Points[i + 2] * Grid.CELL_SIZE))
			{
				i++;
			}
			else
			{
				m_Points.RemoveAt(i + 1);
			}
		}
	}
}
