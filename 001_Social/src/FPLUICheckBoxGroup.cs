/*
 * Makes a list of check boxes act as a radio group: selecting one checks it and unchecks every
 * other box in the list. Start selects the first box and hooks each box's state callback to the
 * group. A user trying to uncheck the selected box is checked again.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPLUICheckBoxGroup : MonoBehaviour
{

	///////////////////////////
	// nested classes
	///////////////////////////

	public delegate void OnSelectedCheckBoxChangedDelegate( FPLUICheckBoxGroup sender );
	

	///////////////////////////
	// public variables
	///////////////////////////
	
	public List<FPLUICheckBox>	_checkBoxes					= new List<FPLUICheckBox>();
	

	///////////////////////////
	// private variables
	///////////////////////////
	
	private FPLUICheckBox		_selectedCheckBox;
	private OnSelectedCheckBoxChangedDelegate	_onSelectedCheckBoxChanged;
	

	///////////////////////////
	// public methods
	///////////////////////////

	public FPLUICheckBox SelectedCheckBox { get{ return _selectedCheckBox; } set{ SetSelectedCheckBox( value ); } }
	

	public OnSelectedCheckBoxChangedDelegate OnSelectedCheckBoxChanged { get{ return _onSelectedCheckBoxChanged; } set{ this._onSelectedCheckBoxChanged = value; } }


	public void AssignCheckBoxesDelegates()
	{  
		if( _checkBoxes.Count > 0 )
		{
			// Selection happens before the callbacks are hooked, so unchecking the others during
			// this first pass does not call back into the group.
			SelectedCheckBox	= _checkBoxes[0];

			foreach( FPLUICheckBox cb in _checkBoxes )
			{
				cb.OnCheckBoxStateChanged = OnCheckBoxStateChanged;
			}
		}
	}
	
	

	///////////////////////////
	// private methods
	///////////////////////////

	
	protected virtual void Start()
	{
		AssignCheckBoxesDelegates();
	}
	
	protected virtual void OnCheckBoxStateChanged( FPLUICheckBox sender )
	{
		if( sender.IsChecked == true )
		{
			// Selecting this box unchecks the others, and their callbacks then arrive with
			// IsChecked false for boxes that are not selected, so they are ignored.
			SelectedCheckBox = sender;
		}
		else
		{
			// Re-checking raises another callback, which selects the same box again and raises
			// OnSelectedCheckBoxChanged although the selection is unchanged.
			if( sender == this._selectedCheckBox ) sender.IsChecked = true;
		}
	}
	
	protected virtual void SetSelectedCheckBox( FPLUICheckBox checkBox )
	{  
		// A null box or one outside the list only logs a warning, and the selection stays as it
		// was.
		if( _checkBoxes.Contains( checkBox ) == true )
		{  
			this._selectedCheckBox				= checkBox;
			this._selectedCheckBox.IsChecked 	= true;
			
			foreach( FPLUICheckBox cb in _checkBoxes )
			{
				if( cb != this._selectedCheckBox )
				{
					cb.IsChecked = false;
				}
			}

			// Raised on every accepted call, even when the same box is selected again.
			if( this._onSelectedCheckBoxChanged != null ) this._onSelectedCheckBoxChanged( this );
		}
		else
		{
			if( LogManager.AllowsLog() ) Debug.LogWarning( "Selecting a check box that doesn't belong to this group: " + this.gameObject.name );
		}
	}

}
