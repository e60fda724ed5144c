using UnityEngine;

/// <summary>
/// Manages behaviour for when the store screen is within the main menu
/// </summary>
public class CoinsScreenNormal : MonoBehaviour {

	private CoinsScreen screen;
	
	// Use this for initialization
	void Start () {
		screen = GetComponent<CoinsScreen>();
		screen.Exited += ReturnToLastScreen;
	}

	private void ReturnToLastScreen()
	{
        
		// Leaving without buying raises CANCEL_COIN_PURCHASE first. Navigation back continues from
		// the callback.
		if (!screen.completedAPurchase) // Popup ! Offer on last screen
		{
            InGameMessageManager.Instance.NotifyEvent(InGameEvents.CANCEL_COIN_PURCHASE, ContinueGoingBack);
        }
		else
		{
			ContinueGoingBack();
		}
    }

    private void ContinueGoingBack()
    {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");

        // Needs an object tagged MenuController that has a MenuManager.
        MenuManager menuManager = GameObject.FindGameObjectWithTag("MenuController").GetComponent<MenuManager>();
        menuManager.GoBack();
    }
}
