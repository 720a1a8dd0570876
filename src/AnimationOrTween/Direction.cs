namespace AnimationOrTween
{
	/// <summary>
	/// Which direction to play the tween in.
	/// </summary>

	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }

	/// <summary>
	/// Conditionally disabling the animated object. In case of animated interfaces you probably want them disabled when closed.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction: 1 after Forward, -1 after Reverse, and 0 means never.
		/// </summary>
		DoNotDisable = 0,
		DisableAfterForward = 1,
		DisableAfterReverse = -1,
	}
}
