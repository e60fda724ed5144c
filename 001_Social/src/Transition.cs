/*
 * Moves a camera transform from its current pose onto the pose a goal behaviour computes.
 * InitializeTransition poses pTo through the goal behaviour and reparents pFrom under it.
 * MakeStep, called repeatedly, poses pTo again and moves pFrom part of the way toward it, faster
 * as time passes. The transition ends when the two nearly match or MAXIMUM_TRANSITION_TIME has
 * passed, and callers poll TransitionFinished.
 */
using UnityEngine;

public class Transition
{
		protected const float MINIMUM_ACCURACY_BEFORE_TRANSITION_ENDS = 0.05f;
		protected const float TIME_WHEN_MAXIMUM_LERP_IS_REACHED = 2.0f; 
		protected const float MINIMUM_LERP_SPEED = 1.0f;
		protected const float MAXIMUM_LERP_SPEED = 40.0f;
		protected const float MAXIMUM_TRANSITION_TIME = 2.0f;
	
		/// <summary>
		/// The speed curve is built from the points (0 s, 1) and (2 s, 40). It is multiplied by
		/// fixedDeltaTime in UpdateFromTransform. Example: a speed of 40 with fixedDeltaTime 0.02
		/// closes 80% of the remaining gap per step.
		/// </summary>
		protected LinearFunction _lerpSpeed = 
				new LinearFunction(new Vector2( 0.0f, MINIMUM_LERP_SPEED ),
								   new Vector2( TIME_WHEN_MAXIMUM_LERP_IS_REACHED, MAXIMUM_LERP_SPEED )
								  );

		protected Transform _from;
		protected Transform _to;
		protected Transform _oldFromParent;
		
		protected bool _started;
		protected bool _finished;
		
		protected float _startTime;
		
		protected CameraBehaviour _goalBehaviour;
	
		/// <summary>
		/// pTo is posed first, so the transition starts toward the goal's current pose. Both flags
		/// are reset, so one Transition object can be reused.
		/// </summary>
		public void InitializeTransition(Transform pFrom, Transform pTo, CameraBehaviour pGoalBehaviour, CameraState pCameraState, PBCharacterState pCharacterState)
		{
				//Now set the transformation to the correct follow position:
				
				pGoalBehaviour.PositionCamera(pTo, pCameraState, pCharacterState);
				pGoalBehaviour.RotateCamera(pTo, pCameraState, pCharacterState);
				
				//Then set the from to the to parent because then we can animate the differences between
				//to transforms:
				_from = pFrom;
				_oldFromParent = pFrom.parent;
				_to = pTo;
				
				// Assigning Transform.parent keeps the world pose by default, so _from does not
				// jump. From now on it also moves along with _to.
				_from.parent = _to;
				
				_goalBehaviour = pGoalBehaviour;
				
				_started = false;
				_finished = false;
		}
		
		public void MakeStep(CameraState pCameraState, PBCharacterState pCharacterState)
		{
				// The clock starts at the first step, not at initialization, so a delay before
				// stepping does not use up the timeout.
				if (!_started) 
				{
						_started = true;
						_startTime = Time.time;
				}

				// The goal pose is recomputed each step so the transition follows a target that
				// keeps moving.
				_goalBehaviour.PositionCamera(_to, pCameraState, pCharacterState);
				_goalBehaviour.RotateCamera(_to, pCameraState, pCharacterState);
				
				UpdateFromTransform();
				
				//Check if it is finished:
				_finished = Vector3.Distance(_from.position, _to.position) < MINIMUM_ACCURACY_BEFORE_TRANSITION_ENDS
						 && Quaternion.Angle(_from.rotation, _to.rotation) < MINIMUM_ACCURACY_BEFORE_TRANSITION_ENDS;
				// After 2 seconds the transition ends even if the camera has not converged.
				// Otherwise it needs both gaps below 0.05: distance in world units and angle in
				// degrees.
				_finished = _finished || (Time.time - _startTime) >= MAXIMUM_TRANSITION_TIME;
				
				if (_finished)
				{
						// Clearing _started means a MakeStep after finishing restarts the clock
						// and recomputes _finished.
						_started = false;
				}
		}
		
		public bool TransitionFinished()
		{
				return _finished;
		}
		
		private void UpdateFromTransform()
		{
				// Vector3.Lerp and Quaternion.Lerp clamp the fraction to 1. Once speed times
				// fixedDeltaTime reaches 1, _from snaps straight onto _to.
				_from.position = Vector3.Lerp(_from.position, _to.position, _lerpSpeed.Evaluate(Time.time - _startTime) * Time.fixedDeltaTime);
				_from.rotation = Quaternion.Lerp(_from.rotation, _to.rotation, _lerpSpeed.Evaluate(Time.time - _startTime) * Time.fixedDeltaTime);
		}
}
