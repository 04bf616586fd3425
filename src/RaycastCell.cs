/*
 * Answers two 2D questions about geometry in the XY plane: whether a line crosses any wall
 * segment, and whether a point lies inside a polygonal zone. Zones are closed polygons built from
 * box or mesh colliders, and each keeps its own bounding box. The grid files each zone into every
 * cell its bounding box covers, and each segment into every cell a Raycaster walks through along
 * it. A query walks the same way and tests only the segments filed in the visited cells. Cells are
 * chosen from positions at the time a zone is added, so a zone must be removed from the grid
 * before it moves and re-added afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaycastSegment
{
	public Vector2 m_Start;
	public Vector2 m_End;

	public RaycastZone m_Zone;


	//-----------------------------------------------------
	public RaycastSegment( Vector2 start, Vector2 end, RaycastZone zone )
	{
		m_Start = start;
		m_End = end;
		m_Zone = zone;
	}


	//-----------------------------------------------------
	public RaycastZone GetZone()
	{
		return m_Zone;
	}


	//-----------------------------------------------------
	public Vector2 GetStart()
	{
		return m_Start;
	}


	//-----------------------------------------------------
	public Vector2 GetEnd()
	{
		return m_End;
	}


	//-----------------------------------------------------
	public bool IsCrossedBy( Vector2 origin, Vector2 end )
	{
		// Segments of an inactive zone never report a crossing, so switching a zone off hides its
		// walls without touching the grid.
		if ( m_Zone.IsActive() == false )
		{
			return false;
		}

		// value1 and value2 are 2D cross products of this segment's direction with the vectors
		// from m_End to each ray endpoint, and their signs give the side each endpoint lies on.
		// Example: segment (0,0)-(0,2) with ray (-1,1)-(1,1) gives 2 and -2.
		float value1 = (m_End.x - m_Start.x) * (origin.y - m_End.y) - (m_End.y - m_Start.y) * (origin.x - m_End.x);
		float value2 = (m_End.x - m_Start.x) * (end.y - m_End.y) - (m_End.y - m_Start.y) * (end.x - m_End.x);

		// Opposite signs, or a zero, mean the ray's endpoints straddle or touch the segment's
		// line. The test below swaps the roles of ray and segment, and both tests must pass.
		// Touching and collinear cases count as crossings.
		bool cross1 = ( ( value1 <= 0 ) && ( value2 >= 0 ) ) || ( ( value1 >= 0 ) && ( value2 <= 0 ) );

		if ( cross1 )
		{
			// In the example the ray direction is (2,0), which gives -2 and 2, so the method
			// returns true.
			float value3 = (end.x - origin.x) * (m_Start.y - end.y) - (end.y - origin.y) * (m_Start.x - end.x);
			float value4 = (end.x - origin.x) * (m_End.y - end.y) - (end.y - origin.y) * (m_End.x - end.x);

			bool cross2 = ( ( value3 <= 0 ) && ( value4 >= 0 ) ) || ( ( value3 >= 0 ) && ( value4 <= 0 ) );

			return cross2;
		}

		return false;
	}


	//-----------------------------------------------------
	public void Move( Vector3 offset )
	{
		m_Start += (Vector2) offset;
		m_End += (Vector2) offset;
	}
}

public class RaycastZone
{
	/// <summary>
	/// Stays false until the first AddSegment, which seeds m_Min and m_Max from that segment's
	/// endpoints.
	/// </summary>
	public bool m_BoundsCreated;
	/// <summary>
	/// Its length is fixed by the constructor. Every index must be filled through AddSegment before
	/// IsInside, Move or RaycastGrid.AddRaycastZone run, because those walk every slot.
	/// </summary>
	public RaycastSegment[] m_Segments;
	public Vector3 m_Min;
	public Vector3 m_Max;
	public bool m_IsActive = true;

	//-----------------------------------------------------
	public RaycastZone( int segmentCount )
	{
		m_Segments = new RaycastSegment[ segmentCount ];
	}


	//-----------------------------------------------------
	public void AddSegment( int index, Vector2 start, Vector2 end )
	{
		m_Segments[ index ] = new RaycastSegment( start, end, this );
		
		if ( m_BoundsCreated == false )
		{
			// Seeding takes start as min and end as max even when end is the smaller one. The
			// eight comparisons below then correct both corners, so the box covers both endpoints
			// of every segment added.
			m_Min = new Vector3( start.x, start.y, 0 );
			m_Max = new Vector3( end.x, end.y, 0 );
			
			m_BoundsCreated = true;
		}
		
		if ( start.x < m_Min.x )
		{
			m_Min.x = start.x;
		}
		
		if ( start.x > m_Max.x )
		{
			m_Max.x = start.x;
		}

		if ( start.y < m_Min.y )
		{
			m_Min.y = start.y;
		}
		
		if ( start.y > m_Max.y )
		{
			m_Max.y = start.y;
		}

		if ( end.x < m_Min.x )
		{
			m_Min.x = end.x;
		}
		
		if ( end.x > m_Max.x )
		{
			m_Max.x = end.x;
		}

		if ( end.y < m_Min.y )
		{
			m_Min.y = end.y;
		}
		
		if ( end.y > m_Max.y )
		{
			m_Max.y = end.y;
		}
	}


	//-----------------------------------------------------
	public RaycastSegment GetSegment( int index )
	{
		return m_Segments[ index ];
	}


	//-----------------------------------------------------
	public int GetSegmentCount()
	{
		return m_Segments.Length;
	}


	//-----------------------------------------------------
	public bool IsActive()
	{
		return m_IsActive;
	}


	//-----------------------------------------------------
	public void SetActive( bool active )
	{
		m_IsActive = active;
	}


	//-----------------------------------------------------
	public Vector2 GetMin()
	{
		return m_Min;
	}


	//-----------------------------------------------------
	public Vector2 GetMax()
	{
		return m_Max;
	}


	//-----------------------------------------------------
	public bool IsInside( Vector3 point )
	{
		// Even-odd test: a horizontal ray runs 100000 units to the right of the point, and an odd
		// number of crossed segments means inside. Only segments within that distance are counted,
		// and Z is ignored.
		Vector2 origin = new Vector2( point.x, point.y );
		Vector2 end = new Vector2( origin.x + 100000, origin.y );

		int cross = 0;

		foreach ( RaycastSegment segment in m_Segments )
		{
			if ( segment.IsCrossedBy( origin, end ) )
			{
				cross++;
			}
		}

		if ( cross % 2 == 1 )
		{
			return true;
		}

		return false;
	}


	//-----------------------------------------------------
	public void Move( Vector3 offset )
	{
		m_Min += offset;
		m_Max += offset;

		for ( int i = 0; i < m_Segments.Length; i++ )
		{
			m_Segments[i].Move( offset );
		}
	}


	//-----------------------------------------------------
	public static RaycastZone CreateFromBoxCollider( BoxCollider collider )
	{
		// Builds a four-edge loop from the collider's world-space bounds, dropping Z. The edges
		// run up the left side, across the top, down the right side, then back along the bottom.
		RaycastZone zone = new RaycastZone( 4 );

		Vector3 min = collider.bounds.min;
		Vector3 max = collider.bounds.max;

		Vector2 start = new Vector2( min.x, min.y );
		Vector2 end = new Vector2( min.x, max.y );
		
		zone.AddSegment( 0, start, end );

		start = new Vector2( min.x, max.y );
		end = new Vector2( max.x, max.y );

		zone.AddSegment( 1, start, end );

		start = new Vector2( max.x, max.y );
		end = new Vector2( max.x, min.y );
		
		zone.AddSegment( 2, start, end );
	
		start = new Vector2( max.x, min.y );
		end = new Vector2( min.x, min.y );
	
		zone.AddSegment( 3, start, end );

		return zone;
	}


	//-----------------------------------------------------
	public static RaycastZone CreateFromMeshCollider( MeshCollider collider )
	{
		Mesh mesh = collider.sharedMesh;
		// Vertices are paired in steps of two. A mesh with 8 vertices gives (8+1)/2 = 4 segments:
		// 0 to 2, 2 to 4, 4 to 6, and 6 back to 0 through the modulo.
		RaycastZone zone = new RaycastZone( (mesh.vertices.Length+1)/2 );
		Vector2 start = Vector2.zero;
		Vector2 end = Vector2.zero;
		int i = 0;

		for ( i = 0; i < mesh.vertices.Length; i += 2 )
		{
			// Only the collider's position is added, so vertices are placed as if the transform
			// had no rotation or scale. Assigning the Vector3 sum to a Vector2 drops Z.
			start = mesh.vertices[i] + collider.transform.position;
			end = mesh.vertices[ (i+2)%mesh.vertices.Length ] + collider.transform.position;

			zone.AddSegment( i / 2, start, end );
		}

		return zone;
	}
}

public class RaycastCell
{
	/// <summary>
	/// A segment that spans several cells is filed in each of them, so one query may test it more
	/// than once.
	/// </summary>
	public List<RaycastSegment> m_Segments = new List<RaycastSegment>();
	/// <summary>
	/// Holds zones whose bounding box covers this cell, not only zones whose polygon does.
	/// </summary>
	public List<RaycastZone> m_Zones = new List<RaycastZone>();

	//-----------------------------------------------------
	public void AddSegment( RaycastSegment segment )
	{
		m_Segments.Add( segment );
	}


	//-----------------------------------------------------
	public void AddZone( RaycastZone zone )
	{
		m_Zones.Add( zone );
	}


	//-----------------------------------------------------
	public void RemoveSegment( RaycastSegment segment )
	{
		if ( m_Segments.Contains( segment ) )
		{
			m_Segments.Remove( segment );
		}
	}


	//-----------------------------------------------------
	public void RemoveZone( RaycastZone zone )
	{
		if ( m_Zones.Contains( zone ) )
		{
			m_Zones.Remove( zone );
		}
	}


	//-----------------------------------------------------
	public bool Raycast( Vector2 origin, Vector2 end )
	{
		foreach ( RaycastSegment segment in m_Segments )
		{
			if ( segment.IsCrossedBy( origin, end ) )
			{
				return true;
			}
		}

		return false;
	}


	//-----------------------------------------------------
	public bool PointInsideCollider( Vector3 point )
	{
		if ( m_Zones.Count == 0 )
		{
			return false;
		}

		foreach ( RaycastZone zone in m_Zones )
		{
			if ( zone.IsActive() && zone.IsInside( point ) )
			{
				return true;
			}
		}

		return false;
	}
}

/// <summary>
/// Steps through grid cells along a line, one cell per call. The fields keep the walk's position
/// between calls, so Initialize must run before each new line.
/// </summary>
public class Raycaster
{
	public RaycastGrid m_Grid;
	
	public Vector2 m_PosStart;
	public Vector2 m_PosEnd;
	
	public Vector2 m_GridStart;
	public Vector2 m_GridEnd;
	
	public Vector2 m_GridPos;
	public int m_Step;
	public int m_I;
	
	//-----------------------------------------------------
	public Vector2 m_Dir;
	/// <summary>
	/// In the general case m_TDelta is the distance along the line needed to cross one whole cell
	/// in X and in Y. m_TMaxX and m_TMaxY are the distances to the next vertical and horizontal
	/// cell boundary.
	/// </summary>
	public Vector2 m_TDelta;
	public int m_StepX;
	public int m_StepY;
	public float m_TMaxX;
	public float m_TMaxY;
	/// <summary>
	/// Each flag turns true once the walk reaches or passes the end cell's column or row, and then
	/// stays true.
	/// </summary>
	public bool m_ReachedX;
	public bool m_ReachedY;

	//-----------------------------------------------------
	public bool m_Started;
	public bool m_Finished;

	//-----------------------------------------------------
	public void Initialize( RaycastGrid grid, Vector2 start, Vector2 end )
	{
		m_Grid = grid;

		m_PosStart = start;
		m_PosEnd = end;

		m_GridStart = m_Grid.WorldToGrid( start );
		m_GridEnd = m_Grid.WorldToGrid( end );

		// Axis-aligned lines step a counter in m_I instead, which keeps the zero direction
		// component out of the divisions below.
		if ( m_PosEnd.x == m_PosStart.x )
		{
			//Vertical
			m_GridPos = m_GridStart;
			m_Step = m_PosEnd.y >= m_PosStart.y ? 1 : -1;

			m_I = 0;
		}
		else if ( m_PosEnd.y == m_PosStart.y )
		{
			//Horizontal
			m_GridPos = m_GridStart;
			m_Step = m_PosEnd.x >= m_PosStart.x ? 1 : -1;
			
			m_I = 0;
		}
		else
		{
			// Example with grid origin (0,0), 10x10 cells, start (5,2) and end (25,12): m_Dir is
			// about (0.894,0.447) and m_TDelta about (11.18,22.36). The walk starts in cell (0,0)
			// and ends in cell (2,1).
			m_Dir = (m_PosEnd - m_PosStart).normalized;
			m_TDelta = new Vector2( m_Grid.GetCellWidth()/Mathf.Abs(m_Dir.x), m_Grid.GetCellHeight()/Mathf.Abs(m_Dir.y) );
			
			m_StepX = (int) Mathf.Sign( m_Dir.x );
			m_StepY = (int) Mathf.Sign( m_Dir.y );

			m_GridPos = m_GridStart;
			
			// Moving left, the next boundary is the current cell's left edge, and moving right it
			// is the right edge. Dividing by the signed direction keeps the distance positive. In
			// the example m_TMaxX = 5/0.894 ≈ 5.59 and m_TMaxY = 8/0.447 ≈ 17.89.
			if ( m_Dir.x < 0 )
			{
				m_TMaxX = ( m_GridPos.x * m_Grid.GetCellWidth() + m_Grid.m_Position.x - m_PosStart.x )/m_Dir.x;
			}
			else
			{
				m_TMaxX = ( (m_GridPos.x+1) * m_Grid.GetCellWidth() + m_Grid.m_Position.x - m_PosStart.x )/m_Dir.x;
			}
			
			if ( m_Dir.y < 0 )
			{
				m_TMaxY = ( m_GridPos.y * m_Grid.GetCellHeight() + m_Grid.m_Position.y - m_PosStart.y )/m_Dir.y;
			}
			else
			{
				m_TMaxY = ( (m_GridPos.y+1) * m_Grid.GetCellHeight() + m_Grid.m_Position.y - m_PosStart.y )/m_Dir.y;
			}
			
			m_ReachedX = false;
			m_ReachedY = false;
		
			m_Started = false;
			m_Finished = false;
		}
	}

	//-----------------------------------------------------
	public RaycastCell GetNextCell()
	{
		RaycastCell cell = null;

		if ( m_PosEnd.x == m_PosStart.x )
		{
			// The walk includes the end cell. With start row 2, end row 5 and step 1 it returns
			// rows 2, 3, 4 and 5, then stops because 2 + 4 equals 5 + 1. A row outside the grid
			// yields null from GetCell, and callers stop on null.
			if ( m_GridStart.y + m_I != m_GridEnd.y + m_Step )
			{
				cell = m_Grid.GetCell( m_GridPos );
				m_I += m_Step;
				m_GridPos.y = m_GridStart.y + m_I;
			}
		}
		else if ( m_PosEnd.y == m_PosStart.y )
		{
			if ( m_GridStart.x + m_I != m_GridEnd.x + m_Step )
			{
				cell = m_Grid.GetCell( m_GridPos );
				m_I += m_Step;
				m_GridPos.x = m_GridStart.x + m_I;
			}
		}
		else if ( m_Finished == false )
		{
			// The first call returns the start cell without stepping, and that is null when the
			// start lies off the grid.
			if ( m_Started == false )
			{
				cell = m_Grid.GetCell( m_GridPos );
				m_Started = true;
			}
			else
			{
				// Cross whichever boundary is nearer, and on a tie step in Y. In the example the
				// steps happen at 5.59 to (1,0), at 16.77 to (2,0), and at 17.89 to (2,1), which
				// sets both end flags.
				if ( m_TMaxX < m_TMaxY )
				{
					m_TMaxX += m_TDelta.x;
					m_GridPos.x += m_StepX;
				}
				else
				{
					m_TMaxY += m_TDelta.y;
					m_GridPos.y += m_StepY;
				}

				if ( m_StepX > 0 )
				{
					if ( m_GridPos.x >= m_GridEnd.x )
					{
						m_ReachedX = true;
					}
				}
				else
				{
					if ( m_GridPos.x <= m_GridEnd.x )
					{
						m_ReachedX = true;
					}
				}

				if ( m_StepY > 0 )
				{
					if ( m_GridPos.y >= m_GridEnd.y )
					{
						m_ReachedY = true;
					}
				}
				else
				{
					if ( m_GridPos.y <= m_GridEnd.y )
					{
						m_ReachedY = true;
					}
				}

				// Leaving the grid ends the walk without returning a cell, so the caller sees
				// null.
				if ( m_GridPos.x < 0 || m_GridPos.x >= m_Grid.GetWidth() || m_GridPos.y < 0 || m_GridPos.y >= m_Grid.GetHeight() )
				{
					m_Finished = true;
				}
				else
				{
					cell = m_Grid.GetCell( m_GridPos );

					// The cell that completes both flags is still returned, and the next call
					// returns null.
					if ( m_ReachedX && m_ReachedY )
					{
						m_Finished = true;
					}
				}
			}
		}
		
		return cell;
	}
}

public class RaycastGrid
{
	public Vector2 m_Position;
	public int m_Width;
	public int m_Height;
	public int m_CellWidth;		
	public int m_CellHeight;
	public RaycastCell[] m_Grid;
	/// <summary>
	/// One walker is shared by Raycast, AddRaycastSegment and RemoveRaycastSegment. Each of them
	/// reinitializes it, so none of these calls may run inside another.
	/// </summary>
	public Raycaster m_Caster = new Raycaster();

	//-----------------------------------------------------
	public RaycastGrid( Vector2 pos, int width, int height, int cellWidth, int cellHeight )
	{
		m_Position = pos;
		m_Width = width;
		m_Height = height;
		m_CellWidth = cellWidth;
		m_CellHeight = cellHeight;

		// Cells are stored row by row: with width 8, cell (3,2) sits at 2*8+3 = 19.
		m_Grid = new RaycastCell[ m_Width * m_Height ];

		for ( int i = 0; i < m_Grid.Length; i++ )
		{
			m_Grid[i] = new RaycastCell();
		}
	}
	

	//-----------------------------------------------------
	public void AddRaycastZone( RaycastZone zone )
	{
		Vector2 worldMin = zone.GetMin();
		Vector2 worldMax = zone.GetMax();

		Vector2 gridCellMin = WorldToGrid( worldMin );
		Vector2 gridCellMax = WorldToGrid( worldMax );

		Vector2 gridPos = Vector2.zero;

		// Every cell between the corner cells of the box gets the zone, inclusive and clipped to
		// the grid. The zone's segments are then filed along their own paths.
		for ( int i = (int) gridCellMin.x; i <= (int) gridCellMax.x; i++ )
		{
			for ( int j = (int) gridCellMin.y; j <= (int) gridCellMax.y; j++ )
			{
				if ( i >= 0 && i < m_Width && j >= 0 && j < m_Height )
				{
					gridPos.x = i;
					gridPos.y = j;

					RaycastCell cell = GetCell( gridPos );
					cell.AddZone( zone );
				}
			}
		}

		for ( int i = 0; i < zone.GetSegmentCount(); i++ )
		{
			AddRaycastSegment( zone.GetSegment( i ) );
		}
	}


	//-----------------------------------------------------
	public void RemoveRaycastZone( RaycastZone zone )
	{
		// Cells are recomputed from the zone's current bounds and segments, so this finds the zone
		// only where it was added if it has not moved since.
		Vector2 worldMin = zone.GetMin();
		Vector2 worldMax = zone.GetMax();
		
		Vector2 gridCellMin = WorldToGrid( worldMin );
		Vector2 gridCellMax = WorldToGrid( worldMax );
		
		Vector2 gridPos = Vector2.zero;
		
		for ( int i = (int) gridCellMin.x; i <= (int) gridCellMax.x; i++ )
		{
			for ( int j = (int) gridCellMin.y; j <= (int) gridCellMax.y; j++ )
			{
				if ( i >= 0 && i < m_Width && j >= 0 && j < m_Height )
				{
					gridPos.x = i;
					gridPos.y = j;
					
					RaycastCell cell = GetCell( gridPos );
					cell.RemoveZone( zone );
				}
			}
		}
		
		for ( int i = 0; i < zone.GetSegmentCount(); i++ )
		{
			RemoveRaycastSegment( zone.GetSegment( i ) );
		}
	}


	//-----------------------------------------------------
	public bool Raycast( Vector2 origin, Vector2 end )
	{
		// Returns true as soon as a visited cell holds a crossed segment. A line starting off the
		// grid returns false, because its first cell is null.
		m_Caster.Initialize( this, origin, end );

		RaycastCell cell = m_Caster.GetNextCell();

		while ( cell != null )
		{
			bool raycast = cell.Raycast( origin, end );

			if ( raycast )
			{
				return true;
			}

			cell = m_Caster.GetNextCell();
		}

		return false;
	}


	//-----------------------------------------------------
	public bool PointInsideCollider( Vector3 point )
	{
		Vector2 gridPos = WorldToGrid( point );

		RaycastCell cell = GetCell( gridPos );

		// A point outside the grid is reported as inside a collider.
		if ( cell == null )
		{
			return true;
		}

		return cell.PointInsideCollider( point );
	}


	//-----------------------------------------------------
	public void AddRaycastSegment( RaycastSegment segment )
	{
		m_Caster.Initialize( this, segment.GetStart(), segment.GetEnd() );
		
		RaycastCell cell = m_Caster.GetNextCell();

		int count = 0;

		// The count limits the cells that receive the segment to m_Width + m_Height.
		while ( cell != null && count < m_Width + m_Height )
		{
			count++;

			cell.AddSegment( segment );
			cell = m_Caster.GetNextCell();
		}
	}


	//-----------------------------------------------------
	public void RemoveRaycastSegment( RaycastSegment segment )
	{
		m_Caster.Initialize( this, segment.GetStart(), segment.GetEnd() );
		
		RaycastCell cell = m_Caster.GetNextCell();
		
		int count = 0;
		
		while ( cell != null && count < m_Width + m_Height )
		{
			count++;
			
			cell.RemoveSegment( segment );
			cell = m_Caster.GetNextCell();
		}
	}
	

	//-----------------------------------------------------
	public Vector2 WorldToGrid( Vector2 pos )
	{
		Vector2 gridPos = pos - m_Position;

		// Casting to int truncates toward zero. With 10-wide cells, a relative x of 25 gives
		// column 2, -3 gives column 0, and -13 gives column -1.
		gridPos.x = (int) ( gridPos.x / m_CellWidth );
		gridPos.y = (int) ( gridPos.y / m_CellHeight );

		return gridPos;
	}


	//-----------------------------------------------------
	public RaycastCell GetCell( Vector2 gridPos )
	{
		if ( gridPos.x < 0 || gridPos.x >= m_Width || gridPos.y < 0 || gridPos.y >= m_Height )
		{
			return null;
		}

		return m_Grid[ (int) ( gridPos.y * m_Width + gridPos.x ) ];
	}


	//-----------------------------------------------------
	public int GetWidth()
	{
		return m_Width;
	}


	//-----------------------------------------------------
	public int GetHeight()
	{
		return m_Height;
	}


	//-----------------------------------------------------
	public float GetCellWidth()
	{
		return m_CellWidth;
	}


	//-----------------------------------------------------
	public float GetCellHeight()
	{
		return m_CellHeight;
	}
}
