/*
 * Moves gamepad focus among subscribed SelectableComponent objects by their screen centres, or
 * hands direction keys to the focused one. SetUp registers stick and A/B callbacks with
 * GamepadController; a stick push either calls MoveInDirection or, while a component is selected,
 * forwards a key to that component. A toggles selected mode through Select/Deselect and B leaves
 * it. Focus changes call Exit on the old component before Enter on the new one, and EnterComponent
 * does nothing unless the navigator is Enabled and a controller is connected.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SelectableComponentNavigator
{
	public enum ComponentKey
	{
		KEY_UP = 0,
		KEY_DOWN,
		KEY_LEFT,
		KEY_RIGHT
	}
	
	private const float SMALL_NUM = 0.4f;

	private const float DEFAULT_TIE_DIFFERENCE = 1.5f;

	private List<SelectableComponent> _components;

	private SelectableComponentNavigatorManager.NewIdForSelectableComponent _newIdCallback;

	/// <summary>
	/// May still reference a component after Exit was called on it; ExitSelectedComponent leaves it
	/// set and only FindNewFocus clears it.
	/// </summary>
	private SelectableComponent _focusedComponent;

	private float _tieDifference;

	private bool _enabled;

	private bool _isComponentSelected;

	public bool Enabled
	{
		get
		{
			return _enabled;
		}
		set
		{
			// Acts only on a change: enabling looks for a focus other than the current one,
			// disabling calls Exit but keeps the reference.
			if (_enabled != value)
			{
				_enabled = value;
				if (value)
				{
					FindNewFocus();
				}
				else
				{
					ExitSelectedComponent();
				}
			}
		}
	}

	public bool IsComponentSelected
	{
		get
		{
			return _isComponentSelected;
		}
	}

	public SelectableComponentNavigator(SelectableComponentNavigatorManager.NewIdForSelectableComponent pNewIdCallback)
	{
		_newIdCallback = pNewIdCallback;
		SetUp();
	}

	public void RemoveComponentsAndAddToNavigator(SelectableComponentNavigator pNavigator)
	{
		foreach (SelectableComponent component in _components)
		{
			// Appends directly to the other navigator's list, without the Id check or focus update
			// Subscribe does, then empties this one.
			pNavigator._components.Add(component);
		}
		ClearSubscriptions();
	}

	public void Subscribe(SelectableComponent pComponent)
	{
		// Duplicates are recognised by Id, not by reference; an Id of 0 or below is handed to the
		// callback before adding.
		if (_components.Find((SelectableComponent x) => x.Id == pComponent.Id) == null)
		{
			if (pComponent.Id <= 0)
			{
				_newIdCallback(pComponent, this);
			}
			_components.Add(pComponent);
		}
		// Runs even for an already subscribed component, so subscribing again takes over focus
		// whenever the current one is gone or hidden.
		if (ComponentIsDestroyed(_focusedComponent) || !_focusedComponent.Visible)
		{
			EnterComponent(pComponent);
		}
	}

	public void Unsubscribe(SelectableComponent pComponent)
	{
		// Destroyed entries are pruned on every call, even with a null argument.
		_components.RemoveAll((SelectableComponent x) => ComponentIsDestroyed(x));
		if (pComponent != null)
		{
			_components.RemoveAll((SelectableComponent comp) => comp.Id == pComponent.Id);
		}
		if (ComponentIsDestroyed(_focusedComponent) || (_focusedComponent == pComponent))
		{
			FindNewFocus();
		}
	}

	public bool IsSubscribed(SelectableComponent pComponent)
	{
		return _components.Contains(pComponent);
	}

	public void ClearSubscriptions()
	{
		ExitSelectedComponent();
		_components.Clear();
	}

	public void SetFocus(SelectableComponent pComponent)
	{
		if (!ComponentIsDestroyed(pComponent))
		{
			if (_components.Contains(pComponent))
			{
				EnterComponent(pComponent);
			}
		}
	}

	private void FindNewFocus()
	{
		// Takes the first live, visible component in subscription order that is not the current
		// focus, so with a single visible component that is already focused this clears focus.
		SelectableComponent selectableComponent = _components.Find((SelectableComponent x) => !ComponentIsDestroyed(x) && x != _focusedComponent && x.Visible);
		if (!ComponentIsDestroyed(selectableComponent))
		{
			EnterComponent(selectableComponent);
		}
		else
		{
			ExitSelectedComponent();
			_focusedComponent = null;
		}
	}

	private void ExitSelectedComponent()
	{
		_isComponentSelected = false;
		if (!ComponentIsDestroyed(_focusedComponent))
		{
			_focusedComponent.Exit();
		}
	}

	private void MoveRight(JoystickAxis pButton)
	{
		// While a component is selected the stick drives that component instead of moving focus.
		if (_isComponentSelected)
		{
			OnKeyPressed(ComponentKey.KEY_RIGHT);
		}
		else
		{
			MoveInDirection(new Vector2(1f, 0f));
		}
	}

	private void MoveLeft(JoystickAxis pButton)
	{
		if (_isComponentSelected)
		{
			OnKeyPressed(ComponentKey.KEY_LEFT);
		}
		else
		{
			MoveInDirection(new Vector2(-1f, 0f));
		}
	}

	private void MoveUp(JoystickAxis pButton)
	{
		if (_isComponentSelected)
		{
			OnKeyPressed(ComponentKey.KEY_UP);
		}
		else
		{
			MoveInDirection(new Vector2(0f, 1f));
		}
	}

	private void MoveDown(JoystickAxis pButton)
	{
		if (_isComponentSelected)
		{
			OnKeyPressed(ComponentKey.KEY_DOWN);
		}
		else
		{
			MoveInDirection(new Vector2(0f, -1f));
		}
	}

	private void MoveInDirection(Vector2 direction)
	{
		if (!Enabled)
		{
			return;
		}
		if (ComponentIsDestroyed(_focusedComponent))
		{
			FindNewFocus();
		}
		if (_focusedComponent == null)
		{
			return;
		}
		// The search origin is shifted one unit ahead, so the focused component lies behind it
		// (dot product -1) and is never picked.
		Vector2 center = _focusedComponent.Center + direction;
		// First choice is the nearest visible component ahead inside a 60-unit band across the
		// move; moving right from (100,100), one at (300,130) qualifies while one at (150,200)
		// does not.
		SelectableComponent selectableComponent = FindComponentInFringe(center, direction, 60f);
		if (selectableComponent != null)
		{
			EnterComponent(selectableComponent);
			return;
		}
		// Fallback takes anything whose direction from the origin has a dot product above 0.2 with
		// the move, roughly within 78 degrees of it.
		selectableComponent = FindComponentsInDirection(direction, center, 0.2f);
		if (selectableComponent != null)
		{
			EnterComponent(selectableComponent);
		}
	}

	private SelectableComponent FindComponentsInDirection(Vector2 direction, Vector2 center, float directionTolerance)
	{
		direction.Normalize();
		IEnumerable<ComponentAndDotProduct> enumerable = from c in _components
			where c.Visible
			select new
			{
				Component = c,
				Direction = (c.Center - center).normalized
			} into x
			select new ComponentAndDotProduct
			{
				SComponent = x.Component,
				DotProduct = Vector2.Dot(direction, x.Direction)
			};
		List<ComponentAndDotProduct> list = (from compAndProduct in enumerable
			where compAndProduct.DotProduct > directionTolerance
			select compAndProduct).ToList();
		list.Sort(delegate (ComponentAndDotProduct a, ComponentAndDotProduct b)
		{
			float distanceA = Vector2.Distance(a.SComponent.Center, center);
			float distanceB = Vector2.Distance(b.SComponent.Center, center);
			float dotDifference = Mathf.Abs(a.DotProduct - b.DotProduct);
			// Best-aligned first; alignments within 0.001 of each other are ordered by distance
			// instead.
			return (!(dotDifference < 0.001f)) ? b.DotProduct.CompareTo(a.DotProduct) : distanceA.CompareTo(distanceB);
		});
		if (list.Count > 0)
		{
			return list[0].SComponent;
		}
		return null;
	}

	private SelectableComponent FindComponentInFringe(Vector2 center, Vector2 direction, float fringeWidth)
	{
		List<SelectableComponent> list = (from comp in _components
			where comp.Visible && Vector2.Dot(direction, comp.Center - center) > 0f && InStrip(center, comp.Center, direction, fringeWidth)
			select comp).ToList();
		list.Sort(delegate (SelectableComponent a, SelectableComponent b)
		{
			float distanceA = Vector2.Distance(a.Center, center);
			float distanceB = Vector2.Distance(b.Center, center);
			return distanceA.CompareTo(distanceB);
		});
		if (list.Count > 0)
		{
			return list[0];
		}
		return null;
	}

	private bool InStrip(Vector2 centerA, Vector2 centerB, Vector2 direction, float tolerance)
	{
		// The band runs along the dominant axis of the move: a horizontal move compares y values,
		// a vertical one x values.
		if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
		{
			return Mathf.Abs(centerA.y - centerB.y) < tolerance;
		}
		return Mathf.Abs(centerA.x - centerB.x) < tolerance;
	}

	private SelectableComponent FindClosestComponent(List<SelectableComponent> comps, Vector2 center)
	{
		float closestDistance = float.MaxValue;
		SelectableComponent result = null;
		foreach (SelectableComponent comp in comps)
		{
			float distance = Vector2.Distance(comp.Center, center);
			if (distance < closestDistance)
			{
				result = comp;
				closestDistance = distance;
			}
		}
		return result;
	}

	private void SetUp()
	{
		_components = new List<SelectableComponent>();
		_tieDifference = DEFAULT_TIE_DIFFERENCE;
		// _focusedComponent is still null and Enabled is false here, so this call changes nothing.
		EnterComponent(_focusedComponent);
		// Without a GamepadController at construction none of the stick or button callbacks are
		// registered.
		if (GamepadController.Instance)
		{
			GamepadController.Instance.SetAxisSlowDelegate(JoystickAxis.AXIS_HORIZONTAL_NEGATIVE, MoveLeft);
			GamepadController.Instance.SetAxisSlowDelegate(JoystickAxis.AXIS_HORIZONTAL_POSITIVE, MoveRight);
			GamepadController.Instance.SetAxisSlowDelegate(JoystickAxis.AXIS_VERTICAL_POSITIVE, MoveUp);
			GamepadController.Instance.SetAxisSlowDelegate(JoystickAxis.AXIS_VERTICAL_NEGATIVE, MoveDown);
			GamepadController.Instance.SetNavigatorDelegate(JoystickButtons.BUTTON_A, OnComponentSelected);
			GamepadController.Instance.SetNavigatorDelegate(JoystickButtons.BUTTON_B, OnComponentDeselected);
		}
		else
		{
			Debug.LogWarning("Gamepad controller not created. Controllers won't work");
		}
	}

	private void EnterComponent(SelectableComponent component)
	{
		// Nothing happens while disabled or with no controller connected, so focus is not tracked
		// in those states.
		if (Enabled && (GamepadController.Instance != null) && GamepadController.Instance.AreControllersConnected())
		{
			if (!ComponentIsDestroyed(component) && component.Visible)
			{
				if (_focusedComponent != component)
				{
					ExitSelectedComponent();
					_focusedComponent = component;
					_focusedComponent.Enter();
				}
			}
			else
			{
				// A destroyed or hidden target makes it look for another focus instead.
				FindNewFocus();
			}
		}
	}

	private void OnComponentSelected(JoystickButtons pButton)
	{
		if (!Enabled)
		{
			return;
		}
		// A missing or hidden focus is replaced instead of toggled.
		if (ComponentIsDestroyed(_focusedComponent) || !_focusedComponent.Visible)
		{
			ExitSelectedComponent();
			FindNewFocus();
			return;
		}
		// Select is called on the way in and Deselect on the way out, but the flag stays true only
		// for components with HasSelectedState; for others each A press calls Select again because
		// the flag never sticks.
		_isComponentSelected = !_isComponentSelected;
		if (_isComponentSelected)
		{
			_focusedComponent.Select();
		}
		else
		{
			_focusedComponent.Deselect();
		}
		_isComponentSelected = (_isComponentSelected && _focusedComponent.HasSelectedState);
	}

	private void OnComponentDeselected(JoystickButtons pButton)
	{
		// B refocuses when the focus is lost, otherwise it only leaves selected mode.
		if (ComponentIsDestroyed(_focusedComponent) || !_focusedComponent.Visible)
		{
			ExitSelectedComponent();
			FindNewFocus();
		}
		else if (_isComponentSelected)
		{
			_isComponentSelected = false;
			_focusedComponent.Deselect();
		}
	}

	private void OnKeyPressed(ComponentKey pKey)
	{
		// Keys reach the component only while it is alive and in selected mode.
		if (!ComponentIsDestroyed(_focusedComponent) && _isComponentSelected)
		{
			_focusedComponent.OnKeyPressed(pKey);
		}
	}

	private List<SelectableComponent> ComponentsWithMinimumXDif(List<SelectableComponent> components)
	{
		float minXDif = float.MaxValue;
		foreach (SelectableComponent component in components)
		{
			float xDif = Mathf.Abs(component.Center.x - _focusedComponent.Center.x);
			if (minXDif >= xDif)
			{
				minXDif = Mathf.Max(xDif, _tieDifference);
			}
		}
		return components.FindAll((SelectableComponent comp) => comp != _focusedComponent && Mathf.Abs(comp.Center.x - _focusedComponent.Center.x) <= minXDif + _tieDifference);
	}

	private List<SelectableComponent> ComponentsWithMinimumYDif(List<SelectableComponent> components)
	{
		float minYDif = float.MaxValue;
		foreach (SelectableComponent component in components)
		{
			float yDif = Mathf.Abs(component.Center.y - _focusedComponent.Center.y);
			if (minYDif >= yDif)
			{
				minYDif = Mathf.Max(yDif, _tieDifference);
			}
		}
		return components.FindAll((SelectableComponent comp) => comp != _focusedComponent && Mathf.Abs(comp.Center.y - _focusedComponent.Center.y) <= minYDif + _tieDifference);
	}

	private bool ComponentIsDestroyed(SelectableComponent pComp)
	{
		// A null reference counts as destroyed, so callers can pass _focusedComponent while it is
		// still null.
		return pComp == null || pComp.IsDestroyed;
	}
}
