/*
 * Starts or stops a particle effect from two checkboxes, both routed to one tap handler that tells
 * them apart by sender.
 */
using UnityEngine;

public class GFXItemManager : MonoBehaviour
{
	public FPLUIButton enableButton;
	public FPLUIButton disableButton;
	public FPLUICheckBox enableCheck;
	public FPLUICheckBox disableCheck;
	public ParticleSystem gfx;
	public BELVONIAText effectName;
	
	// Use this for initialization
	void Start ()
	{
		
		disableCheck.OnTap += EnableGFX;
		enableCheck.OnTap += EnableGFX;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void EnableGFX (FPLUITap sender)
	{
		// Any sender other than enableCheck stops the effect, and Clear also removes particles
		// already emitted.
		if(sender == enableCheck)
		{
			gfx.GetComponent<ParticleSystem>().Play();
		}else{
			gfx.GetComponent<ParticleSystem>().Stop();
			gfx.GetComponent<ParticleSystem>().Clear();
		}
	}
}
