// Stand-in for the Unity engine: what draws an object (nothing is drawn; visibility and size are kept).
namespace UnityEngine
{
	public class Renderer : Component
	{
		/// <summary>Size of the drawn area in world units, set by the host.</summary>
		public Vector3 size;
		Material m_Material;
		bool m_OwnMaterial;

		public bool enabled { get; set; } = true;

		/// <summary>World box: centred on the object's position, of the host-given size.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, size); } }

		/// <summary>Reading it gives this renderer its own copy of the assigned material.</summary>
		public Material material
		{
			get
			{
				if (!m_OwnMaterial && m_Material != null)
				{
					m_Material = new Material(m_Material);
					m_OwnMaterial = true;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_OwnMaterial = false;
			}
		}
	}
}
