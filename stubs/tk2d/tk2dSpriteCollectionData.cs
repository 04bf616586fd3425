// Stand-in for the tk2d plug-in: a sprite collection, its definitions indexed by sprite id.
using UnityEngine;

public class tk2dSpriteCollectionData
{
	public tk2dSpriteDefinition[] spriteDefinitions;
}
