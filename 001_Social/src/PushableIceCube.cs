/*
 * A pushable physics ice cube that registers with ActionEventManager on Start, unregisters on
 * destroy, and reports a score based on its current speed. Start sets rigidbody drag, angular drag
 * and mass from PlayerPrefs, falling back to Definitions defaults. Above a speed threshold, each
 * FixedUpdate casts rays from every raycast source along the velocity against the Pins layer,
 * pushes the pins hit and flags them as on top of the ice cube. Pin contacts also set that flag,
 * and horseshoe or ice-cube contacts play sounds. DestroyIceCube spawns an effect and removes the
 * object once.
 */
using UnityEngine;

public class PushableIceCube : MonoBehaviour, ActionEvent
{
    private bool _wasDestroyed;
    /// <summary>
    /// ThrowRaycast evaluates this with the cube's speed to get the ray length; its points match
    /// the raycast speed threshold, the ice-cube speed cap and the minimum and maximum pin-hit
    /// distances.
    /// </summary>
    private readonly Function _speedToPinHitCheck = new MinMaxLinearFunction(new Vector2(4f, 2f), new Vector2(50f, 10f));

    private const float MINIMUM_SPEED_TO_BE_CONSIDERED_EXCITING = 10f;
    private const float MINIMUM_SPEED_TO_GIVE_POINTS = 6f;
    private const float MINIMUM_PIN_HIT_DISTANCE_CHECK = 2f;
    private const float MAXIMUM_PIN_HIT_DISTANCE_CHECK = 10f;
    private const float MAXIMUM_SPEED_FOR_ICE_CUBE = 50f;
    private const float MINIMUM_SPEED_FOR_RAYCAST = 4f;

    public Transform[] raycastSources;

    public Vector3 Position
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // destroyed cube reports the zero vector.
        get { return (this == null) ? Vector3.zero : transform.position; }
    }

    public float ActionScore
    {
        get
        {
            if (WasDestroyed) return 0f;

            // The fast check runs first and both comparisons are strict: speed 12 gives fast
            // points, 8 gives slow points, and exactly 6 gives 0.
            if (rigidbody.velocity.magnitude > MINIMUM_SPEED_TO_BE_CONSIDERED_EXCITING) return ActionEventDefinitions.ICE_CUBE_MOVING_FAST_POINTS;
            if (rigidbody.velocity.magnitude > MINIMUM_SPEED_TO_GIVE_POINTS) return ActionEventDefinitions.ICE_CUBE_MOVING_SLOW_POINTS;
            return 0f;
        }
    }

    public bool WasDestroyed
    {
        get { return this == null || _wasDestroyed; }
    }

    void Start()
    {
        if (rigidbody)
        {
            // The key is the enum value concatenated onto an empty string, so the stored key is
            // the member's name.
            rigidbody.drag = PlayerPrefs.GetFloat("" + DebugPanel.PREF_KEY.ICE_CUBE_DRAG_KEY, Definitions.DEFAULT_ICE_CUBE_DRAG);
            rigidbody.angularDrag = PlayerPrefs.GetFloat("" + DebugPanel.PREF_KEY.ICE_CUBE_ANGULAR_DRAG_KEY, Definitions.DEFAULT_ICE_CUBE_ANGULAR_DRAG);
            rigidbody.mass = PlayerPrefs.GetFloat("" + DebugPanel.PREF_KEY.ICE_CUBE_MASS_KEY, Definitions.DEFAULT_ICE_CUBE_MASS);
        }

        // Paired with RemoveActionObject in OnDestroy so the manager drops the cube when it goes
        // away.
        ActionEventManager.AddActionObject(gameObject, this);
    }

    void FixedUpdate()
    {
        if (rigidbody.velocity.magnitude > MINIMUM_SPEED_FOR_RAYCAST)
        {
            foreach (Transform raycastSource in raycastSources)
            {
                ThrowRaycast(raycastSource.position);
            }
        }
    }

    void OnDestroy()
    {
        ActionEventManager.RemoveActionObject(gameObject);
    }

    public void HandleCollision(float pMass, Vector3 pForce, Vector3 pContactPoint)
    {
        rigidbody.AddForceAtPosition(pMass * pForce * 1f, pContactPoint, ForceMode.Impulse);
    }

    public void HandleSnowBallCollision()
    {
        BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sounds_snowball_hit", BELVONIASoundChannel.Priorities.Low);
    }

    public void OnCollisionEnter(Collision pCol)
    {
        if ((pCol.gameObject.tag == "Pin") && pCol.gameObject.GetComponent<ArcadePin>())
        {
            pCol.gameObject.GetComponent<ArcadePin>().SetPinIsOnTopOfIceCube(true);
        }

        if (pCol.gameObject.tag == "HorseShoe")
        {
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_horseshoe_on_ice");
            return;
        }

        if (pCol.gameObject.tag == "IceCube")
        {
            BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_ice_impact");
            return;
        }
    }

    public void AddExplosiveForce(float pForce, Vector3 pPosition, float pRange)
    {
        rigidbody.AddExplosionForce(pForce, pPosition, pRange);
    }

    public void AddForce(Vector3 pForce, Vector3 pPosition)
    {
        rigidbody.AddForceAtPosition(pForce, pPosition);
    }

	public void DestroyIceCube(Vector3 pExplosionPos)
	{	
        if (!_wasDestroyed)
        {
            EffectsManager.AddSpecialEffect(EffectsManager.EffectType.IGLOO_DESTROY_EFFECT, pExplosionPos, true);
            // The flag below makes repeat calls do nothing, so the effect is spawned only once.
            gameObject.SetActiveRecursively(false);
            Destroy(gameObject);
            _wasDestroyed = true;
        }
	}

    private void ThrowRaycast(Vector3 pPosition)
    {
        RaycastHit[] rayHits = Physics.RaycastAll(
            pPosition, rigidbody.velocity.normalized,
            _speedToPinHitCheck.Evaluate(rigidbody.velocity.magnitude),
            1 << LayerMask.NameToLayer("Pins"));


        foreach (RaycastHit rayHit in rayHits)
        {
            var hitPin = rayHit.transform.gameObject.GetComponent<ArcadePin>();

            if (hitPin)
            {
                // Pushes into the pin, against the surface normal, with strength speed times mass:
                // speed 10 and mass 2 give 20.
                rayHit.rigidbody.AddForceAtPosition(rayHit.normal * -1f *
                    rigidbody.velocity.magnitude * rigidbody.mass,
                    rayHit.point);

                hitPin.SetPinIsOnTopOfIceCube(true);
            }
        }
    }

}
