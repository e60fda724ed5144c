/*
 * Maps a behaviour id to a newly constructed CameraBehaviour, so callers never share an instance.
 * Ids with no case fall back to DefaultBehaviour, a smooth-curve behaviour at NORMAL priority.
 * GetBehaviour then overwrites the priority with the requested one.
 * GetBehaviourWithDefaultPriority keeps whatever priority the new instance already has.
 */
using UnityEngine;

//This class will produce CameraBehaviour instances based on the list of CameraBehaviourDefinitions.BEHAVIOUR_ID
public class CameraBehaviourFactory
{
		/// <summary>
		/// Each read constructs a new behaviour, so changing the returned object never affects
		/// later reads.
		/// </summary>
		public static CameraBehaviour DefaultBehaviour 
		{
				get 
				{
						CameraBehaviour lBehaviour = new SmoothCurveCameraBehaviour();
						lBehaviour.Priority = CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL;
						return lBehaviour;
				}
		}
	
		/// <summary>
		/// The requested priority replaces any priority already set, including the NORMAL that the
		/// fallback path assigns.
		/// </summary>
		public static CameraBehaviour GetBehaviour(CameraBehaviourDefinitions.BEHAVIOUR_ID pId, CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY pPriority)
		{
				CameraBehaviour lBehaviour = BehaviourWithId(pId);
				if (lBehaviour != null)
				{
					lBehaviour.Priority = pPriority;
				}
				return lBehaviour;
		}
		
		/// <summary>
		/// The priority comes from the behaviour's own construction, except for unmatched ids,
		/// which come back at NORMAL from DefaultBehaviour.
		/// </summary>
		public static CameraBehaviour GetBehaviourWithDefaultPriority(CameraBehaviourDefinitions.BEHAVIOUR_ID pId)
		{
				return BehaviourWithId(pId);
		}
	
		/// <summary>
		/// Runs one equality test per known id in order and builds a new object for the first
		/// match.
		/// </summary>
		private static CameraBehaviour BehaviourWithId(CameraBehaviourDefinitions.BEHAVIOUR_ID pId)
		{
				CameraBehaviour lBehaviour = null;
				
				if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.SMOOTH_CURVE)
				{
						lBehaviour = new SmoothCurveCameraBehaviour();
				} 
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.DO_NOTHING)
				{
						lBehaviour = new DoNothingCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.BEAR_STOPPED_MOVING)
				{
						lBehaviour = new BearStoppedMovingCameraBehaviour();
				} 
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.SLINGSHOT)
				{
						lBehaviour = new SlingshotCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.TOP_VIEW)
				{
						lBehaviour = new TopViewCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.LOOP_D_LOOP)
				{
						lBehaviour = new LoopDLoopCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.ZOOM_OUT)
				{
						lBehaviour = new ZoomOutFollowTargetCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.SUPER_SUIT_NORMAL)
				{
						lBehaviour = new SuperSuitRegularCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.UNICORN_NORMAL)
				{
						// This builds the same class that BoostCameraBehaviourFactory creates
						// directly for the special unicorn case.
						lBehaviour = new UnicornFollowTargetCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.WINGS_NORMAL)
				{
						lBehaviour = new WingsFollowTargetCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.VIALS_NORMAL)
				{
						lBehaviour = new VialsFollowTargetCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.SNOWGUN_NORMAL)
				{
						lBehaviour = new SnowGunFollowTargetCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.HORSESHOE_NORMAL)
				{
						lBehaviour = new HorseShoeTwoTargetCameraBehaviour();
				} 
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.CIRCUS_NORMAL)
				{
						lBehaviour = new CircusFollowTargetCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.TESLA_NORMAL)
				{
						lBehaviour = new TeslaFollowTargetCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.RAMP_ENTER)
				{
						lBehaviour = new RampEnterFollowTargetCameraBehaviour();
				}
				else if (pId == CameraBehaviourDefinitions.BEHAVIOUR_ID.RAMP_EXIT)
				{
						lBehaviour = new RampExitFollowTargetCameraBehaviour();
				}
				else
				{
						// Unmatched ids get a SmoothCurveCameraBehaviour with NORMAL priority set.
						// The SMOOTH_CURVE case builds the same class but sets no priority.
						lBehaviour = DefaultBehaviour;
				}
				
				return lBehaviour;
		}
}
