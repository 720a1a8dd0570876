/*
 * Idle and moving motion states for the trojan enemy.
 */
using UnityEngine;

public enum TrojanEnemyMotionState
{
    IDLE,
    MOVING

}
