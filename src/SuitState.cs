public enum SuitState
{
	/// <summary>
	/// IDLE is the default value, 0.
	/// </summary>
	IDLE,
	MOVING,
	ATTACKING,
	ROAMING

}
