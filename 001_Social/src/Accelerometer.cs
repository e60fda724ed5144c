/*
 * Smooths the device accelerometer with a low-pass filter whose state is kept in static fields,
 * and returns a sideways tilt value in the x component. Initialize seeds the filter with the
 * current reading, and each UpdateAccelerometer call advances it by one step.
 */
using System;
using UnityEngine;

public class Accelerometer
{
	private const float ACCELEROMETER_UPDATE_INTERVAL = 1.0f / 30.0f;
	private const float LOWPASSKERNELWIDTHINSECONDS = 0.15f;
	/// <summary>
	/// This works out to about 0.222, so each filter step moves the smoothed value 22% of the way
	/// from its old value toward the raw reading.
	/// </summary>
	private static float _lowPassFilterFactor = ACCELEROMETER_UPDATE_INTERVAL / LOWPASSKERNELWIDTHINSECONDS;	
	private static Vector3 _lowPassValue = Vector3.zero;

	private static float _previousMult = -1.0f;

	public static void Initialize()
	{
		_lowPassValue = Input.acceleration;
	}

	public static Vector3 UpdateAccelerometer()
	{
		Vector3 acceleration = Vector3.zero;

		float mult = 1.0f;
		switch(Input.deviceOrientation)
		{
		case DeviceOrientation.LandscapeLeft:	mult = -1.0f;	break;
		case DeviceOrientation.LandscapeRight:	mult =  1.0f;	break;
		default:
			mult = _previousMult;
			break;
		}

		mult = 1.0f;

		// left, right
		acceleration.x = LowPassFilterAccelerometer().y * mult;

		// Only x is ever set, so this clamps x to the range -1..1; for example, 1.3 becomes 1.
		if(acceleration.sqrMagnitude > 1.0f)
		{
			acceleration.Normalize();
		}
		
		_previousMult = mult;

		return acceleration;
	}

	public static UnityEngine.Vector3 LowPassFilterAccelerometer()
	{
		// With a previous value of 0 and a raw reading of 1, one step gives 0.222, the next gives
		// about 0.395.
		_lowPassValue = Vector3.Lerp(_lowPassValue, Input.acceleration, _lowPassFilterFactor);	
		return _lowPassValue;
	}
}
