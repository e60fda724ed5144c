/*
 * Shows a fixed try-later popup when opening PBFF fails.
 */
using UnityEngine;

public class PBFFOpenerHelper : MonoBehaviour 
{
	public void OpenPBFFFailed(string pError)
	{
		GenericPopUp popup = new NeedMoreStarsPopUp("Oops!", "Couldn't open PBFF right now. Try later!");
        popup.Show();
	}
}
