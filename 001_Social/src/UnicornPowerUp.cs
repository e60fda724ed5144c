using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// Class that defines all the attributes for the unicorn power up.
public class UnicornPowerUp : Boost
{
	// extra time that bears take to launch the horn.
	new public static float HORN_LAUNCH_WAIT_TIME = 1.2f;
	
	new public static float HORN_FLYING_ANIMATION_TIME = 1.2f;
	
	public static float TIME_BEFORE_SHOWING_TOP_CAMERA = 2.5f;
	
	public static float TIME_BETWEEN_EXPLOSIONS = 0.8f;
	
	private const float TOP_CAMERA_TIME					= 2.0f;
	// explosion force and radius
	private const float UNICORN_BOMB_RANGE			= 40.0f;
	private const float BOMB_FORCE								= 75000.0f;
	private const float EXPLOSION_RANDOM_RADIUS		= 3.0f;
	private const float Y_COORDINATE_OF_EXPLOSION	= 0.1f;
	
	private const int GRID_DIMENSION 							= 16;
	private const float MINIMUM_EXPLOSION_RECTANGLE_SIDE_LENGTH = 512.0f;
	
	//the horn prefab
	public UnicornHorn 		horn;
	public GameObject 			explosion;
	
	public CallbackWithTime	callback;
	
	private ExplosionWillOccur		_explosionWillOccurCallBack;
	private AllObjectsWereExploded	_allObjectsExplodedCallBack;

	// useful arrays for saving the gameobjects that will explode
	private GameObject[] _setOfPins;
	private GameObject[] _setOfIgloos;
	private GameObject[] _setOfIceCubes;
	
	// other attributes
	private bool 	_timerStarted;
	private float 	_cameraUpTime;
	
	private bool 	_playedCameraEffect;
		
	private UnicornHorn _currentHorn;
	
	// game board dimensions
	private float _minX;
	private float _maxX;
	private float _minZ;
	private float _maxZ;
	
	private Dictionary<Point, UnicornExplosionQuadrant> _pointToQuadrant = new Dictionary<Point, UnicornExplosionQuadrant>();
	
	public delegate void ExplosionWillOccur(UnicornPowerUp pSender, Vector3 pPosition, bool pIsHornExplosion);
	public delegate void AllObjectsWereExploded(UnicornPowerUp pSender);
	
	
	public override void Start()
	{
		base.Start();
		
		// This boost reports its own end from ExplodeAllObjects rather than finishing
		// automatically.
		_shouldNotifyFinishAutomatically = false;
		
		this.displayOptions.TimeBeforeDestroying = 1.0f;
		this.displayOptions.ShowAfterFirstPin = true;
		
		_shotsUsed = 0;
		_shotsTotal = 1;
		
		_setOfPins = GameObject.FindGameObjectsWithTag("Pin");
		_setOfIgloos = GameObject.FindGameObjectsWithTag("Igloo");
		_setOfIceCubes = GameObject.FindGameObjectsWithTag("IceCube");
	}
	
	public override void PlayIdleSFX()
	{
	}
	
	public override void FixedUpdate()
	{
		base.FixedUpdate();
		
		// Fires once, TIME_BEFORE_SHOWING_TOP_CAMERA seconds after the horn launch;
		// _playedCameraEffect keeps the coroutine from starting again on later physics steps.
		if(_timerStarted && !_playedCameraEffect && _cameraUpTime < Time.time)
		{
			_playedCameraEffect = true;
			StartCoroutine( ExplodeAllObjects() );
		}
	}
	
	// function for using the boost
	protected override void ApplyPower()
	{
		// Only one shot; later presses do nothing.
		if(_shotsUsed == 0)
		{
			_shotsUsed++;
			_isBeingUsed = true;
			
			// play the camera effect
			ActivateCameraEffect(true);
			
			// waits some time until the bear makes the unicorn horn launch
			GetArcadeCharacter().StopMoving();
			GetArcadeCharacter().ActivatePowerUp(Character.POWERUPS_TYPE.UNICORN);
			ActivateAnimation(BEAR_ANIMATION.ACTIVATE, false);
			
			// The horn leaves HORN_LAUNCH_WAIT_TIME seconds after activation, which gives the
			// bear's activate animation time to play.
			callback.CallbackAfterSeconds(HORN_LAUNCH_WAIT_TIME, LaunchHorn);
		}
	}

	public override void OnButtonPressed ()
	{
		ArcadeScoreManager.Instance.DisplayBoostBonusScore();
		base.OnButtonPressed();
	}
	
