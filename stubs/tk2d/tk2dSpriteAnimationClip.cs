// Stand-in for the tk2d plug-in: a sprite animation clip, lasting frameCount / fps seconds, played once or looped.
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps = 30;
	public int frameCount = 1;
	public bool loop;
}
