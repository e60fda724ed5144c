using UnityEngine;

/// <summary>
/// Entry point for gamepad and keyboard navigation: holds the one navigator that moves focus among
/// the subscribed components, and gives each new component its id.
/// </summary>
public class SelectableComponentNavigatorManager
{
	public delegate void NewIdForSelectableComponent(SelectableComponent pComponent, SelectableComponentNavigator pNavigator);

	private static SelectableComponentNavigatorManager _instance;

	private SelectableComponentNavigator _navigator;
	private GamepadController _gamepadController;
	private long _lastId = 0;

	public static SelectableComponentNavigatorManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new SelectableComponentNavigatorManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The navigator hooks its moves into the GamepadController present when it is made, so a new
	/// controller gets a new navigator, which takes over the subscribed components.
	/// </summary>
	private SelectableComponentNavigator Navigator
	{
		get
		{
			if(_navigator == null || GamepadController.Instance != _gamepadController)
			{
				SelectableComponentNavigator navigator = new SelectableComponentNavigator(OnNewIdForSelectableComponent);
				if(_navigator != null)
				{
					_navigator.Enabled = false;
					_navigator.RemoveComponentsAndAddToNavigator(navigator);
				}
				_navigator = navigator;
				_gamepadController = GamepadController.Instance;
				_navigator.Enabled = true;
			}
			return _navigator;
		}
	}

	public void Subscribe(SelectableComponent pComponent)
	{
		Navigator.Subscribe(pComponent);
	}

	public void Unsubscribe(SelectableComponent pComponent)
	{
		Navigator.Unsubscribe(pComponent);
	}

	public bool IsSubscribed(SelectableComponent pComponent)
	{
		return Navigator.IsSubscribed(pComponent);
	}

	public void SetFocus(SelectableComponent pComponent)
	{
		Navigator.SetFocus(pComponent);
	}

	// Ids start at 1, since the navigator reads zero or below as unassigned.
	private void OnNewIdForSelectableComponent(SelectableComponent pComponent, SelectableComponentNavigator pNavigator)
	{
		pComponent.Id = ++_lastId;
	}
}
