namespace AnimationOrTween
{
	/// <summary>
	/// Conditionally enabling the animated object.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is the default value, 0.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