	public override void ActivatePower ()
	{
		base.ActivatePower ();
	}

	public override void DeactivatePower()
	{
		
	}
	
	public override void OnButtonReleased ()
	{
	}
	
	public void AddExplosionCallback(ExplosionWillOccur pSingleExplosionCallback, AllObjectsWereExploded pAllObjectsExplodedCallback)
	{
		// Multicast delegates: adding the same handler twice makes it run twice, so callers should
		// pair each add with a remove.
		_explosionWillOccurCallBack += pSingleExplosionCallback;
		_allObjectsExplodedCallBack += pAllObjectsExplodedCallback;
	}
	
	public void RemoveExplosionCallback(ExplosionWillOccur pSingleExplosionCallback, AllObjectsWereExploded pAllObjectsExplodedCallback)
	{
		_explosionWillOccurCallBack -= pSingleExplosionCallback;
		_allObjectsExplodedCallBack -= pAllObjectsExplodedCallback;
	}
	
	// calculates the exact points that will explode in the game field given the existing gameqobjects
	// (pins, igloos and ice cubes)
	private List<Vector3> GetExplosionPoints()
	{
		List<Vector3> result = new List<Vector3>();

		// Counts array slots, including objects destroyed since Start; only a true zero takes the
		// centre fallback.
		int objects = _setOfPins.Length + _setOfIceCubes.Length + _setOfIgloos.Length;
		if(objects == 0)
		{
			// if no objects exist, then explode in the center
			_pointToQuadrant.Add(new Point(0, 0), new UnicornExplosionQuadrant(new Point(0, 0), new Vector3(0.0f, Y_COORDINATE_OF_EXPLOSION, 0.0f)));
		}
		else
		{
			// calculate the X and Z boundaries for the quadrants of the game field
			_minX = float.MaxValue;
			_minZ = float.MaxValue;
			_maxX = float.MinValue;
			_maxZ = float.MinValue;
			
			foreach(GameObject pin in _setOfPins)
			{
				if(pin)
				{
					UpdateLimits(pin.transform.position);
				}
			}
			
			foreach(GameObject igloo in _setOfIgloos)
			{
				if(igloo)
				{
					UpdateLimits(igloo.transform.position);
				}
			}
			
			foreach(GameObject cube in _setOfIceCubes)
			{
				if(cube)
				{
					UpdateLimits(cube.transform.position);
				}
			}
			
			// Widen the box to at least 512 units on each axis, centred on the objects. This keeps
			// the grid division below from dividing by zero when all objects share one x or z.
			// Example: z from 10 to 110 grows by 206 each way, to -196..316.
			if(Mathf.Abs(_maxZ - _minZ) < MINIMUM_EXPLOSION_RECTANGLE_SIDE_LENGTH)
			{
				float growZ = (MINIMUM_EXPLOSION_RECTANGLE_SIDE_LENGTH + _minZ - _maxZ) * 0.5f;
				_maxZ += growZ;
				_minZ -= growZ;
			}

			if(Mathf.Abs(_maxX - _minX) < MINIMUM_EXPLOSION_RECTANGLE_SIDE_LENGTH)
			{
				float growX = (MINIMUM_EXPLOSION_RECTANGLE_SIDE_LENGTH + _minX - _maxX) * 0.5f;
				_maxX += growX;
				_minX -= growX;
			}

			// calculate each game field quadrant limits and save the explosion positions
			bool[,] takenPositions = new bool[GRID_DIMENSION,GRID_DIMENSION];
			
			for(int i = 0;i<GRID_DIMENSION;i++)
			{
				for(int j = 0;j<GRID_DIMENSION;j++)
				{
					takenPositions[i,j] = false;
				}
			}
			
			AddExplosionPositions(GRID_DIMENSION, takenPositions, _setOfPins);
			AddExplosionPositions(GRID_DIMENSION, takenPositions, _setOfIgloos);
			AddExplosionPositions(GRID_DIMENSION, takenPositions, _setOfIceCubes);
		}
		// Always empty; the explosion positions are left in _pointToQuadrant.
		return result;
	}
	
	// update the X,Y limits of the game field given a game object
	private void UpdateLimits(Vector3 pGameObjectPos)
	{
		if(pGameObjectPos.x > _maxX)
		{
			_maxX = pGameObjectPos.x;
		}
		if(pGameObjectPos.x < _minX)
		{
			_minX = pGameObjectPos.x;
		}
		if(pGameObjectPos.z > _maxZ)
		{
			_maxZ = pGameObjectPos.z;
		}
		if(pGameObjectPos.z < _minZ)
		{
			_minZ = pGameObjectPos.z;
		}
	}
	
