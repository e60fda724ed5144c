using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Popup with the level's scoring rows, each a check box with a value, rebuilt from
/// scoringDescription each time it is shown. By row name it keeps whether the row is on
/// (ScoringInfo) and its value (ScoringValues), which CommandController saves with the map.
/// </summary>
public class PinsPopUp : FPLUIPopup
{
	public FPLUIScrollPanel optionsPanel;
	public FPLUISlider optionsScrollBar;
	public FPLUIButton closePopupButton;
	public TextAsset scoringDescription;
	
	private List<ParameterItem> _scoringItems = new List<ParameterItem>();
	private Dictionary<string, object> _scoringInfo = new Dictionary<string, object>();
	private Dictionary<string, object> _scoringValues = new Dictionary<string, object>();
	
	public Dictionary<string, object> ScoringInfo
	{
		get{return _scoringInfo;}
		set{_scoringInfo = value;}
	}
	
	public Dictionary<string, object> ScoringValues
	{
		get{return _scoringValues;}
		set{_scoringValues = value;}
	}
	
	public override void Show()
	{
		base.Show();
		if(closePopupButton != null)
		{
			closePopupButton.OnClick = OnCloseButtonClick;
		}
		
		// Rows take the last known state by name; rows never closed keep the description's defaults.
		List<FPLUIScrollItem> rows = new List<FPLUIScrollItem>();
		_scoringItems = new ParametersParser().extractParameters(scoringDescription) ?? new List<ParameterItem>();
		_scoringItems.RemoveAll(item => item == null);
		foreach(ParameterItem item in _scoringItems)
		{
			item.ParameterControl.transform.parent = optionsPanel.transform;
			item.ParameterControl.transform.localScale = Vector3.one;
			FPLUIScrollItem row = item.ParameterControl.GetComponent<FPLUIScrollItem>();
			if(row != null)
			{
				rows.Add(row);
			}
			FPLUICheckBox check = GetCheckBox(item);
			if(check != null && _scoringInfo.ContainsKey(item.ParameterName) && _scoringInfo[item.ParameterName] is bool)
			{
				check.IsChecked = (bool)_scoringInfo[item.ParameterName];
			}
			if(_scoringValues.ContainsKey(item.ParameterName))
			{
				item.ScoringValue = _scoringValues[item.ParameterName];
			}
		}
		optionsPanel.ScrollItems = rows;
		if(optionsScrollBar != null)
		{
			optionsScrollBar.VerticalScrollable = optionsPanel;
			// With nothing to scroll, the bar is disabled and pinned to the top.
			if(!optionsPanel.HasContentToScroll)
			{
				optionsScrollBar.IsDisable = true;
				optionsScrollBar.ScrollPercentage = 0.0f;
			}
		}
		optionsPanel.Reset();
	}
	
	public void OnCloseButtonClick(FPLUIButton sender)
	{
		CloseWindow();
	}
	
	/// <summary>
	/// Keeps each row's state by name and hides the popup. A row without a check box counts as on,
	/// and a row without a value gets an empty one, as the map writer reads every value.
	/// </summary>
	public void CloseWindow()
	{
		foreach(ParameterItem item in _scoringItems)
		{
			FPLUICheckBox check = GetCheckBox(item);
			_scoringInfo[item.ParameterName] = check != null ? check.IsChecked : true;
			_scoringValues[item.ParameterName] = item.ScoringValue ?? string.Empty;
		}
		Hide(true);
	}
	
	/// <summary>
	/// Forgets every kept state, for a new map.
	/// </summary>
	public void ClearAll()
	{
		_scoringInfo.Clear();
		_scoringValues.Clear();
	}
	
	private FPLUICheckBox GetCheckBox(ParameterItem pItem)
	{
		Transform check = pItem.ParameterControl != null ? pItem.ParameterControl.transform.FindChild("check_box") : null;
		return check != null ? check.GetComponent<FPLUICheckBox>() : null;
	}
}
