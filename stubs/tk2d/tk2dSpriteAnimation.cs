// Stand-in for the tk2d plug-in: an animation library, the clips a tk2dAnimatedSprite plays by id.
using UnityEngine;

public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips;
}
