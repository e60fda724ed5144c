/*
 * Runs queued loader components one after another and reports its own completion when the queue is
 * empty. Its timeout starts as the sum of the children's timeouts and shrinks as children finish
 * early. Each child is also held to its own timeout here. A child that times out only ends that
 * step, and the next child then starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PBSequentialConnectionComponent : PBConnectionComponent
{
	private PBConnectionComponent _currentComponent;
	private Queue<PBConnectionComponent> _components = new Queue<PBConnectionComponent>();


	/// <summary>
	/// Null components are dropped with a log message instead of being queued.
	/// </summary>
	public void AddComponent(PBConnectionComponent pComponent)
	{
	    if (pComponent != null)
		_components.Enqueue(pComponent);
        
        else

        if(LogManager.AllowsLog(LogManager.LogLevel.MEDIUM_DETAIL_LEVEL, LogManager.LogId.I_K) && LogManager.AllowsLog())
            Debug.Log("Sequential connection componenet doesn't allow null components");
	}

	/// <summary>
	/// Must run after the last AddComponent, since only children already queued are summed.
	/// </summary>
	public void AllComponentsWereAdded()
	{
		float sumOfTimeouts = 0.0f;

		foreach (var component in _components)
		{
			sumOfTimeouts += component.Timeout;
		}

        if(LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.I_K)  && LogManager.AllowsLog())
            Debug.Log("Sum of timeouts in sequential component is " + sumOfTimeouts);

		_timeout = sumOfTimeouts;
	}
	
	void Update()
	{
		if (_loading)
		{
			if (_currentComponent != null)
			{
				float loadingDuration = Time.time - _currentComponent.StartLoadingTime;

				if (loadingDuration > _currentComponent.Timeout)
					_currentComponent.CancelLoading();
			}
			else
			{
				StartNextComponent();
			}
		}
	}

	public override void StartLoading(Action<PBConnectionComponent, string> callback)
	{
		base.StartLoading(callback);
		StartNextComponent();
		_loading = true;
	}
	
	public override void CancelLoading()
	{
		_loading = false;

        if(LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.I_K)  && LogManager.AllowsLog())
		    Debug.Log("Cancelling sequential component... " + gameObject.name);

		if (_currentComponent)
			_currentComponent.CancelLoading();

		base.CancelLoading();
	}

	private void StartNextComponent()
	{
		if (_components.Count > 0)
		{
			_currentComponent = _components.Dequeue();
            
            if(LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.I_K)  && LogManager.AllowsLog())
			    Debug.Log("Starting component of sequential component: " + _currentComponent.name);

			_currentComponent.StartLoading(ComponentLoadingComplete);
		}
		else
		{
			_loading = false;

			NotifyLoadComplete(null);
		}

	}

	/// <summary>
	/// Example: with a total timeout of 15 and a child that finishes 2 s after starting, within its
	/// own limit, the timeout becomes 13. A child that overran its limit leaves the timeout
	/// unchanged.
	/// </summary>
	private void ComponentLoadingComplete(PBConnectionComponent component, string error)
	{
		if (Time.time - component.StartLoadingTime < component.Timeout)
		{
			float newTimeout = _timeout - (Time.time - component.StartLoadingTime);

            if(LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.I_K)  && LogManager.AllowsLog())
			    Debug.Log("Previous timeout was: " + _timeout + " new timeout is " + newTimeout);

			_timeout = newTimeout;
		}

        if(LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.I_K)  && LogManager.AllowsLog())
		    Debug.Log("Component of sequential component: " + component.name + " finished");

		// Destroy is given the child component, not its GameObject.
		Destroy(component);

		StartNextComponent();
	}
}
