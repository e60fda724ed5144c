/*
 * Keyed variant of delayed one-shot callbacks. Each integer id holds at most one pending callback,
 * and scheduling an existing id replaces its time and callback. FixedUpdate fires and removes the
 * callbacks whose time has passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class IdCallbackWithTime : MonoBehaviour
{
	public delegate void OnTimeFinished(IdCallbackWithTime pSender);
	
	protected Dictionary<int,Pair<float,OnTimeFinished>> _callbacks = new Dictionary<int, Pair<float, OnTimeFinished>>();
	
	protected List<int> _deleteList = new List<int>();
	
	void FixedUpdate ()
	{
		// Expired ids are collected in the loop and removed before their callbacks run after it,
		// since a Dictionary cannot change during enumeration.
		_deleteList.Clear();
		foreach(int id in _callbacks.Keys) {
			Pair<float, OnTimeFinished> p = _callbacks[id];
			if (p.Second != null && p.First < Time.time) {
				_deleteList.Add(id);
			}
		}
		foreach(int id in _deleteList) {
			Pair<float, OnTimeFinished> p;
			// Rechecked because an earlier callback in this loop may have cancelled or rescheduled
			// this id. Removal comes first so the callback can schedule the same id again.
			if (_callbacks.TryGetValue(id, out p) && p.Second != null && p.First < Time.time) {
				_callbacks.Remove(id);
				p.Second(this);
			}
		}
	}
		
	public void CallbackAfterSeconds(int pId, float pSeconds, OnTimeFinished pCallback)
	{
		if(_callbacks.ContainsKey(pId)){
			_callbacks[pId] = new Pair<float, OnTimeFinished>(Time.time + pSeconds, pCallback);
		}else{
		 	_callbacks.Add(pId, new Pair<float, OnTimeFinished>(Time.time + pSeconds, pCallback));
		}
	}
	
	public bool IsEmpty()
	{
		return _callbacks.Count == 0;
	}
	
	public void CancelCallback(int pId){
		if(_callbacks.ContainsKey(pId)){
			_callbacks.Remove(pId);
		}
	}
	
	public void CancelCallbacks(){
		_callbacks.Clear();
	}
}
