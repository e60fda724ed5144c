/*
 * Parameter row that cycles through a fixed list of text options with a single button. Each click
 * advances to the next option, wrapping at the end, shows it on the button, stores it as the
 * parameter value and raises the change event. Options and GoToOption change the selection without
 * raising the event.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiOptionItem : ParameterItem
{
	private FPLUIButton _itemButton; // The button to set new options
	private List<string> _options; // The list of options for this value
	private int _currentOption;
	
	public MultiOptionItem(string paramName , ParameterItemType type , GameObject paramControl, object defaultParamValue)
		: base(paramName , type , paramControl, defaultParamValue)
	{
		// The item will ensure it has link objects to the button
		try
		{
			// A missing button child throws and is caught here. _itemButton then stays null, so
			// option text is only stored, never shown.
			_itemButton = _parameterControl.transform.FindChild("button").gameObject.GetComponent<FPLUIButton>();
			_itemButton.OnClick = OnOptionClick;
		}
		catch(System.Exception e)
		{
			if(Debug.isDebugBuild && LogManager.AllowsLog())
			{
				Debug.LogError("The button item was not found when creating a MultiOptionItem: " + e.ToString());
			}
		}
	}
	
	public List<string> Options
	{
		get{return _options;}
		set{
			_options = value;
			// A new list always starts at its first option. An empty or null list leaves the
			// previous text in place.
			_currentOption = 0;
			if(_options != null && _options.Count > 0)
			{
				SetOptionText(_options[_currentOption]);
			}
		}
	}
	
	public void SetOptionText(string text)
	{
		if(_itemButton)
		{
			// Update the text
			BELVONIAText buttonText = _itemButton.transform.FindChild("option_text").GetComponent<BELVONIAText>();
			buttonText.Text = text;
		}
		else
		{
			if(Debug.isDebugBuild && LogManager.AllowsLog())
			{
				Debug.LogWarning("The item button variable of the MultiOptionItem is not set");
			}
		}
		_parameterValue = text;
	}
	
	public void GoToOption(string option)
	{
		if(_options != null && _options.Contains(option))
		{
			// With duplicate entries, IndexOf selects the first one.
			int localIndex = _options.IndexOf(option);
			_currentOption = localIndex;
			SetOptionText(_options[_currentOption]);
		}
	}
	
	private void OnOptionClick(FPLUIButton sender)
	{
		_currentOption ++;
		string newOption = string.Empty;
		if(_options != null && _options.Count > 0)
		{
			// Wraps past the end: with 3 options, index 2 plus one gives 3 % 3 = 0. An empty list
			// shows empty text and resets the index to 0.
			_currentOption = _currentOption % _options.Count;
			newOption = _options[_currentOption];
		}
		else
		{
			_currentOption = 0;
		}
		SetOptionText(newOption);
		FireParameterValueChangedEvent(this);
	}
}
