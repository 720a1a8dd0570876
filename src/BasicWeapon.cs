/*
 * Concrete weapon that uses A_Weapon's firing behaviour without any changes.
 */
using UnityEngine;

public class BasicWeapon : A_Weapon {

}
