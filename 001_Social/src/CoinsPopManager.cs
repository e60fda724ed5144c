/*
 * Popup whose close and buy-coins buttons both run ClosePopup; buy-coins also opens the store
 * through the MenuManager on the object tagged MenuController, and either button destroys the
 * popup.
 */
using UnityEngine;

public class CoinsPopManager : PolarBowlerMenuScreen
{
    public FPLUIButton closeButton;
	
	public FPLUIButton buyCoinsButton;
	
	public override void Start()
	{
        closeButton.OnClick += ClosePopup;
		buyCoinsButton.OnClick += ClosePopup;
	}
	
	private void Update()
	{
	}
	
	private void ClosePopup(FPLUIButton sender)
	{
		if(buyCoinsButton == sender)
		{
			GameObject.FindGameObjectWithTag("MenuController").GetComponent<MenuManager>().Goto(
				MenuManager.Screens.STORE_SCREEN, null);
		}
		
		Destroy(gameObject);
	}
}
