// Stand-in for the Unity engine: plays a clip in time (logs "sound: <clip name>", no sound); settings are kept.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		float m_Time;
		bool m_Playing, m_Paused;
		AudioClip m_Clip;

		/// <summary>Setting it stops the source.</summary>
		public AudioClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				Stop();
			}
		}

		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public float minDistance { get; set; } = 1;
		public float maxDistance { get; set; } = 500;
		public float dopplerLevel { get; set; } = 1;
		public float spread { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }

		/// <summary>From Play until the clip's length has passed (loop: until stopped); false while paused.</summary>
		public bool isPlaying { get { return m_Playing; } }

		/// <summary>Plays the clip from the start, or on from where Pause left it.</summary>
		public void Play()
		{
			if (clip == null)
				return;
			if (!m_Paused)
				m_Time = 0;
			m_Paused = false;
			m_Playing = true;
			Host.Log("sound: " + clip.name);
		}

		public void Stop()
		{
			m_Playing = m_Paused = false;
			m_Time = 0;
		}

		public void Pause()
		{
			if (m_Playing)
				m_Paused = true;
			m_Playing = false;
		}

		void Update()
		{
			if (!m_Playing)
				return;
			m_Time += Time.deltaTime;
			if (m_Time < clip.length)
				return;
			if (loop && clip.length > 0)
				m_Time %= clip.length;
			else
				Stop();
		}
	}
}
