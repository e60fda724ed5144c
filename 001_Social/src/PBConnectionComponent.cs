/*
 * Base for timed loader components. StartLoading records the start time and the completion
 * callback. Subclasses set _loading and later call NotifyLoadComplete, which clears _loading and
 * reports an error string or null. The manager cancels a component once Time.time minus
 * StartLoadingTime reaches Timeout.
 */
using System;
using UnityEngine;

public class PBConnectionComponent : MonoBehaviour
{
	public float Timeout { get { return _timeout; } }
	public bool IsLoading { get { return _loading; } }
	public float StartLoadingTime { get { return _startLoadingTime; } }

	public bool Cancelled
	{
		get { return _cancelled; }
		set { _cancelled = value; }
	}
	public bool Paused { get { return _paused; } }

	protected float _timeout;
	protected float _startLoadingTime;
	protected bool _loading;
	protected bool _cancelled;
	protected Action<PBConnectionComponent, string> _finishedLoadingCallback;

	protected float _pauseStartTime;
	protected float _pauseEndTime;
	protected bool _paused;


	public virtual void Awake() { }

	public virtual void NotifyLoadComplete(string error)
	{
		_loading = false;
		
		if (_finishedLoadingCallback != null)
			_finishedLoadingCallback(this, error);
	}

	/// <summary>
	/// A null callback keeps the previously stored callback instead of clearing it.
	/// </summary>
	public virtual void StartLoading(Action<PBConnectionComponent, string> callback)
	{
		_startLoadingTime = Time.time;

		if (callback != null)
			_finishedLoadingCallback = callback;
	}

	public virtual void CancelLoading()
	{
		_cancelled = true;
		NotifyLoadComplete("Operation cancelled");
	}

	public virtual void PauseLoading(bool pauseStatus)
	{
		if (pauseStatus)
		{
			_pauseStartTime = Time.time;
			_paused = true;
		}
		else
		{
			_paused = false;
			_pauseEndTime = Time.time;

			// Example: pausing at 10 s and resuming at 13 s adds 3 to the timeout. A pause that
			// began at time 0, or a resume with no recorded pause, adds nothing.
			if (_pauseStartTime > 0)
			{
				float pauseDuration = _pauseEndTime - _pauseStartTime;

				if (pauseDuration > 0)
					_timeout += pauseDuration;
			}
		}
	}
}
