/*
 * Tracks a character's progress through an ordered array of curve guiders and tells each one where
 * to steer next. Array order decides the route. The first guider hit chooses a direction from
 * which half of the array it is in. Later hits move toward higher or lower indices depending on
 * whether the index rose or fell, and the next guider is the neighbor in that direction. Entering
 * the first guider records the speed to hold and starts a half-second timer. Running off either
 * end of the array, certain game events, or that timer with no second guider reached all reset
 * progress and clear the character's curve flag.
 */
using System.Collections;
using UnityEngine;

public class CurveGuiderManager : MonoBehaviour {

	#region Constants

	/// <summary>
	/// LEFT_SIDE and RIGHT_SIDE double as index steps: +1 moves toward higher indices and -1 toward
	/// lower ones.
	/// </summary>
	protected const int CURVE_GUIDER_NOT_FOUND = -1;
	protected const int LEFT_SIDE = 1;
	protected const int RIGHT_SIDE = -1;
	protected const float MAX_SECONDS_TO_INFLUENCE_CHARACTER_MOVEMENT = 0.5f;

	#endregion

	#region Public attributes

	public GameObject[] curveGuiderGameObjects;
	public float curveGuiderInfluce;
	public float afterCurveSpeedBoost;

	#endregion

	#region Protected attributes

	protected CurveGuider[] _curveGuiders;
	protected float _initialPlayerVelocityMagnitude;
	/// <summary>
	/// Counts guiders entered in this pass that still had a next guider; CurveGuiderInfluence
	/// scales with it.
	/// </summary>
	protected int _amountOfCurveGuidersPassed;
	protected int _previousCurveGuiderIndex = CURVE_GUIDER_NOT_FOUND;
	protected int _previousCurveGuiderDirection;
	/// <summary>
	/// Set once a second guider is entered in a pass; the half-second timer checks it.
	/// </summary>
	protected bool _firstCurveGuiderPassed;

	#endregion

	#region Getters and Setters

	public float AfterCurveSpeedBoost {
		get {
			return afterCurveSpeedBoost;
		}
	}

	protected CurveGuider[] CurveGuiders {
		set {
			_curveGuiders = value;
		}
		get {
			if (_curveGuiders == null && LogManager.AllowsLog()) {
				Debug.LogError("Curve guiders haven't been set yet! Null will be returned...");
			}
			return _curveGuiders;
		}
	}

	#endregion

	#region UnityMethods

	private void Start() {
		// The component array runs parallel to curveGuiderGameObjects. Entries lacking a
		// CurveGuider stay null, and IndexOfCurveGuider never matches them.
		CurveGuiders = new CurveGuider[curveGuiderGameObjects.Length];
		for (int i = 0;i < curveGuiderGameObjects.Length;i++) {
			CurveGuiders[i] = curveGuiderGameObjects[i].GetComponent<CurveGuider>();
			if (CurveGuiders[i] == null) {
				if (LogManager.AllowsLog()) {
					Debug.LogError("Game object at index: " + i + " does not have a Curve Guider component!");
				}
			}
			else {
				CurveGuiders[i].CurrentCurveGuiderManager = this;
			}
		}
		GameEventObservable.Instance.AddObserver(GameEventOcurred);
	}

	private void OnDestroy() {
		GameEventObservable.Instance.RemoveObserver(GameEventOcurred);
	}
	#endregion

	/// <summary>
	/// For example, with 6 guiders, entering index 4 first picks the right side (4 ≥ 3), so the
	/// next index is 3. Entering 3 then gives 3 &lt; 4, so the next is 2, and so on. Entering 0
	/// yields index -1, a null transform and a reset.
	/// </summary>
	public Transform GetNewDirectionForCurveGuider(CurveGuider pCurrentCurveGuider, Vector3 pPlayerVelocity) {
		int index = IndexOfCurveGuider(pCurrentCurveGuider);
		Transform nextGuider = null;
		if (index != CURVE_GUIDER_NOT_FOUND) {
			if (_previousCurveGuiderIndex == CURVE_GUIDER_NOT_FOUND) {
				this._initialPlayerVelocityMagnitude = pPlayerVelocity.magnitude;
				_firstCurveGuiderPassed = false;
				StartCoroutine(RemoveInfluenceOnPlayerAfterMaxTime());
			}
			else {
				_firstCurveGuiderPassed = true;
			}
			// Both of these calls read _previousCurveGuiderIndex, so they must run before it is
			// overwritten below.
			int nextIndex = NextCurveGuiderIndex(index);
			SetPreviousCurveGuiderDirection(index);
			nextGuider = GetCurveGuiderTransformAtIndex(nextIndex);
			// On reset, the previous index is left at not-found, so the next guider entered starts
			// a new pass.
			if (nextGuider == null) {
				CharacterDidExitCurve();
			}
			else {
				_amountOfCurveGuidersPassed++;
				_previousCurveGuiderIndex = index;
			}
		}
		else if (LogManager.AllowsLog()) {
			Debug.LogError("Curve guider not found in CurveGuiderManager...Returning null");
		}
		return nextGuider;
	}

	public Transform GetTransformForCurveGuider(CurveGuider pCurveGuider) {
		int index = IndexOfCurveGuider(pCurveGuider);
		Transform curveTransform = null;
		if (index != CURVE_GUIDER_NOT_FOUND) {
			curveTransform = GetCurveGuiderTransformAtIndex(index);
		}
		else if (LogManager.AllowsLog()) {
			Debug.LogError("Curve guider not found in CurveGuiderManager...Returning null");
		}
		return curveTransform;
	}

