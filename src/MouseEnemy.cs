/*
 * Enemy subclass that adds no members to the base behaviour.
 */
using UnityEngine;

public class MouseEnemy : Enemy 
{
}
