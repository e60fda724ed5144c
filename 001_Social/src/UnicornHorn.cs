/*
 * Moves the horn slowly along the curve given by PositionAtRelativeTime, then blows it up where it
 * stopped. Start pins the curve's initial point to the spawn position and starts Explode. One
 * second later movement freezes and the registered callbacks receive the final position. Half a
 * second after that the sounds play, an explosion effect spawns for three seconds and the horn
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class UnicornHorn : CubicBezierCurveLocalGO
{
	private const float HORN_TIME = 1.0f;
	private const float WAIT_TIME_BEFORE_EXPLODING_AFTER_NOTIFYING_OBSERVERS = 0.5f;
	private const float EXPLOSION_ALIVE_TIME = 3.0f;
	private const float SLOW_DOWN_HORN_SPEED_FACTOR = 0.1f;

	public delegate void UnicornHornWillExplode(Vector3 pPosition);
	public GameObject explosionPrefab;
	private float _currentTime;
	private UnicornHornWillExplode _callback;
	private bool _willExplode;

	/// <summary>
	/// Starts the coroutine to Explode the unicorn's horn after a fixed amount of time.
	/// </summary>
	private IEnumerator Explode()
	{
		yield return new WaitForSeconds(HORN_TIME);
		// Set before notifying, so FixedUpdate stops moving the horn and the position handed to
		// callbacks is where the explosion will spawn.
		_willExplode = true;
		if (_callback != null)
		{
			_callback(transform.position);
		}
		yield return new WaitForSeconds(WAIT_TIME_BEFORE_EXPLODING_AFTER_NOTIFYING_OBSERVERS);
		
		BELVONIASoundChannel xplode = BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_unicorn_explode", "DefaultSoundGroup", BELVONIASoundChannel.Priorities.Highest);
		xplode.AdjustVolume(0.2f);
		BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_unicorn_ending", "DefaultSoundGroup", BELVONIASoundChannel.Priorities.Highest);
		GameObject explosion = (GameObject)Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);
		Destroy(explosion, EXPLOSION_ALIVE_TIME);
		Destroy(this.gameObject);
	}

	void Start()
	{
		this.initialPoint.transform.position = this.transform.position;
		StartCoroutine(Explode());
	}

	public void AddUnicornHornWillExplodeCallback(UnicornHornWillExplode pCallback)
	{
		// Callbacks are combined, and only those added before the single notification are called.
		_callback += pCallback;
	}

	/// <summary>
	/// Slow down horn movement and set its position.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (!_willExplode)
		{
			transform.position = PositionAtRelativeTime(_currentTime);
			// Advances the curve parameter at a tenth of normal speed. With a 0.02 s fixed step,
			// each step adds 0.002, so the horn covers about a tenth of the curve in its one
			// second of travel.
			_currentTime += Time.fixedDeltaTime * SLOW_DOWN_HORN_SPEED_FACTOR / HORN_TIME;
		}
	}
}
