using UnityEngine;
using System.Collections;
public class BearMainMenuSceneMovement : MonoBehaviour 
{
	//////////------ editable privates ------//////////
	[SerializeField] private float _desiredSpeed;
	[SerializeField] private CarruselItem[] _carrusels;
	
	//////////------ privates ------//////////
	//to avoid crazy number of resource gets
	private Transform _transform;

	//////////------ constants ------//////////
	const float MOVE_TIME = 2.5f;
	const float EXTRA_MOVE_TIME_RANGE = 2f;
	const float STAY_STILL_MIN_TIME = 0f;
	const float STAY_STILL_MAX_TIME = .02f;
	
	void Awake()
	{
		_transform = transform;
	}

	void Start () 
	{
		StartCoroutine(ManageMovement());
	}

	IEnumerator ManageMovement()
	{
		float thisTurnMoveTime = 0f;
		while(true)
		{
			// Lasts 2.5 to 4.5 seconds. Forward t, back 2t, then forward t ends near the start,
			// off only by frame rounding.
			thisTurnMoveTime = MOVE_TIME + Random.Range(0f,EXTRA_MOVE_TIME_RANGE);
			//move forward
			yield return StartCoroutine(MoveWithSpeedForSeconds(_desiredSpeed,thisTurnMoveTime,1));
			//wait still for a bit
			yield return StartCoroutine(MoveWithSpeedForSeconds(0f,Random.Range(0,STAY_STILL_MAX_TIME),1));
			//move backward for twice the time
			yield return StartCoroutine(MoveWithSpeedForSeconds(_desiredSpeed,thisTurnMoveTime*2,-1));
			//wait still for a bit
			yield return StartCoroutine(MoveWithSpeedForSeconds(0f,Random.Range(0,STAY_STILL_MAX_TIME),1));
			//move forward to get back to the first point
			yield return StartCoroutine(MoveWithSpeedForSeconds(_desiredSpeed,thisTurnMoveTime,1));
		}
	}
	IEnumerator MoveWithSpeedForSeconds(float pSpeed, float pSeconds, float pSign)
	{
		float endTime = Time.time+pSeconds;
		// The do-while always runs at least one frame, even for zero seconds.
		do
		{
			// The target is 100 units away, so each frame moves exactly deltaTime*pSpeed along
			// forward, or backward when pSign is -1.
			_transform.position = Vector3.MoveTowards(_transform.position, _transform.position+pSign*_transform.forward*100, Time.deltaTime*pSpeed);
			yield return null;
		}
		while(Time.time<endTime);
	}
}
