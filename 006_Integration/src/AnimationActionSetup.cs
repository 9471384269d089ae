/// <summary>
/// The animation set-up's names for the values of an action's ball offset direction.
/// </summary>
public static class AnimationActionSetup
{
	public static class OFFSET_DIRECTION
	{
		/// <summary>
		/// The goalkeeper's forward points to where the ball comes from.
		/// </summary>
		public const AnimationAction.BALL_OFFSET_DIRECTION TO_DESTINATION = AnimationAction.BALL_OFFSET_DIRECTION.PLAYER_FORWARD;
	}
}
