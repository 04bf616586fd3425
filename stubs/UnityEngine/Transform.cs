// Stand-in for the Unity engine: position and place in the hierarchy (world position = parent's + localPosition).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get => m_Parent is null ? localPosition : m_Parent.position + localPosition;
			set => localPosition = m_Parent is null ? value : value - m_Parent.position;
		}

		/// <summary>Re-parenting keeps the world position; null makes it a root of the scene.</summary>
		public Transform parent
		{
			get => m_Parent;
			set
			{
				Vector3 p = position;
				bool wasActive = gameObject.activeInHierarchy;
				m_Parent?.m_Children.Remove(this);
				m_Parent = value;
				value?.m_Children.Add(this);
				position = p;
				if (!wasActive && gameObject.activeInHierarchy)
					Host.WakeTree(gameObject);
			}
		}

		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];

		/// <summary>The descendant at a path "a/b/c", active or not, or null.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_Children)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if (next is null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) => Find(name);
	}
}
