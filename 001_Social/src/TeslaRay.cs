/*
 * Draws a flickering lightning line from a source object to a target pin and passes the tesla
 * power on to that pin. SetTrayectory must be called first, since it sets source, target, power
 * and chain counts and sizes the line. FixedUpdate squares the vertex count every changeTime
 * seconds, calls OnTrayectoryEnded once on the first such change, and redraws jittered points on
 * each step. After divisions is exceeded, the ray keeps redrawing until
 * TeslaBoost.IS_TESLA_TIME_FINISHED is set, then triggers the destroy effects and removes itself.
 */
using UnityEngine;

public class TeslaRay : MonoBehaviour 
{
	public float changeTime = 0.15f;	
	public LineRenderer lineComponent;	
	public int divisions = 1;
	/// <summary>
	/// Squared at each growth step: 2 becomes 4 in SetTrayectory, then 16 and 256 on later changes.
	/// </summary>
	private float _vertexCount =  2 ;
	private float _currentPower;
	private Vector3 _originPosition;
	private GameObject _sourceObject;
	private ArcadePin _targetPin;
	private Vector3 _currentVertex1Position;
	private Vector3 _currentVertex2Position;
	private float _startTime;
	private float _distance;
	private int _divisionCounter;
	private bool _finish;
	private int _lifeRemaining;
	private int _pinsToAffect;
	private bool _passEffect = true;					//this bool is to apply the power only one time
	private BELVONIASoundChannel _teslaRayChannel;
	
	public float RayPower{
		get { return _currentPower;}
		set {_currentPower = value;}		
	}
	
	// Use this for initialization
	void Start () 
	{		
		if (! lineComponent)
		{
			lineComponent = gameObject.GetComponent<LineRenderer>();
		}
		_startTime = Time.time;
	}
	
	protected void OnTrayectoryEnded(){
		
		// Passes on one fewer pin to affect, never below 1, and one less life; for example, 3 pins
		// and 2 lives become 2 and 1.
		_targetPin.ApplyTeslaPower(_currentPower, Mathf.Max(1, _pinsToAffect - 1), _lifeRemaining - 1);
	}
		
	public void SetTrayectory(GameObject pSourceObject, ArcadePin pTargetPin, float pRange, int pinsToAffect, int pLifeRemaining)
	{
		_sourceObject = pSourceObject;
		_currentPower = pRange;
		_originPosition = _sourceObject.transform.position + Vector3.up * 2;
		transform.position = _originPosition;		
		_targetPin = pTargetPin;
		_distance = Vector3.Distance (_originPosition, _targetPin.transform.position);
		// Growth starts here, so a ray drawn right after SetTrayectory has 4 vertices.
		_vertexCount = Mathf.Pow (_vertexCount, 2);		
		lineComponent.SetVertexCount ((int)_vertexCount);
		_lifeRemaining = pLifeRemaining;
		_pinsToAffect = pinsToAffect;				
		_divisionCounter ++;
		AdjustPoints();
		if (_teslaRayChannel != null)
		{
			_teslaRayChannel.Stop();
		}
		_teslaRayChannel = BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tesla_subsequent_pin_zaps");
	}


	void OnDrawGizmos ()
	{
		if (_targetPin)
		{
			Gizmos.color = Color.magenta;
			Gizmos.DrawWireCube (_targetPin.transform.position, Vector3.one);
		}
	}
		
	void FixedUpdate () 
	{		
		if (!_finish)
		{		
			if(Time.time - _startTime > changeTime)
			{
				_startTime = Time.time;
				_vertexCount = Mathf.Pow (_vertexCount, 2);
				lineComponent.SetVertexCount ((int)_vertexCount);
				_divisionCounter ++;
				if (_passEffect)
				{
					OnTrayectoryEnded();
					_passEffect = false;
				}
			}
			
			// After more than divisions growth steps, the ray is marked finished and from then on
			// only waits for the destroy check.
			if (_divisionCounter > divisions)
			{
				AdjustPoints();
				_finish = true;
			}
			else 
			{
				AdjustPoints();
			}		
		}
		else 
		{
			if(!CheckForDestroy())
			{
				AdjustPoints();
			}
		}		
	}
	
	private bool CheckForDestroy()
	{
		if (TeslaBoost.IS_TESLA_TIME_FINISHED)
		{			 
			// The source may be a pin in a chain or some other object; only a pin source gets the
			// destroy effect.
			ArcadePin sourcePin = _sourceObject.GetComponent<ArcadePin>();
			if (sourcePin)
			{
				sourcePin.ApplyTeslaDestroyEffect();
			}
			_targetPin.ApplyTeslaDestroyEffect();					
			DestroyImmediate (gameObject);
			return true;
		}
		else 
		{
			return false;	
		}
	}
	
	private void AdjustPoints()
	{		
		for (int i = 0; i != _vertexCount; i++)
		{			
			if (i == 0){
				lineComponent.SetPosition (i, _sourceObject.transform.position + Vector3.up * 2);
			}		
			else if (i == _vertexCount - 1) {
				lineComponent.SetPosition (i, (_targetPin.transform.position + Vector3.up * 2));
			}
			else {
				// Interior vertices sit at fraction i / _vertexCount of the way and are offset
				// randomly by up to _distance / _vertexCount / 4; for 8 units and 4 vertices, that
				// is 0.5 units.
				Vector3 middlePoint = Vector3.Lerp (_sourceObject.transform.position + Vector3.up * 2, _targetPin.transform.position + Vector3.up * 2, 1 / _vertexCount * i);
				lineComponent.SetPosition(i, middlePoint + Random.insideUnitSphere * (_distance / _vertexCount) / 4);	
			}	
		}
	}	
}
