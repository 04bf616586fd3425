// Stand-in for the Unity engine: legacy animation; plays clips in time and sends their events (nothing moves).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();

		/// <summary>The default clip, played by Play().</summary>
		public AnimationClip clip { get; set; }

		/// <summary>Plays the default clip each time the object becomes active (the host sets it where the editor would).</summary>
		public bool playAutomatically;
		int m_LastFrame = -2;

		// After Instantiate the list holds the original's states: give the copy states of its own.
		List<AnimationState> States
		{
			get
			{
				if (m_States.Count > 0 && m_States[0].m_Animation != this)
					m_States = m_States.ConvertAll(s => new AnimationState(this, s.clip, s.name) { time = s.time, speed = s.speed, m_Playing = s.m_Playing });
				return m_States;
			}
		}

		/// <summary>For the host: adds the clip under that name (the first one added is the default clip).</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			States.Add(new AnimationState(this, clip, newName));
			if (this.clip == null)
				this.clip = clip;
		}

		public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }

		public AnimationClip GetClip(string name) { return this[name]?.clip; }

		public IEnumerator GetEnumerator() { return States.GetEnumerator(); }

		public bool isPlaying { get { return States.Exists(s => s.m_Playing); } }

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.m_Playing; }

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			AnimationState s = States.Find(st => st.clip == clip);
			return s != null && Play(s.name);
		}

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		/// <summary>Stops the other clips (one layer) and plays this one from time 0.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			Stop();
			state.m_Playing = true;
			return true;
		}

		/// <summary>Stops every clip and rewinds it.</summary>
		public void Stop()
		{
			foreach (AnimationState s in States)
			{
				s.m_Playing = false;
				s.time = 0;
				s.m_Plays++;
			}
		}

		/// <summary>Would apply the pose at the current times: nothing to apply here.</summary>
		public void Sample() { }

		void Update()
		{
			// Update is skipped while the object is inactive: a gap means it was just activated.
			if (playAutomatically && m_LastFrame != Time.frameCount - 1)
				Play();
			m_LastFrame = Time.frameCount;
			foreach (AnimationState s in States.ToArray())
				if (s.m_Playing)
					Advance(s, Time.deltaTime * s.speed);
		}

		// Moves the state on and sends the events in [old time, new time), up to and including the end of the clip.
		void Advance(AnimationState s, float step)
		{
			int plays = s.m_Plays;
			float old = s.time, now = old + step, length = s.length;
			while (true)
			{
				bool end = now >= length;
				foreach ((float time, string function, string parameter) e in s.clip.m_Events.ToArray())
					if (e.time >= old && (end ? e.time <= length : e.time < now))
					{
						s.time = e.time;
						gameObject.SendMessage(e.function, e.parameter);
						if (s.m_Plays != plays)
							return;
					}
				if (!end)
				{
					s.time = now;
					return;
				}
				if (!s.clip.loop || length <= 0)
				{
					s.m_Playing = false;
					s.time = 0;
					return;
				}
				old = 0;
				now -= length;
			}
		}
	}
}
