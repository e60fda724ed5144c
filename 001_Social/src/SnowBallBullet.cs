/*
 * Snowball projectile for the snow gun power-up. Shoot sets a ballistic velocity toward a point or
 * pin, schedules destruction after one second, and runs one ray check at once. When
 * checkForCollisions is set, FixedUpdate repeats that check each physics step. The check casts
 * rays along the current velocity and pushes pins, destroys igloos and hits ice cubes. The first
 * contact marks the ball as crashed and hides it shortly after, and the first pin of a shot feeds
 * the SnowGunPowerUp counter behind the Dead_Eye achievement.
 */
using UnityEngine;
using System.Collections;

public class SnowBallBullet : MonoBehaviour
{
	private const float ICE_CUBE_COLLISION_FORCE = 500f;
	private const float SNOW_BALL_DESTROY_TIME = 1f;
	private const float SHOOT_HEIGHT = 1.4f;
	private const float SHOOT_SPEED = 200f;
	private const float WAIT_TIME_BEFORE_DISAPPEAR = 0.04f;
	public bool checkForCollisions;
	public MeshRenderer meshRenderer;
	public TrailRenderer trailRenderer;

    private AudioSource _soundFX = null;

	private float _hitPinDistance = 10.0f;
	private bool _needOnePinAtLeastInShotChecker = false;
    private ArcadePin _selectedPin = null;
	private int _currentPinID = -1;
	private Vector3 _targetPosition;
	private Transform _droppedObjectTransform;
    private bool _didCrash = false;
	private bool _hasSetTargetPosition = false;

    public bool DidCrash { get { return _didCrash; } }
    public bool HasTargetPin { get { return _selectedPin != null; } }
    public Vector3 TargetPosition { get { return _targetPosition; } }
    public bool HasSetTargetPosition { get { return _hasSetTargetPosition; } }
	public Transform DroppedObjectTransform { get { return _droppedObjectTransform; } }

	private bool _didHideSnowball = false;

	private void Start()
	{
		_soundFX = gameObject.GetComponent<AudioSource>();
		if (_soundFX)
		{
			_soundFX.Play();
		}
	}	

	public void OnCollisionEnter(Collision pCol)
	{
		if (pCol.gameObject.tag == "Pin")
		{
            Destroy(gameObject, 3.0f);
		}
	}

	public Vector3 BallisticVel(Vector3 target, float angle)
    {
        // Aims two units above the target. For example, a target 10 units away horizontally at
        // equal height, with gravity 9.81 and a 3° angle, gives a horizontal dist of 10 before the
        // height term and a speed near 30.6.
        Vector3 dir = target+Vector3.up*2f - transform.position;  // get Target Direction
        float height = dir.y;                           // get height difference
        dir.y = 0;                                      // retain only the horizontal direction
        float dist = dir.magnitude;                     // get horizontal distance
        float a = angle * Mathf.Deg2Rad;                // Convert angle to radians
        dir.y = dist * Mathf.Tan(a);                    // set direction to the elevation angle
        // A large drop can make dist negative. With height -1 at 3°, 10 - 1/tan(3°) is about -9.1,
        // so the square root below is NaN.
        dist += height / Mathf.Tan(a);                  // Correction for small height differences
     
        // Calculate the velocity magnitude
        float velocity = Mathf.Sqrt(dist * Physics.gravity.magnitude / Mathf.Sin(2 * a));

		// NaN means no real solution for this angle, so the ball is given no velocity.
		if (float.IsNaN(velocity))
			return Vector3.zero;

        return velocity * dir.normalized;               // Return a normalized vector.
        
     }
	
