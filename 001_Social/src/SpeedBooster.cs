/*
 * A trigger zone that changes a player character's speed on entry. The new speed is either a fixed
 * value or the current speed scaled by an influence factor and capped at 130, and the character
 * applies the change smoothly.
 */
using UnityEngine;

public class SpeedBooster : MonoBehaviour 
{
	protected const float MAXIMUM_VELOCITY_MAGNITUDE = 130;
	public float speedBosterInfluence;
	public bool useConstantSpeedAfterBoost;
	public float constantSpeedAfterBoost;
	
	public void OnTriggerEnter (Collider other) 
	{
		// Only colliders tagged Player that carry an ArcadeCharacter component are affected.
		if (other.tag == "Player") 
		{
			ArcadeCharacter athlete = other.gameObject.GetComponent<ArcadeCharacter> ();
			if(athlete)
			{
                Vector3 originalAthleteVelocity = athlete.GetVelocity ();
				if(useConstantSpeedAfterBoost)
				{
					if (LogManager.AllowsLog())
					{
						Debug.Log("Speed Booster giving a little boost to the player... From: " + originalAthleteVelocity.magnitude + " to: " + constantSpeedAfterBoost );
					}
               	
                    athlete.ChangePlayersVelocityMagnitudeSmoothlyTo(constantSpeedAfterBoost);
				}
				else
				{
					// e.g. a speed of 50 with influence 1.5 gives 75, while 100 gives 150, which
					// is capped to 130.
					var finalSpeed = Mathf.Min(MAXIMUM_VELOCITY_MAGNITUDE, originalAthleteVelocity.magnitude * speedBosterInfluence);
	                if (LogManager.AllowsLog())
	                {
	                    Debug.Log("Speed Booster giving a little boost to the player... From: " + originalAthleteVelocity.magnitude + " to: " + finalSpeed );
	                }
	               	
	                athlete.ChangePlayersVelocityMagnitudeSmoothlyTo( finalSpeed );
				}
            }
		}
	}
}
