/*
 * Popup that lists the map parameters described by a text asset and remembers their values between
 * openings. Show rebuilds the rows from parametersDescription on each opening, places them in the
 * scroll panel, and restores values by name from ParameterValues. CloseWindow copies the live
 * values back into that dictionary before hiding, so callers read or preset values through it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParametersPopup : FPLUIPopup
{
	public FPLUIScrollPanel optionsPanel;
	public FPLUISlider optionsScrollBar;
	public FPLUIButton closePopupButton;
	public TextAsset parametersDescription;
	private List<ParameterItem> mapParameters;
	
	private Dictionary<string, object> _parameterValues = new Dictionary<string, object>();
	
	public ParametersPopup ()
	{
	}
	
	public Dictionary<string , object> ParameterValues
	{
		get{return _parameterValues;}
		set{_parameterValues = value;}
	}
	
	public void Initialize()
	{
		// Check there is a link to the scroll bar
		if(optionsScrollBar != null)
		{
			optionsScrollBar.VerticalScrollable = optionsPanel;
		}
		else
		{
			if(Debug.isDebugBuild && LogManager.AllowsLog())
			{
				Debug.LogWarning("Options scroll bar not set in the Editor, or set to null");
			}
		}
		
		if(closePopupButton != null)
		{
			// Uses assignment rather than +=, so calling Initialize on every Show leaves a single
			// handler.
			closePopupButton.OnClick = OnCloseButtonClick;
		}
		else
		{
			if(Debug.isDebugBuild && LogManager.AllowsLog())
			{
				Debug.LogWarning("Close button not set in the Editor, or set to null");
			}
		}
	}
	
	public override void Show ()
	{
		closePopupButton.gameObject.SetActiveRecursively(true);
		base.Show ();
		
		Initialize();
		
		// Extract the list of parameters from the definition file and add them to the scroll panel
		
		List<FPLUIScrollItem> options = new List<FPLUIScrollItem>();
		
		ParametersParser localParser = new ParametersParser();
		mapParameters = localParser.extractParameters(parametersDescription);
		// Drops the nulls that CreateParameterItem returns for unknown types.
		mapParameters.RemoveAll(p => p == null);
		foreach(ParameterItem theParameter in mapParameters)
		{
			// Set this item to the scroll panel
			theParameter.ParameterControl.transform.parent = optionsPanel.transform;
			// Reparenting keeps the world scale, so the local scale is reset to one to match the
			// panel.
			theParameter.ParameterControl.transform.localScale = Vector3.one;
			FPLUIScrollItem itemScroll = theParameter.ParameterControl.GetComponent<FPLUIScrollItem>();
			if(itemScroll != null)
			{
				// Rows without an FPLUIScrollItem are parented but not added to the scroll list.
				options.Add(itemScroll);
			}
		}
		
		optionsPanel.ScrollItems = options;
		optionsScrollBar.VerticalScrollable = optionsPanel;
		if(!optionsPanel.HasContentToScroll)
		{
			// With nothing to scroll, the bar is disabled and its position set to 0.
			optionsScrollBar.IsDisable = true;
			optionsScrollBar.ScrollPercentage = 0.0f;
		}
		optionsPanel.Reset();
		
		// Set the last known values to the parameters
		foreach(ParameterItem theParam in mapParameters)
		{
			// Saved values are applied only after the rows exist, since the setter writes into
			// their controls. Names not yet saved keep the XML default.
			if(_parameterValues.ContainsKey(theParam.ParameterName))
			{
				theParam.ParameterValue = _parameterValues[theParam.ParameterName];
			}
		}
	}

	void Start ()
	{
	
	}
	
	public void OnCloseButtonClick(FPLUIButton sender)
	{
		CloseWindow();
	}
	
	public void CloseWindow()
	{
		// Set back the values to the dictionary of parameters
		foreach(ParameterItem theParam in mapParameters)
		{
			// Values are keyed by name, so when two rows share a name only the later value is
			// kept.
			_parameterValues[theParam.ParameterName] = theParam.ParameterValue;
		}
		
		Hide(true);
	}
}
