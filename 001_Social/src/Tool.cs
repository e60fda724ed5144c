/*
 * Base for editor tools: subclasses supply the per-frame Update, and selectTool activates the
 * optional tool panel with all its children.
 */
using UnityEngine;

public abstract class Tool  
{
	
	protected GameObject _toolPanel;
	
	public GameObject ToolPanel 
	{
		
		get { return _toolPanel; }
		set { _toolPanel = value; }
	
	}
	
	public abstract void Update ();

	public virtual void selectTool()
	{
		
		if(_toolPanel != null)
		{

			_toolPanel.SetActiveRecursively(true);
		}
	}
	
}
