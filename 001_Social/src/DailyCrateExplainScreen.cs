/*
 * Wires an optional tap that goes to the daily crate screen, then runs the base Start.
 */
using UnityEngine;

public class DailyCrateExplainScreen : PolarBowlerMenuScreen
{
	public FPLUITap _tapToContinueButton;
	


    public override void Start()
    {
		if(_tapToContinueButton)
		{
			_tapToContinueButton.OnTap += OnTapToContinue;
		}
		
        base.Start();
       
    }
	
	private void OnTapToContinue(FPLUITap pSender)
	{
		
		_menuController.Goto(MenuManager.Screens.DAILY_CRATE_SCREEN, null);
	}
}
