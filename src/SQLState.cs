/// <summary>
/// SQL enemy states, with the same four values as RollerBallState and SuitState.
/// </summary>
public enum SQLState
{
	IDLE,
	MOVING,
	ATTACKING,
	ROAMING

}
