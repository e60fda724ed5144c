/*
 * Runs a set of loader components, counts their completions, and calls a single callback once as
 * many have finished as were added. Each Update first drops and destroys components that reported
 * completion in earlier frames. It then cancels any still-active component whose elapsed time has
 * reached its Timeout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PBConnectionComponentManager : MonoBehaviour
{
	private int _finishedComponentsCount;
	private int _totalComponentsCount;

	private	Action _onAllComponentsLoaded;

	private float _pauseStartTime;
	private float _pauseEndTime;

	List<PBConnectionComponent> _activeComponents = new List<PBConnectionComponent>();
	List<PBConnectionComponent> _finishedComponents = new List<PBConnectionComponent>();


	void Start()
	{
	}

	void Update()
	{
		bool activeComponentCanceled = false;

		RemoveFinishedComponents();
		DestroyFinishedComponents();

		// Cancelling reports completion through ComponentLoadingComplete, so a timed-out component
		// counts toward the total and is destroyed on the next Update like a finished one.
		foreach (var component in _activeComponents)
		{
			float loadingDuration = Time.time - component.StartLoadingTime;

			if (loadingDuration >= component.Timeout)
			{
				activeComponentCanceled = true;
				component.CancelLoading();
			}
		}

		if (activeComponentCanceled)
		{
			_activeComponents.RemoveAll(component => component.Cancelled);
		}
	}

	private void RemoveFinishedComponents()
	{
		foreach (var component in _finishedComponents)
		{
			if (_activeComponents.Contains(component))
				_activeComponents.Remove(component);
		}
	}

	private void DestroyFinishedComponents()
	{
		foreach (var component in _finishedComponents)
		{
			Destroy(component.gameObject);
		}

		_finishedComponents.Clear();
	}

	public void StartLoadingAllComponents(Action callback)
	{
		_onAllComponentsLoaded = callback;

		foreach (var component in _activeComponents)
		{
			component.StartLoading(ComponentLoadingComplete);
		}
	}

	private void ComponentLoadingComplete(PBConnectionComponent component, string error)
	{
		_finishedComponentsCount++;

		if (component != null)
			_finishedComponents.Add(component);

		// Example: adding three components gives a total of 3, and the callback runs when the
		// third completion arrives, whether that component succeeded, failed or was cancelled.
		if (_finishedComponentsCount == _totalComponentsCount && _onAllComponentsLoaded != null)
			_onAllComponentsLoaded();
	}

	void PauseActiveComponents(bool pause)
	{
		foreach (var component in _activeComponents)
		{
			component.PauseLoading(pause);
		}
	}

	public void AddActiveComponent(PBConnectionComponent component)
	{
		_activeComponents.Add(component);
		_totalComponentsCount++;
	}
}