	// from the given game objects, calculates in which quadrant of the game field given by the grid it is.
	private void AddExplosionPositions(int pDimension, bool[,] pTakenPositions, GameObject[] pObjects)
	{
		int gridX;
		int gridZ;
		Vector3 pos;
		
		int dimension = pDimension;
		
		foreach(GameObject go in pObjects)
		{
			if(go && go.active)
			{
				pos = go.transform.position;
				// Scale the position into 0..16 and clamp, so an object on the max edge lands in
				// cell 15 rather than out of range.
				gridX = Mathf.Min((int)(dimension * (pos.x - _minX)/(_maxX - _minX)), dimension - 1);
				gridZ = Mathf.Min((int)(dimension * (pos.z - _minZ)/(_maxZ - _minZ)), dimension - 1);
				
				Point p = new Point(gridX, gridZ);
				
				// The first object in a cell creates its quadrant; later objects in that cell join
				// it. The dictionary and the taken flags must stay in step, or the lookup below
				// throws.
				if(!pTakenPositions[gridX, gridZ])
				{
					// if this quadrant is taken, save it
					pTakenPositions[gridX, gridZ] = true;
					
					Vector3 explosionPos = RandomExplosionPositionForQuadrant(gridX, gridZ, dimension);
					
					UnicornExplosionQuadrant quadrant = new UnicornExplosionQuadrant(new Point(gridX, gridZ), explosionPos);
					quadrant.AddGameObject(go);
					
					// save the target objects for that explosion position
					_pointToQuadrant.Add(p, quadrant);
				}
				else
				{
					// save the target objects for that explosion position
					UnicornExplosionQuadrant visitedQuadrant = _pointToQuadrant[p];
					if(visitedQuadrant != null)
					{
						visitedQuadrant.AddGameObject(go);
					}
					else
					{
						if(LogManager.AllowsLog())
						{
							Debug.LogError("Unknown visited point received!");
						}
					}
				}
			}
		}
	}
	
	// coroutine that animates all the explosions
	private IEnumerator ExplodeAllObjects()
	{
		// calculate the positions for the explosions
		GetExplosionPoints();
		// Yielding spreads the grid work and the sort over separate frames.
		yield return null;
		
		// sort the explosion quadrants for ordering sound effects
		List<UnicornExplosionQuadrant> explosionQuadrants = new List<UnicornExplosionQuadrant>();
		foreach(UnicornExplosionQuadrant explosionQuadrant in _pointToQuadrant.Values)
		{
			explosionQuadrants.Add(explosionQuadrant);
		}
		// Sorting relies on UnicornExplosionQuadrant's own comparison; that order is the order the
		// explosions and sounds happen in.
		explosionQuadrants.Sort();
		
		yield return null;
		int currentExplosion = 0;
		
		// animate the bear
		ActivateAnimation(BEAR_ANIMATION.HANDS_UP, false);
		
		foreach(UnicornExplosionQuadrant explosionQuadrant in explosionQuadrants)
		{
			Vector3 explosionPos = explosionQuadrant.ExplosionPosition();
			
			// add the explosion positions to the staff collection
			if(_explosionWillOccurCallBack != null)
				_explosionWillOccurCallBack(this, explosionPos, false);

			// Each explosion splits TIME_BETWEEN_EXPLOSIONS: 0.4 s between the warning callback
			// and the blast, then 0.4 s before the next one, so blasts are 0.8 s apart.
			yield return new WaitForSeconds(TIME_BETWEEN_EXPLOSIONS * 0.5f);

			// create the particle for the explosion
			GameObject pinExplosion = (GameObject)Instantiate(explosion, explosionPos, Quaternion.identity);

			BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_unicorn_explode", "DefaultSoundGroup", BELVONIASoundChannel.Priorities.Highest);

			Destroy(pinExplosion, 15);
			
			// Add force to the pins and take them off the game board
			Vector3 randomVec = Vector3.zero;
			foreach(ArcadePin pin in explosionQuadrant.TargetPins)
			{
				if(pin)
				{
					// The offset of 0.1 to 0.4 on each axis puts the force origin a little off the
					// pin's centre, so pins spin and scatter instead of lifting straight up.
					randomVec.x = UnityEngine.Random.Range(Y_COORDINATE_OF_EXPLOSION, 0.4f);
					randomVec.y = UnityEngine.Random.Range(Y_COORDINATE_OF_EXPLOSION, 0.4f);
					randomVec.z = UnityEngine.Random.Range(Y_COORDINATE_OF_EXPLOSION, 0.4f);

					pin.OnCollisionWithCharacter(true);
					pin.transform.rigidbody.useGravity = true;
					// Force is chosen at random between 85% and 100% of BOMB_FORCE, here 63750 to
					// 75000.
					pin.transform.rigidbody.AddExplosionForce(UnityEngine.Random.Range(0.85f * BOMB_FORCE, BOMB_FORCE), pin.transform.position + randomVec, UNICORN_BOMB_RANGE);
					pin.ApplyPower(Character.POWERUPS_TYPE.UNICORN);
				}
			}
	
			// Destroy the igloos and ice cubes in the game board
			foreach(DestroyableIgloo igloo in explosionQuadrant.TargetIgloos)
			{
				// An object may have been destroyed already by an earlier blast, so it is checked
				// first.
				if(igloo && !igloo.WasDestroyed)
				{
					igloo.DestroyIgloo(igloo.transform.position, Quaternion.identity);
				}
			}
			
			foreach(PushableIceCube cube in explosionQuadrant.TargetIceCubes)
			{
				if(cube && !cube.WasDestroyed)
				{
					cube.DestroyIceCube(cube.transform.position);
				}
			}				

			currentExplosion++;
			
			// No trailing wait after the last explosion; 0.2 s later the finish callback runs.
			if(currentExplosion < explosionQuadrants.Count)
			{
				yield return new WaitForSeconds(TIME_BETWEEN_EXPLOSIONS * 0.5f);
			}
		}
	
		yield return new WaitForSeconds(0.2f);
		
		if(_allObjectsExplodedCallBack != null)
			_allObjectsExplodedCallBack(this);
		
		_isBeingUsed = false;
		IsDone = true;
		if(!IsWaitingForFinalCameraEffectToFinish)
		{
			// When a final camera effect is still pending, the camera is left for that effect to
			// restore.
			DeactivateCameraEffect();
		}
		
		this.NotifyBoostFinished();
	}
	
