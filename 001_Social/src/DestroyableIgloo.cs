/*
 * Lets an arcade character smash an igloo and counts smashes toward an achievement. A character
 * breaks the igloo when its speed is at least 27.5, or when its current power-up is the speed
 * boost and that boost is in use. DestroyIgloo then spawns the break effect, removes the parent
 * object, sets WasDestroyed and plays a sound. Outside tutorial mode it also adds one to a saved
 * counter.
 */
using UnityEngine;

public class DestroyableIgloo : MonoBehaviour
{
	private const float SECONDS_BEFORE_DESTROYING_EXPLOSION = 1f;
	private const float MINIMUM_VELOCITY_TO_DESTROY_IGLOO = 27.5f;
	private const int IGLOOS_TO_DESTROY_TO_GET_ACHIEVMENT = 22;
	
	public bool WasDestroyed { get; set; }
	
	public void OnCollisionEnter(Collision pCol)
    {
        if (pCol.gameObject.tag == "HorseShoe")
        {
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_horseshoe_on_ice");
        }
    }

	public bool CollidedWithCharacter(ArcadeCharacter character)
	{
		bool hasCollided = character.GetVelocity().magnitude >= MINIMUM_VELOCITY_TO_DESTROY_IGLOO;	
		
		if (hasCollided == false)
		{
			Boost boostInUse = character.CurrentPowerUp;
			
			if (boostInUse != null)
			{
				if(boostInUse.boostID == Character.POWERUPS_TYPE.SPEED_POWERUP)
				{
					hasCollided = boostInUse.IsBeingUsed;
				}
			}
		}
		
		if (hasCollided)
		{
			// The break effect is turned to face along the character's direction of travel.
			DestroyIgloo( transform.position, Quaternion.LookRotation(character.GetVelocity().normalized) );
			hasCollided = true;
		}
		
		return hasCollided;
	}
	
	public void DestroyIgloo(Vector3 pPos, Quaternion pRotation)
	{
		EffectsManager.AddSpecialEffect(EffectsManager.EffectType.IGLOO_DESTROY_EFFECT, pPos, pRotation, true);
		
		gameObject.SetActiveRecursively(false);
		
		// The whole parent object is destroyed, so the igloo is expected to sit under a parent.
		Destroy(transform.parent.gameObject);
		
		WasDestroyed = true;
		
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tube_hitting_ice");

		/// Check if achievment should be unlocked
		CheckForIgloosDestroyed();
	}

	private void CheckForIgloosDestroyed()
	{
		if (ArcadeTutorialManager.IsOnTutorialMode == false)
		{
			int numberOfIgloosDestroyed = PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, 0) + 1;
			
			PBIngamePlayerPrefs.SetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, numberOfIgloosDestroyed);
			
			// Progress is a truncated percentage of 22: one igloo gives 100/22 = 4, eleven give
			// 1100/22 = 50, and twenty-two give 100.
			int achievementProgress = (numberOfIgloosDestroyed * 100) / IGLOOS_TO_DESTROY_TO_GET_ACHIEVMENT;
		
			AchievementManager.Instance.RegisterAchievementProgress( "Huff_and_Puff", achievementProgress );	
		}
	}
}
