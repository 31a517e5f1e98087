namespace AnimationOrTween
{
	/// <summary>
	/// Tween animation playback direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values mirror DisableCondition signs, so the two can be compared.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
