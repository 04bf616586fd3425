/*
 * The walk and sight grid of a floor, in cells of CELL_SIZE (32) world units. Grid units are
 * world / 32 from the world origin (SecurityAgent's donut / CELL_SIZE expects that); the grid spans
 * m_Width x m_Height cells from there, set by the level. Its crosses are the points of whole grid
 * coordinates.
 * At Awake it takes the collider (BoxCollider, or MeshCollider whose even vertices make the
 * outline) of every active Item with m_IsOccluder under its Floor (the Grid's parent) as an
 * occluder; Item.ActivateOccluders turns it off and on. Occluders block sight and walking: paths go
 * over the free crosses (not inside an occluder), by moves to the 8 neighbours that cross no
 * occluder edge. Keep occluder edges off the 32 unit lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/Level/Grid")]
public class Grid : MonoBehaviour
{
	public const int CELL_SIZE = 32;

	public int m_Width;		// in cells
	public int m_Height;

	private RaycastGrid m_RaycastGrid;

	void Awake()
	{
		m_RaycastGrid = new RaycastGrid(Vector2.zero, m_Width, m_Height, CELL_SIZE, CELL_SIZE);

		foreach (Item item in transform.parent.GetComponentsInChildren<Item>())
		{
			if (item.m_IsOccluder)
			{
				BoxCollider box = item.collider as BoxCollider;
				item.m_Zone = box != null ? RaycastZone.CreateFromBoxCollider(box) : RaycastZone.CreateFromMeshCollider((MeshCollider)item.collider);
				m_RaycastGrid.AddRaycastZone(item.m_Zone);
			}
		}
	}

	/// <summary>
	/// The position in grid units (not rounded to a cross).
	/// </summary>
	public Vector2 WorldToGrid(Vector3 position)
	{
		return (Vector2)position / CELL_SIZE;
	}

	/// <summary>
	/// The free cross nearest to a world position; false when the grid has none.
	/// </summary>
	public bool SelectNearestFreeCross(Vector3 position, out Vector2 cross)
	{
		Vector2 target = WorldToGrid(position);
		float best = float.MaxValue;
		cross = Vector2.zero;

		for (int x = 0; x < m_Width; x++)
		{
			for (int y = 0; y < m_Height; y++)
			{
				Vector2 point = new Vector2(x, y);
				float sqrDistance = (point - target).sqrMagnitude;
				if (sqrDistance < best && IsFreeCross(x, y))
				{
					best = sqrDistance;
					cross = point;
				}
			}
		}

		return best < float.MaxValue;
	}

	/// <summary>
	/// The shortest path (A*) from a grid position, through the crosses of its cell, to a free cross:
	/// the start (when not a cross of the path), then the crosses up to the end. Null when the end
	/// cannot be reached.
	/// </summary>
	public GridPath ComputePathFinding(Vector2 start, Vector2 end)
	{
		int endX = Mathf.RoundToInt(end.x);
		int endY = Mathf.RoundToInt(end.y);
		if (!IsFreeCross(endX, endY))
		{
			return null;
		}

		float[] cost = new float[m_Width * m_Height];
		int[] previous = new int[cost.Length];
		Array.Fill(cost, float.MaxValue);
		PriorityQueue<int, float> open = new PriorityQueue<int, float>();

		void Reach(Vector2 from, int fromNode, float fromCost, int x, int y)
		{
			Vector2 point = new Vector2(x, y);
			float newCost = fromCost + Vector2.Distance(from, point);
			if (!IsFreeCross(x, y) || newCost >= cost[y * m_Width + x] || CheckOcclusion(from * CELL_SIZE, point * CELL_SIZE))
			{
				return;
			}
			cost[y * m_Width + x] = newCost;
			previous[y * m_Width + x] = fromNode;
			open.Enqueue(y * m_Width + x, newCost + Vector2.Distance(point, new Vector2(endX, endY)));
		}

		for (int x = (int)Math.Floor(start.x); x <= (int)Math.Ceiling(start.x); x++)
		{
			for (int y = (int)Math.Floor(start.y); y <= (int)Math.Ceiling(start.y); y++)
			{
				Reach(start, -1, 0f, x, y);
			}
		}

		int node;
		float priority;
		while (open.TryDequeue(out node, out priority))
		{
			int nodeX = node % m_Width;
			int nodeY = node / m_Width;
			if (nodeX == endX && nodeY == endY)
			{
				GridPath path = new GridPath();
				for (; node != -1; node = previous[node])
				{
					path.m_Points.Insert(0, new Vector2(node % m_Width, node / m_Width));
				}
				if (path.m_Points[0] != start)
				{
					path.m_Points.Insert(0, start);
				}
				return path;
			}

			for (int x = nodeX - 1; x <= nodeX + 1; x++)
			{
				for (int y = nodeY - 1; y <= nodeY + 1; y++)
				{
					Reach(new Vector2(nodeX, nodeY), node, cost[node], x, y);
				}
			}
		}

		return null;
	}

	/// <summary>
	/// True when an active occluder edge lies between the two world positions.
	/// </summary>
	public bool CheckOcclusion(Vector3 from, Vector3 to)
	{
		return m_RaycastGrid.Raycast(from, to);
	}

	/// <summary>
	/// True when the world position is inside an active occluder, or off the grid.
	/// </summary>
	public bool IsInsideCollider(Vector3 position)
	{
		return m_RaycastGrid.PointInsideCollider(position);
	}

	private bool IsFreeCross(int x, int y)
	{
		return !m_RaycastGrid.PointInsideCollider(new Vector2(x, y) * CELL_SIZE);
	}
}
