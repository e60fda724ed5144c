/*
 * Acts as a connection step that finishes once the player's location is known or the lookup fails,
 * with a 10-second timeout set in Awake. StartLoading completes at once when location is already
 * known or not needed for the device. Otherwise it starts the search, and Update polls
 * LocationHelper each frame.
 */
using System;

public class LocationConnectionComponent : PBConnectionComponent
{
	public const float	LOCATION_COMPONENT_TIMEOUT = 10.0F;				
	
	public override void Awake ()
	{
		_timeout = LOCATION_COMPONENT_TIMEOUT;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_loading)
		{
			if(LocationHelper.HasLocationInformation)
			{
				NotifyLoadComplete(null); //no errors
			}
			else if(LocationHelper.ErrorDidHappen)
			{				
				NotifyLoadComplete("Error getting player location");
			}							
		}
	}
	
	public override void StartLoading (Action<PBConnectionComponent, string> callback)
	{
		base.StartLoading (callback);
		
		if(LocationHelper.HasLocationInformation || !LocationHelper.ShouldDownloadLocationInformationForDevice)
		{
			NotifyLoadComplete(null); 
		}
		else
		{
			LocationHelper.StartLocationInformationSearch();
			_loading = true;
		}
	}
	
	public override void CancelLoading ()
	{	
		// Clearing _loading keeps Update from reporting completion after a cancel.
		_loading = false;
		LocationHelper.CancelLocationInformationSearch();
		
		base.CancelLoading ();
	}
}
