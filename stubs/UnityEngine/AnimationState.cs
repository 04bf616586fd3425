// Stand-in for the Unity engine: a clip's playing state within an Animation.
namespace UnityEngine
{
	public class AnimationState
	{
		internal Animation m_Animation;
		internal bool m_Playing;
		internal int m_Plays;	// changes on every Play / Stop, so an event handler that plays or stops is noticed

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1;
		public float length { get { return clip.length; } }

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			m_Animation = animation;
			this.clip = clip;
			this.name = name;
		}
	}
}
