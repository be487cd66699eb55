/*
 * Straight projectile with only the inherited straight movement and default break handling.
 */
using UnityEngine;

public class Boss2SlashThrow : ProjectileStraight
{
}
