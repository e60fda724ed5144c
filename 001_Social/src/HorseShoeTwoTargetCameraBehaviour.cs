/*
 * Switches between two camera targets during the horseshoe boost. The base state uses the
 * character's target transform with a slow lerp speed of 0.5. The alternate state uses the object
 * tagged HorseShoeLookPoint with a lerp speed of 3.5 and a stay time of 2 s. A new horseshoe from
 * the selected HorseShoeBoost triggers the alternate state, and returning to the base state tells
 * the boost the effect is over.
 */
using UnityEngine;

public class HorseShoeTwoTargetCameraBehaviour: TwoTargetsCameraBehaviour
{
	private const float STAY_UP_TIME = 2f;
	private const float GOING_UP_LERP_SPEED = 3.5f;
	private const float GOING_DOWN_LERP_SPEED = 0.5f;
	
	private HorseShoeBoost _boost;
	private HorseShoe _currentHorseShoe;
	
	public HorseShoeTwoTargetCameraBehaviour ()
	{
	}
	
	public override CameraBehaviourDefinitions.BEHAVIOUR_ID Id
	{
		get { return CameraBehaviourDefinitions.BEHAVIOUR_ID.HORSESHOE_NORMAL; }
	}
	
	protected override void SetUpBaseState (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		_goToBaseStateLerpSpeed = GOING_DOWN_LERP_SPEED;
		_baseStateTargetTransform = pCharacterState.TargetTransform;
		// Stays null when the selected boost is not a HorseShoeBoost; ShouldActivateAlternateState
		// then always returns false.
		_boost = BoostManager.Singleton.SelectedBoost as HorseShoeBoost;
		if(_boost == null && LogManager.AllowsLog())
		{
			Debug.LogError("Player does not have a Horse shoe power up selected");
		}
	}
	
	protected override void SetUpAlternateState (Transform pTransform, CameraState pCameraState, PBCharacterState pCharacterState)
	{
		_goToAlternateStateLerpSpeed = GOING_UP_LERP_SPEED;
		_stayInAlternateStateTime = STAY_UP_TIME;
		GameObject lookPointGameObject = GameObject.FindGameObjectWithTag("HorseShoeLookPoint");
		_alternateStateTargetTransform = lookPointGameObject.transform;
	}

	protected override bool ShouldActivateAlternateState ()
	{
		if(_boost == null)
		{
			return false;
		}
		// True only for a horseshoe not yet shown. ActivateAlternateState records it, so the same
		// horseshoe does not trigger the switch twice.
		return _boost.CurrentHorseShoe != null && _currentHorseShoe != _boost.CurrentHorseShoe;
	}
	
	protected override void ActivateAlternateState ()
	{
		_currentHorseShoe = _boost.CurrentHorseShoe;
	}

	protected override void ActivateBaseState ()
	{
		// Uses Unity's object truth test, so a missing or destroyed boost is skipped.
		if(_boost)
		{
			_boost.CameraStoppedShowingEffect();
		}
	}
}
