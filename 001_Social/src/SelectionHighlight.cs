/*
 * Switches a highlight sprite between its "selected" and "unselected" frames.
 */
using UnityEngine;

public class SelectionHighlight : MonoBehaviour 
{
	public BELVONIAAnimatedSprite highlight;
	
	public void Select() 
	{
		highlight.GotoAndStop("selected");
	}
	
	public void Unselect()
	{
		highlight.GotoAndStop("unselected");
	}
}
