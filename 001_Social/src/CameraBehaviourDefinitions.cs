/*
 * Lists the identifiers camera behaviours return from their Id property and the priority values
 * they carry. The behaviours shown here return SMOOTH_CURVE and TOP_VIEW.
 */
using UnityEngine;

public class CameraBehaviourDefinitions
{
	public enum BEHAVIOUR_ID
	{
		NONE,
		DO_NOTHING,
		SMOOTH_CURVE,
		SLINGSHOT,
		TOP_VIEW,
		BEAR_STOPPED_MOVING,
		LOOP_D_LOOP,
		ZOOM_OUT,
    SUPER_SUIT_NORMAL,
    UNICORN_NORMAL,
    WINGS_NORMAL,
    VIALS_NORMAL,
    SNOWGUN_NORMAL,
    HORSESHOE_NORMAL,
    CIRCUS_NORMAL,
    TESLA_NORMAL,
    FINISH_HIM,
    RAMP_ENTER,
    RAMP_EXIT,
    REGULAR_CAMERA_NO_SMOOTH,
    CIRCUS_FINISH_HIM,
    VIALS_FINISH_HIM,
    SNOWGUN_FINISH_HIM,
    HORSESHOE_FINISH_HIM
	}
	
	public enum BEHAVIOUR_PRIORITY
	{
		NORMAL,
		DONT_REPLACE
	}	
}
