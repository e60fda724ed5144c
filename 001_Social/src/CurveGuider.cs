/*
 * Trigger volume on a curve that steers the player character when it enters. It asks its manager
 * which way to turn, for its own transform and for the next guider, which also advances the
 * manager's progress. If a next guider exists and the character moves faster than 15, the velocity
 * is blended toward that guider and held at the speed recorded when the curve was entered. If no
 * next guider exists, the character is launched along this guider's forward direction with the
 * manager's boost and leaves curve mode.
 */
using UnityEngine;

public class CurveGuider : MonoBehaviour {

	#region Constants

	public const float MINIMUM_VELOCITY_MAGNITUDE_FOR_APPLYING_CURVE_GUIDER_EFFECT = 15.0f;

	private const float SMALL_EXTRA_BOOST = 1.1f;

	#endregion

	#region Protected attributes

	protected CurveGuiderManager _curveGuiderManager;

	#endregion

	#region Getters and Setters

	public CurveGuiderManager CurrentCurveGuiderManager {
		set {
			_curveGuiderManager = value;
		}
		get {
			if (_curveGuiderManager == null && LogManager.AllowsLog()) {
				Debug.LogError("Curve guider manager hasn't been set at Curve Guider! Returning null...");
			}
			return _curveGuiderManager;
		}
	}

	#endregion

	#region Public methods

	public void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			ArcadeCharacter characterScript = other.gameObject.GetComponent<ArcadeCharacter>();
			if (characterScript && CurrentCurveGuiderManager != null) {
				Vector3 characterVelocity = characterScript.GetVelocity();
				float direction = 1;
				// Must run before GetNewDirectionForCurveGuider, because it reads the manager's
				// previous-guider index, which that call then updates.
				if (CurrentCurveGuiderManager.ShouldUseInverseDirectionForCurve(this)) {
					direction = -1;
				}

				Transform currentGuiderTransform = CurrentCurveGuiderManager.GetTransformForCurveGuider(this);
				// A null result means this is the last guider in the travel direction, and the
				// manager has already reset its progress.
				Transform nextGuiderTransform = CurrentCurveGuiderManager.GetNewDirectionForCurveGuider(this, characterVelocity);
				if (nextGuiderTransform != null) {
					characterScript.IsOnCurve = true;
					if (characterVelocity.magnitude > MINIMUM_VELOCITY_MAGNITUDE_FOR_APPLYING_CURVE_GUIDER_EFFECT) {

						// With a blend factor of 0, Lerp returns its first argument, so the new
						// direction is the unit vector from the character to the next guider.
						Vector3 newDirection = Vector3.Lerp((nextGuiderTransform.position - other.transform.position).normalized, currentGuiderTransform.forward.normalized * direction, 0);
						// An influence of 0 keeps the current heading and 1 turns fully toward the
						// next guider.
						Vector3 newVelocity = Vector3.Lerp(characterVelocity.normalized, newDirection.normalized, CurrentCurveGuiderManager.CurveGuiderInfluence(this));

						characterScript.SetVelocity(newVelocity.normalized * CurrentCurveGuiderManager.PlayerVelocityMagnitudeAfterCurveGuider(this));
						characterScript.SetCurveDirection(AngleDir(characterScript.transform.forward, newDirection, characterScript.transform.up));

					}
				}
				else {
					// The direction sign flips this guider's forward axis when the manager reports
					// travel toward lower indices.
					characterScript.SetVelocity(currentGuiderTransform.forward * CurrentCurveGuiderManager.PlayerVelocityMagnitudeAfterCurveGuider(this) * CurrentCurveGuiderManager.AfterCurveSpeedBoost * direction);
					characterScript.IsOnCurve = false;
				}
			}
			else if (LogManager.AllowsLog()) {
				Debug.LogWarning("Couldn't get the ArcadeCharacter script from the character. No velocity change will happen");
			}
		}
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Returns the sign of the up component of fwd × targetDir. With fwd (0,0,1), targetDir (1,0,0)
	/// and up (0,1,0), the cross product is (0,1,0), giving 1; a target straight ahead gives 0.
	/// </summary>
	private static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		if (dir > 0.0f) {
			return 1.0f;
		}
		if (dir < 0.0f) {
			return -1.0f;
		}
		return 0.0f;
	}

	#endregion
}
