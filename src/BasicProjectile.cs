/*
 * Uses the base straight-line movement and trigger damage unchanged.
 */
using UnityEngine;

public class BasicProjectile : A_Projectile {
}
