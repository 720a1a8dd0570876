/*
 * Trojan enemy state values; TROJAN, declared first, is the default value.
 */
using UnityEngine;

public enum TrojanEnemyState
{
    TROJAN, HUMAN, SERVER

}
