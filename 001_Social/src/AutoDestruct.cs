using UnityEngine;

/// <summary>
/// Destroys its object once timeToDestroy seconds have passed since Start.
/// </summary>
public class AutoDestruct : MonoBehaviour {
	public float timeToDestroy;
	private float _startTime;
	
	// Use this for initialization
	void Start () {
		_startTime = Time.time;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	    if (_startTime + timeToDestroy < Time.time) {
			GameObject.Destroy(gameObject);
		}
	}
}
