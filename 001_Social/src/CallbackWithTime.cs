/*
 * Runs one-shot callbacks after a delay, checked each FixedUpdate against Time.time.
 */
using System.Collections.Generic;
using UnityEngine;

public class CallbackWithTime : MonoBehaviour
{
	public delegate void OnTimeFinished(CallbackWithTime pSender);
	
	protected List<Pair<float,OnTimeFinished>> _callbacks = new List<Pair<float, OnTimeFinished>>();
		
	void FixedUpdate ()
	{
		for (int i = 0; i < _callbacks.Count; i++) {
			Pair<float,OnTimeFinished> p = _callbacks[i];
			// Fired entries get a null callback and are swept by RemoveAll after the loop. Entries
			// added with a null callback are dropped the same way without ever firing.
			if (p.Second != null && p.First < Time.time) {
				p.Second(this);
				p.Second = null;
			}
		}
		_callbacks.RemoveAll(x => x.Second == null);
	}
		
	public void CallbackAfterSeconds(float pSeconds, OnTimeFinished pCallback)
	{
		_callbacks.Add(new Pair<float, OnTimeFinished>(Time.time + pSeconds, pCallback));
	}
	
	public void CancelCallbacks() {
		_callbacks.Clear();	
	}
	
	public bool IsEmpty()
	{
		return _callbacks.Count == 0;
	}
}
