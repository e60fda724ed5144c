/*
 * Shows the DebugPanel prefabs one at a time, and all four buttons share OnButtonPressedDelegate,
 * which tells them apart by sender. Next and previous move the index and rebuild the panel; the
 * panel shown before has its changes applied and is destroyed first. Back applies and destroys the
 * current panel, then goes back through the menu controller, or closes the debug window of the
 * LevelEditor found by tag when there is no menu controller. Reset calls SetDefaultValues on every
 * entry of the panels array.
 */
using UnityEngine;

public class ControlsSelectionScreen : PolarBowlerMenuScreen 
{
	/// <summary>
	/// The back button.
	/// </summary>
	public FPLUIButton backButton;
	
	public FPLUIButton nextButton;
	public FPLUIButton prevButton;
	
	public FPLUIButton resetButton;
	
	public DebugPanel[] panels;
	
	private DebugPanel _currentPanel;
	private int _currentPanelIndex;
	
	private LevelEditor _levelEditor;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start()
	{
		
		if(backButton)
		{
			backButton.OnClick += OnButtonPressedDelegate;
		}
		
		if(nextButton)
		{
			nextButton.OnClick += OnButtonPressedDelegate;
		}
		
		if(prevButton)
		{
			prevButton.OnClick += OnButtonPressedDelegate;
		}
		
		if(resetButton)
		{
			resetButton.OnClick += OnButtonPressedDelegate;
		}
		
		InstatiateCurrentPanel();
		
		base.Start();
	}
	
	private void InstatiateCurrentPanel()
	{
		// The index wraps: with 3 panels, index 3 becomes 0 and index -1 becomes 2. With an empty
		// array the index becomes 0 and no panel is created.
		if(_currentPanelIndex>=panels.Length)
		{
			_currentPanelIndex = 0;
		}
		else if(_currentPanelIndex<0)
		{
			_currentPanelIndex = panels.Length-1;
		}
		if(panels.Length>0 && _currentPanelIndex<panels.Length)
		{
			if(_currentPanel)
			{
				// Changes are applied before the old instance is destroyed, so moving between
				// panels keeps edits.
				_currentPanel.ApplyChanges();
				Destroy(_currentPanel.gameObject);
			}
			
			GameObject screenGO = ((GameObject)Instantiate(panels[_currentPanelIndex].gameObject));
			if(screenGO)
			{
				_currentPanel = screenGO.GetComponent<DebugPanel>();
			}
			else
			{
				_currentPanel = null;
				
				if(LogManager.AllowsLog())Debug.LogError("Error instantiating the panel game object");
			}
		}
	}
	
	public override void Exit()
	{		
		base.Exit();
	}
	
	/// <summary>
	/// Handles the navigation, back and reset buttons.
	/// </summary>
	/// <param name="sender">Sender.</param>
	public void OnButtonPressedDelegate(FPLUIButton sender)
	{
		if(sender == nextButton)
		{
			_currentPanelIndex++;
			InstatiateCurrentPanel();
		}
		else if(sender == prevButton)
		{
			_currentPanelIndex--;
			InstatiateCurrentPanel();
		}
		else if(sender == backButton)
		{
			// Assumes a panel was created; with an empty panels array _currentPanel stays unset.
			_currentPanel.ApplyChanges();
			Destroy(_currentPanel.gameObject);
			
			if(_menuController!=null)
			{
				_menuController.GoBack();
			}
			else
			{
				_levelEditor = GameObject.FindGameObjectWithTag("LevelEditor").GetComponent<LevelEditor>();
				if(_levelEditor!=null)
				{
					_levelEditor.CloseDebugWindow();
				}
			}
		}
		else if(sender == resetButton)
		{
			ResetPanels();
		}
	}
	
	public void ResetPanels()
	{
		foreach(DebugPanel panel in panels)
		{
			panel.SetDefaultValues();
		}
	}
	
	public void OnManualExit()
	{
		Destroy(_currentPanel.gameObject);
	}
}
