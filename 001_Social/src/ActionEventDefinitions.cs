/// A helper to directly watch at action constants
public class ActionEventDefinitions
{
	/// <summary>
	/// Point values for scoring actions, kept as constants in one place.
	/// </summary>
	public const float ICE_CUBE_MOVING_FAST_POINTS = 3.0f;
	public const float ICE_CUBE_MOVING_SLOW_POINTS = 0.05f;
	public const float PIN_AFFECTED_BY_POWER_POINTS = 20.0f;
	public const float PIN_SHOOTED_POINTS = 20.0f;
	public const float PIN_DOWN_POINTS = 4.0f;
	public const float PIN_REGULAR_STATE_POINTS = 0.05f;
}