	public float CurveGuiderInfluence(CurveGuider pSender) {
		// With 10 guiders, an influence of 0.5 and 2 passed, this gives 0.5 + 2 × 0.5 / 10 = 0.6.
		// Once 3 or fewer guiders remain (7 passed), it returns full influence 1.
		if (CurveGuiders.Length - _amountOfCurveGuidersPassed <= 3) {
			return 1;
		}
		return curveGuiderInfluce + _amountOfCurveGuidersPassed * (1 - curveGuiderInfluce) / CurveGuiders.Length;
	}

	public float PlayerVelocityMagnitudeAfterCurveGuider(CurveGuider pSender) {
		// The speed captured when the pass began; CharacterDidExitCurve leaves it unchanged.
		return _initialPlayerVelocityMagnitude;
	}

	public bool ShouldUseInverseDirectionForCurve(CurveGuider pSender) {
		int index = IndexOfCurveGuider(pSender);
		bool result = true;
		// Mirrors the direction GetNewDirectionForCurveGuider is about to choose: the array side
		// for a first hit, otherwise the index trend. A right-side result means travel toward
		// lower indices.
		if (_previousCurveGuiderIndex == CURVE_GUIDER_NOT_FOUND) {
			result = GetSideOfCurveGuider(index) == RIGHT_SIDE;
		}
		else {
			result = GetDirectionForCurveGuiders(_previousCurveGuiderIndex, index) == RIGHT_SIDE;
		}
		return result;
	}

	/// <summary>
	/// Shifts every guider horizontally by the real-minus-expected offset and keeps each height. An
	/// expected (0,0,0) and real (2,5,-1) move each guider +2 on x and -1 on z.
	/// </summary>
	public void FirstCurveGuiderPosition(Vector3 pExpected, Vector3 pReal) {
		Vector3 delta = pReal - pExpected;
		for (int i = 0;i < CurveGuiders.Length;i++) {
			CurveGuiders[i].gameObject.transform.position = new Vector3(CurveGuiders[i].gameObject.transform.position.x + delta.x, CurveGuiders[i].gameObject.transform.position.y, CurveGuiders[i].gameObject.transform.position.z + delta.z);
		}
	}


	#region Game Events Observer methods

	public void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventIdentifier) {
		if (pEventIdentifier == GameEventObservable.GAME_EVENTS.NEW_PLAYER_SHOOT_WILL_START 
			|| pEventIdentifier == GameEventObservable.GAME_EVENTS.GAME_WILL_START
			|| pEventIdentifier == GameEventObservable.GAME_EVENTS.PLAYER_CONTROL_PHASE_FINISHED) {
			CharacterDidExitCurve();
		}
	}

	#endregion

	#region Protected methods

	/// <summary>
	/// Leaves _firstCurveGuiderPassed and the recorded speed untouched; only the index, direction
	/// and counter are reset.
	/// </summary>
	protected void CharacterDidExitCurve() {
		_previousCurveGuiderIndex = CURVE_GUIDER_NOT_FOUND;
		_previousCurveGuiderDirection = 0;
		_amountOfCurveGuidersPassed = 0;
		StopInfluenceOnCharacter();
	}

	protected Transform GetCurveGuiderTransformAtIndex(int pIndex) {
		Transform nextCurveGuider = null;
		if (pIndex >= 0 && pIndex < CurveGuiders.Length) {
			nextCurveGuider = curveGuiderGameObjects[pIndex].transform;
		}
		return nextCurveGuider;
	}

	protected int GetSideOfCurveGuider(int pCurveGuiderIndex) {
		int result = LEFT_SIDE;

		// Uses integer division: with 5 guiders, 5 / 2 is 2, so indices 2 to 4 count as the right
		// side.
		if (pCurveGuiderIndex >= CurveGuiders.Length / 2) {
			result = RIGHT_SIDE;
		}
		return result;
	}

	protected int IndexOfCurveGuider(CurveGuider pCurveGuider) {
		int index = CURVE_GUIDER_NOT_FOUND;
		// The loop stops at the first match.
		for (int i = 0;i < CurveGuiders.Length && index == CURVE_GUIDER_NOT_FOUND;i++) {
			if (CurveGuiders[i] == pCurveGuider) {
				index = i;
			}
		}
		return index;
	}

	protected int NextCurveGuiderIndex(int pIndex) {
		return pIndex + GetDirectionForCurveGuiders(_previousCurveGuiderIndex, pIndex);
	}

	protected void SetPreviousCurveGuiderDirection(int pCurveGuiderIndex) {
		_previousCurveGuiderDirection = GetDirectionForCurveGuiders(_previousCurveGuiderIndex, pCurveGuiderIndex);
	}

	protected int GetDirectionForCurveGuiders(int pPrevious, int pCurrent) {
		if (pPrevious == CURVE_GUIDER_NOT_FOUND) {
			return GetSideOfCurveGuider(pCurrent);
		}
		else if (pCurrent > pPrevious) {
			return LEFT_SIDE;
		}
		else if (pCurrent < pPrevious) {
			return RIGHT_SIDE;
		}
		// Re-entering the same guider keeps the last stored direction.
		return _previousCurveGuiderDirection;
	}

	private IEnumerator RemoveInfluenceOnPlayerAfterMaxTime() {
		yield return new WaitForSeconds(MAX_SECONDS_TO_INFLUENCE_CHARACTER_MOVEMENT);
		// The character entered a first guider but reached no second within half a second, so the
		// curve is dropped.
		if (!_firstCurveGuiderPassed) {
			CharacterDidExitCurve();
		}
	}

	private void StopInfluenceOnCharacter() {
		ArcadeCharacter characterScript = GameObject.FindGameObjectWithTag("Player").GetComponent<ArcadeCharacter>();
		if (characterScript != null) {
			characterScript.IsOnCurve = false;
		}
	}
	#endregion
}
