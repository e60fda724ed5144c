using UnityEngine;

/// <summary>
/// Defines the item in the popup's scrollPanel.
/// </summary>
public class ParameterPopupItem : FPLUIScrollItem
{
	public FPLUICheckBox _checkBox; //the checkbox's description of the parameter's value
	public FPLUITextInput _inputValue; //the text input description of the parameter's value

	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="ParameterPopupItem"/> is visible.
	/// </summary>
	/// <value>
	/// <c>true</c> if is visible; otherwise, <c>false</c>.
	/// </value>
	public override bool IsVisible
	{
		get{ return base.IsVisible; }
		set
		{
			// Showing the item goes to the base setter and reapplies the checkbox's current state,
			// while hiding goes to the base setter.
			if(value)
			{
				base.IsVisible = value;
				if(_checkBox!=null)
				{
					_checkBox.SetCheckboxState(_checkBox.IsChecked);
				}
			}
			else
			{
				base.IsVisible = value;
			}
			
		}
	}
}
