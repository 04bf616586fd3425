// Stand-in for the Unity engine: a sound (a name and a length, no samples).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Length in seconds.</summary>
		public float length { get; }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}
}
