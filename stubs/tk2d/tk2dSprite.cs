// Stand-in for the tk2d plug-in: a sprite showing one definition of its sprite collection (draws nothing).
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	public int spriteId;
}
