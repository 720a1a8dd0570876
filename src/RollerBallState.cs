/// <summary>
/// Roller ball enemy states; IDLE, listed first, is the default value.
/// </summary>
public enum RollerBallState
{
	IDLE,
	MOVING,
	ATTACKING,
	ROAMING

}
