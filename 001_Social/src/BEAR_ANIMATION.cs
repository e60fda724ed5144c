/// <summary>
/// Numbers the bear animations implicitly from 0, so LENGTH ends up as 36, the count of entries
/// above it.
/// </summary>
public enum BEAR_ANIMATION{
	IDLE,
	STEER_LEFT,
	STEER_RIGHT,
	HANDS_UP,
	COVER_EYES,
	LEAN_BACK,
	LEAN_FORWARD,
	EARS_DOWN,
	SCOOCH_BACK,
	ACTIVATE,
	SLINGSHOT,
	DEPRECATED1,
	BALLOON_POP,
	WINGS_START,
	WINGS_LOOP,
	WINGS_STOP,
	WINGS_STEER_LEFT_FLYING,
	WINGS_STEER_RIGHT_FLYING,
	WINGS_FLAP,
	DEPRECATED2,
	DEPRECATED3,
	DEPRECATED4,
	JET_PACK_LOOP,
	LAB_VIAL_THROW_LEFT,
	LAB_VIAL_THROW_RIGHT,
	DEPRECATED5,
	DEPRECATED6,
	JET_PACK_OUT,
	DEPRECATED7,
	IN_MOTION_IDLE,
	IN_MOTION_STEER_LEFT,
	IN_MOTION_STEER_RIGHT,
	ALTERNATIVE_IDLE,
	ALTERNATIVE_IDLE_IN_SLINGSHOT,
	IDLE_IN_SLINGSHOT,
	BOUNCE,

	/// <summary>
	/// Each name takes the next integer, so removing any entry above, placeholders included, would
	/// shift every later value.
	/// </summary>
	LENGTH
}

/// <summary>
/// Groups AnimationAndComplement arrays into good, idle and bad sets.
/// </summary>
struct ReturnBearAnimations {
	public AnimationAndComplement[] good;
	public AnimationAndComplement[] idle;
	public AnimationAndComplement[] bad;	
}
