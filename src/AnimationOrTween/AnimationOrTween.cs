namespace AnimationOrTween
{
	/// <summary>
	/// Direction to animate in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values are signed so a direction can be used as a multiplier; Toggle at zero flips the
		/// current direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do with the object once its animation finishes?
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Signs match Direction, so a finished direction can be compared against this condition.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do with the target object when its animation gets triggered?
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Event that triggers the animation.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// The True and False variants fire only on that state change, while the plain trigger
		/// fires on both.
		/// </summary>
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
