/*
 * The switch of a conveyor belt; a projectile hit activates it as the player would.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Interaction/ConveyorBeltSwitchInteraction")]
public class ConveyorBeltSwitchInteraction : InteractionBase
{
}
