// Stand-in for the tk2d plug-in: a sprite playing the clips of its library `anim` over time.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public tk2dSpriteAnimation anim;
	public int clipId;
	/// <summary>Called once when a clip that is not looped reaches its end.</summary>
	public AnimationCompleteDelegate animationCompleteDelegate;

	private float m_Time;
	private bool m_Playing;
	private bool m_Paused;

	public tk2dSpriteAnimationClip CurrentClip { get { return anim.clips[clipId]; } }
	public float ClipTimeSeconds { get { return m_Time; } }

	public int GetClipIdByName(string name)
	{
		for (int i = 0; i < anim.clips.Length; i++)
		{
			if (anim.clips[i].name == name)
				return i;
		}
		return -1;
	}

	public void Play()
	{
		Play(0f);
	}

	public void Play(float clipStartTime)
	{
		Play(anim.clips[clipId], clipStartTime);
	}

	public void Play(tk2dSpriteAnimationClip clip, float clipStartTime)
	{
		clipId = System.Array.IndexOf(anim.clips, clip);
		m_Time = clipStartTime;
		m_Playing = true;
		m_Paused = false;
	}

	public void Pause()
	{
		m_Paused = true;
	}

	public void Resume()
	{
		m_Paused = false;
	}

	private void Update()
	{
		if (!m_Playing || m_Paused)
			return;
		// Only the clip time advances here: spriteId is never changed, whereas the plug-in
		// switches the shown sprite frame by frame as a clip plays.
		tk2dSpriteAnimationClip clip = CurrentClip;
		float length = clip.frameCount / clip.fps;
		m_Time += Time.deltaTime;
		if (m_Time < length)
			return;
		if (clip.loop)
		{
			m_Time %= length;
			return;
		}
		m_Time = length;
		m_Playing = false;
		if (animationCompleteDelegate != null)
			animationCompleteDelegate(this, clipId);
	}
}
