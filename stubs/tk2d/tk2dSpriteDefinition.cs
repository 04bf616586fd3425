// Stand-in for the tk2d plug-in: one sprite of a collection, with the game's own interaction data (sprite-local).
using UnityEngine;

public class tk2dSpriteDefinition
{
	public enum InteractiveZoneType
	{
		None,
		Set
	}

	public Vector2 interactivePoint;
	public InteractiveZoneType interactiveZoneType;
	public Vector2 interactiveZoneMin;
	public Vector2 interactiveZoneMax;
}
