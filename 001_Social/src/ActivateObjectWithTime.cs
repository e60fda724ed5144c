/*
 * Sets the object's visibility once in Start from disbaleAtBeginning through
 * PolarBowlerUtils.SetVisible, then, once more than waitTime seconds have passed, sets it once
 * more from activate; _done keeps that second switch from repeating every frame.
 */
using UnityEngine;

public class ActivateObjectWithTime : MonoBehaviour {
	public bool activate;
	public float waitTime;
	public bool disbaleAtBeginning;
	private float _startTime;
	private bool _done;

	// Use this for initialization
	void Start () {
		_done = false;
		_startTime = Time.time;
		if (disbaleAtBeginning) {
			PolarBowlerUtils.SetVisible(gameObject,false,false);
		} else {
			PolarBowlerUtils.SetVisible(gameObject, true, false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	    if (!_done && Time.time > (_startTime + waitTime)) {
			if (activate) {
				PolarBowlerUtils.SetVisible(gameObject,true,false);
			} else {
				PolarBowlerUtils.SetVisible(gameObject,false,false);
			}
			_done = true;
		}
	}
}
