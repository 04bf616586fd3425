// Stand-in for the Unity engine: an animation clip (length, loop flag and events; no curves).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
		public bool loop;
		internal readonly List<(float time, string function, string parameter)> m_Events = new List<(float, string, string)>();

		public AnimationClip(string name, float length, bool loop = false)
		{
			this.name = name;
			this.length = length;
			this.loop = loop;
		}

		/// <summary>At `time`, the clip sends `functionName` with `stringParameter` to its object (SendMessage).</summary>
		public void AddEvent(float time, string functionName, string stringParameter)
		{
			m_Events.Add((time, functionName, stringParameter));
			m_Events.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}
}
