//STATES: MOVING TO RANDOM, CHARGING, RAMMING, RAM_PLAYER, RAM_WALL, RAM_NOTHING, IDLE, STUNNED

public enum RamState
{
	/// <summary>
	/// IDLE is the default value, 0.
	/// </summary>
	IDLE,
	MOVING,
    CHARGING,
    RAMMING,
    RAM_PLAYER,
    RAM_WALL,
    RAM_NOTHING,
    STUNNED,
    STUNNED_RECOVERY,
	TAUNTING,
	ROAMING

}
