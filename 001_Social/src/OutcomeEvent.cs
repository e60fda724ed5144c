/*
 * Firing either outcome invokes its subscribers and then clears both events, so each subscription
 * handles at most one outcome.
 */
using UnityEngine;

public class OutcomeEvent
{

	public event System.Action Success;
	public event System.Action Failure;
	
	public void FireSuccess()
	{
		if(Success != null) Success();
		ClearEvents();
	}
	
	public void FireFailure()
	{
		if(Failure != null) Failure();
		ClearEvents();
	}
	
	private void ClearEvents()
	{
		Success = null;
		Failure = null;
	}
}
