/*
 * Picks the camera behaviour to use while a boost is active. When pShowSpecial is true, three
 * boosts get their own finishing behaviour. The rest get a finishing wrapper around the ordinary
 * behaviour for the same boost, which comes from a second call with pShowSpecial false. When
 * pShowSpecial is false, each listed boost maps to a behaviour id, and
 * CameraBehaviourFactory.GetBehaviour builds that id at NORMAL priority.
 */
using UnityEngine;

public class BoostCameraBehaviourFactory : MonoBehaviour 
{
		/// <summary>
		/// pPower must not be null because its boostID is read at once. In the ordinary branch, a
		/// boostID that matches no case leaves the result null. In the special branch, such an id
		/// gives a wrapper built around that null.
		/// </summary>
		public static CameraBehaviour BehaviourForBoost(Boost pPower, bool pShowSpecial)
		{
				CameraBehaviour lBehaviour = null;
				if (pShowSpecial) 
				{
						if (pPower.boostID == Character.POWERUPS_TYPE.LAB_VIALS)
						{
								lBehaviour = new LabVialFinishCameraBehaviour();
						}
						else if (pPower.boostID == Character.POWERUPS_TYPE.SNOWBALL_GUN) 
						{
								lBehaviour = new SnowGunFinishCameraBehaviour();
						}
						else if (pPower.boostID == Character.POWERUPS_TYPE.UNICORN)
						{
								lBehaviour = new UnicornFollowTargetCameraBehaviour();
						}
						else if (pPower.boostID == Character.POWERUPS_TYPE.CIRCUS)
						{
				// The inner call passes false, so the recursion stops after one level and yields
				// the CIRCUS_NORMAL behaviour that this circus finish wraps.
				lBehaviour = new CircusFinishHimCameraBehaviour(BehaviourForBoost(pPower, false));
						}
						else 
						{
								// Example: TESLA with pShowSpecial true leads to an inner call
								// that returns the TESLA_NORMAL behaviour, and that behaviour is
								// wrapped in a DefaultBoostFinishHimCameraBehaviour.
								lBehaviour = new DefaultBoostFinishHimCameraBehaviour(BehaviourForBoost(pPower, false));
						}
				}
				else 
				{
						if (pPower.boostID == Character.POWERUPS_TYPE.SUPER_SUIT)
						{
								lBehaviour = CameraBehaviourFactory.GetBehaviour(CameraBehaviourDefinitions.BEHAVIOUR_ID.SUPER_SUIT_NORMAL, CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
						} 
						else if (pPower.boostID == Character.POWERUPS_TYPE.TESLA)
						{
								lBehaviour = CameraBehaviourFactory.GetBehaviour(CameraBehaviourDefinitions.BEHAVIOUR_ID.TESLA_NORMAL, CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
						} 
						else if (pPower.boostID == Character.POWERUPS_TYPE.SPEED_POWERUP)
						{
								// SPEED_POWERUP has no id of its own and reuses ZOOM_OUT, which
								// the factory turns into a ZoomOutFollowTargetCameraBehaviour.
								lBehaviour = CameraBehaviourFactory.GetBehaviour(CameraBehaviourDefinitions.BEHAVIOUR_ID.ZOOM_OUT, CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
						} 
						else if (pPower.boostID == Character.POWERUPS_TYPE.CIRCUS)
						{
								lBehaviour = CameraBehaviourFactory.GetBehaviour(CameraBehaviourDefinitions.BEHAVIOUR_ID.CIRCUS_NORMAL, CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
						} 
						else if (pPower.boostID == Character.POWERUPS_TYPE.MAGNET)
						{
								// MAGNET shares the SUPER_SUIT_NORMAL id, so it gets the same
								// SuperSuitRegularCameraBehaviour as the super suit.
								lBehaviour = CameraBehaviourFactory.GetBehaviour(CameraBehaviourDefinitions.BEHAVIOUR_ID.SUPER_SUIT_NORMAL, CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
						} 
						else if (pPower.boostID == Character.POWERUPS_TYPE.UNICORN)
						{
								lBehaviour = CameraBehaviourFactory.GetBehaviour(CameraBehaviourDefinitions.BEHAVIOUR_ID.UNICORN_NORMAL, CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
						}
						else if (pPower.boostID == Character.POWERUPS_TYPE.WINGS)
						{
								lBehaviour = CameraBehaviourFactory.GetBehaviour(CameraBehaviourDefinitions.BEHAVIOUR_ID.WINGS_NORMAL, CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
						} 
						else if (pPower.boostID == Character.POWERUPS_TYPE.LAB_VIALS) 
						{
								lBehaviour = CameraBehaviourFactory.GetBehaviour(CameraBehaviourDefinitions.BEHAVIOUR_ID.VIALS_NORMAL, CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
						}
						else if (pPower.boostID == Character.POWERUPS_TYPE.SNOWBALL_GUN) 
						{
								lBehaviour = CameraBehaviourFactory.GetBehaviour(CameraBehaviourDefinitions.BEHAVIOUR_ID.SNOWGUN_NORMAL, CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
						}
						else if (pPower.boostID == Character.POWERUPS_TYPE.HORSE_SHOE) 
						{
								lBehaviour = CameraBehaviourFactory.GetBehaviour(CameraBehaviourDefinitions.BEHAVIOUR_ID.HORSESHOE_NORMAL, CameraBehaviourDefinitions.BEHAVIOUR_PRIORITY.NORMAL);
						}
				}
				
				// This is null when pShowSpecial is false and no boost case matched.
				return lBehaviour;
		}
}
