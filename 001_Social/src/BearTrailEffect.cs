/*
 * Drives a trail particle rig parented under this object from the tagged player character's
 * motion. Start instantiates the prefab, attaches it with a zero local offset and silences every
 * emitter. Each Update turns the rig toward the character's horizontal travel direction and
 * derives one emission rate from speed. It gives that rate to the snow or the ice emitters
 * depending on the current terrain, and always to dust.
 */
using UnityEngine;

public class BearTrailEffect : MonoBehaviour {
	
	public GameObject particlesPrefab;
	private TrailParticles particles;
	private ArcadeCharacter character;
	
	private const float MIN_EMISSION_RATE = 4;
	private const float MAX_EMISSION_RATE = 30;
	
	private const float MIN_VELOCITY = 4;
	private const float MAX_VELOCITY = 30;
	
	void Start ()
	{
		var player = GameObject.FindGameObjectWithTag("Player");
		character = player != null ? player.GetComponent<ArcadeCharacter>() : null;
		particles = ((GameObject)Instantiate(particlesPrefab)).GetComponent<TrailParticles>();
		
		particles.transform.parent = transform;
		particles.transform.localPosition = Vector3.zero;
		particles.transform.localRotation = Quaternion.identity;
		
		SetIce(0);
		SetSnow(0);
		SetDust(0);
	}
	
	void Update ()
	{
		if (character == null)
		{
			return;
		}
		
		Vector3 velocity = character.GetVelocity().normalized;
		// The velocity is converted into the character's local space and flattened, so the rig
		// only yaws relative to the character.
		Vector3 direction = character.transform.InverseTransformDirection(velocity);
		direction.y = 0;
		
		// LookRotation needs a non-zero vector; when the character is still or moving purely
		// vertically, the last rotation is kept.
		if (direction != Vector3.zero)
		{
			particles.transform.localRotation = Quaternion.LookRotation(direction);
		}
		
		FrictionController.TERRAINS terrainType = FrictionController.Instance.CurrentTerrain;
		var velocityVector = character.GetVelocity();
		float velocityMagnitude = velocityVector.magnitude;
		
		float emissionRate;
		// Below a speed of 4, or while airborne, nothing is emitted.
		if (velocityMagnitude < MIN_VELOCITY || !character.IsGrounded)
		{
			emissionRate = 0;
		}
		else
		{
			float velocityFactor = Mathf.Min(velocityVector.magnitude, MAX_VELOCITY) / MAX_VELOCITY;
			// The speed factor is cubed, so emission stays low until high speeds. At speed 15, the
			// factor is 0.5, cubed 0.125, giving 0.125 × 26 + 4 = 7.25 and 8 after Ceil. Speeds of
			// 30 and above give 30.
			velocityFactor = velocityFactor * velocityFactor * velocityFactor;
			emissionRate = velocityFactor * (MAX_EMISSION_RATE - MIN_EMISSION_RATE) + MIN_EMISSION_RATE;
		}
		
		emissionRate = Mathf.Ceil(emissionRate);
		
		// Set the emission value by location
		if (character.OnTopOfWall)
		{
			// On top of a wall, only the dust emitters run.
			SetIce(0);
			SetSnow(0);
		}
		else if (terrainType == FrictionController.TERRAINS.SNOW)
		{
			SetIce(0);
			SetSnow(emissionRate);
		}
		else
		{
			SetIce(emissionRate);
			SetSnow(0);
		}
		
		SetDust(emissionRate);
	}
	
	private void SetDust(float pEmission)
	{
		particles.leftDust.minEmission = pEmission;
		particles.leftDust.maxEmission = pEmission;
		particles.rightDust.minEmission = pEmission;
		particles.rightDust.maxEmission = pEmission;
	}
	
	private void SetSnow(float pEmission)
	{
		particles.leftSnow.minEmission = pEmission;
		particles.leftSnow.maxEmission = pEmission;
		particles.rightSnow.minEmission = pEmission;
		particles.rightSnow.maxEmission = pEmission;
	}
	
	private void SetIce(float pEmission)
	{
		particles.leftIce.minEmission = pEmission;
		particles.rightIce.minEmission = pEmission;
		particles.leftIce.maxEmission = pEmission;
		particles.rightIce.maxEmission = pEmission;
	}
}
