// Stand-in for the Unity engine: a line through points (Unity 4 API names); keeps its width and vertices.
using System;

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		public float startWidth, endWidth;
		public Vector3[] positions = new Vector3[0];

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		/// <summary>Resizes the vertex list, keeping the vertices already set.</summary>
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}
}