	// coroutine that plays the launched status animation after a short delay.
	private IEnumerator DissapearHorn()
	{
		// Reuses the 0.1 constant as a 0.1 s delay.
		yield return new WaitForSeconds(Y_COORDINATE_OF_EXPLOSION);
		GetArcadeCharacter().visualBear.PlayStatusAnimations(BearProperties.EFFECT_STATUS.LAUNCHED);
	}
	
	// Instantiate the new horn and start the timer for the end of the animations
	private void LaunchHorn(CallbackWithTime pSender)
	{
		BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_unicorn_launch");
		
		_currentHorn = (UnicornHorn)Instantiate( horn, GetArcadeCharacter().transform.position, Quaternion.Euler(-30, GetArcadeCharacter().visualBear.transform.rotation.eulerAngles.y, 0));
		
		// The horn starts 1.5 units ahead of the character, facing the way the bear faces.
		_currentHorn.transform.position = GetArcadeCharacter().transform.position + (GetArcadeCharacter().transform.forward * 1.5f);
		_currentHorn.transform.forward = GetArcadeCharacter().visualBear.transform.forward;
		
		_currentHorn.AddUnicornHornWillExplodeCallback(UnicornHornWillExplode);
		
		StartCoroutine( DissapearHorn() );
		
		// The explosion sequence begins from FixedUpdate once this time passes.
		_cameraUpTime = Time.time + TIME_BEFORE_SHOWING_TOP_CAMERA;
		
		_timerStarted = true;
	}
	
	private void UnicornHornWillExplode(Vector3 pPosition)
	{
		if(_explosionWillOccurCallBack != null)
			_explosionWillOccurCallBack(this, pPosition, true);
	}
	
	private Vector3 RandomExplosionPositionForQuadrant(int pX, int pZ, int pDimension)
	{
		// This is the cell's centre interpolated between min and max. The two weights sum to
		// dimension, so the point stays inside the bounds.
		Vector3 returnValue = new Vector3(((pDimension - pX - 0.5f) * _minX + (pX + 0.5f) * _maxX)/pDimension, 
										0.1f, 
										((pDimension - pZ - 0.5f) * _minZ + (pZ + 0.5f) * _maxZ)/pDimension);
		
		// The random jitter of up to 3 units can push a point into a neighbouring cell; y is reset
		// below.
		returnValue += UnityEngine.Random.insideUnitSphere * EXPLOSION_RANDOM_RADIUS;
		
		// set the y as the exact constant since it only *MUST* have a small offset
		returnValue.y = Y_COORDINATE_OF_EXPLOSION;

		return returnValue;
	}
}
