// Stand-in for the Unity engine: a material (only its colour is kept).
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color { get; set; }

		public Material() { }

		/// <summary>A copy of the source (a renderer's own instance).</summary>
		public Material(Material source)
		{
			name = source.name + " (Instance)";
			color = source.color;
		}
	}
}