	public void Shoot(Vector3 pTarget, Vector3 playerPos)
    {
        _targetPosition = pTarget;
		_hasSetTargetPosition = true;
		Destroy(gameObject, SNOW_BALL_DESTROY_TIME);
		// Fixed elevation angle of 3 degrees.
		rigidbody.velocity = BallisticVel(pTarget,3);
		_needOnePinAtLeastInShotChecker = true;
		// Runs once immediately even when checkForCollisions is false, so each shot gets at least
		// this one ray check.
		CheckForCollisions();
	}
    public void Shoot(ArcadePin pTargetPin, Vector3 pPlayerPos)
    {
        _selectedPin = pTargetPin;
        Shoot(pTargetPin.transform.position, pPlayerPos);
    }
    private void FixedUpdate()
    {
        if(checkForCollisions)
            CheckForCollisions();
    }
	private void CheckForCollisions()
	{
		// Rays reach 10 units ahead along the velocity direction; a zero velocity gives no useful
		// direction.
		RaycastHit[] hits = Physics.RaycastAll(transform.position, rigidbody.velocity.normalized, _hitPinDistance, 1 << LayerMask.NameToLayer("Pins"));
		foreach (RaycastHit hit in hits)
		{
			ArcadePin pin = hit.transform.gameObject.GetComponent<ArcadePin>();
			if (pin)
			{
				hit.rigidbody.AddExplosionForce(Random.Range(SnowGunPowerUp.MIN_EXPLOSION_FORCE, SnowGunPowerUp.MAX_EXPLOSION_FORCE), hit.point,  SnowGunPowerUp.EXPLOSION_FORCE_RANGE); // Add force to the pin
				// Only the first pin hit records DroppedObjectTransform; later pins are still
				// pushed and notified.
				if (!_didCrash)
                {
					_didCrash = true;
					_droppedObjectTransform = pin.transform;
				}
				pin.OnCollisionWithCharacter(false);
				// Each Shoot re-arms this, so the achievement counter is fed at most once per
				// shot.
				if (_needOnePinAtLeastInShotChecker)
                {
					CheckForAtLeastOnePinByEachShotAchievment(pin);
					_needOnePinAtLeastInShotChecker = false;
				}
			}
            else
            {		
				DestroyableIgloo igloo = hit.transform.gameObject.GetComponent<DestroyableIgloo>();
				if (igloo)
				{
					igloo.DestroyIgloo(igloo.transform.position, Quaternion.identity); // destroy the igloo
				}
			}
		}
		
		RaycastHit[] iceCubeHits = Physics.RaycastAll(transform.position, rigidbody.velocity.normalized, _hitPinDistance, 1 << LayerMask.NameToLayer("Blocks"));
		
		foreach (RaycastHit hit in iceCubeHits)
		{
			PushableIceCube iceCube = hit.transform.gameObject.GetComponent<PushableIceCube>();
			
			if (iceCube && !iceCube.WasDestroyed)
			{
				iceCube.AddForce(rigidbody.velocity * ICE_CUBE_COLLISION_FORCE, hit.point);
				
				iceCube.HandleSnowBallCollision();
				_didCrash = true;
			}
		}
		if(_didCrash && !_didHideSnowball)
        {
			StartCoroutine(HideSnowball());
		}
	}
	
	public void CheckForAtLeastOnePinByEachShotAchievment(ArcadePin comp)
    {
		if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
			GameObject snowGun = GameObject.FindGameObjectWithTag("Boost");
			SnowGunPowerUp snowGunComponent = snowGun.GetComponent<SnowGunPowerUp>();
			if(snowGunComponent != null)
			{
				// _currentPinID starts at -1, so the first pin always increments the counter; a
				// repeat of the same pin does not.
				if(comp.PinId != _currentPinID)
				{
					_currentPinID = comp.PinId;
					snowGunComponent.OnePinAtLeastInShot++;
				}
				// Example: with TotalNumberOfBalls 5, the fifth shot that hits a pin makes the
				// counts equal and registers progress.
				if(snowGunComponent.OnePinAtLeastInShot == snowGunComponent.TotalNumberOfBalls)
				{
					AchievementManager.Instance.RegisterAchievementProgress("Dead_Eye", 100);
				}
			}
		}
	}
	
	private IEnumerator HideSnowball()
	{
		// Set before the wait so later collision checks start no second coroutine; the object
		// itself is still removed by the timed Destroy.
		_didHideSnowball = true;
		yield return new WaitForSeconds(WAIT_TIME_BEFORE_DISAPPEAR);
		if(meshRenderer != null)
		{
			meshRenderer.enabled = false;
		}
		if(trailRenderer != null)
		{
			trailRenderer.enabled = false;
		}
	}
}
