/*
 * Base for purchase popups: each event fires at most once, because its handlers are cleared after
 * it is raised.
 */
using System;

using UnityEngine;

public class PurchasePopup : MonoBehaviour 
{
	public event System.Action closed;
	public event System.Action PurchaseComplete;

	protected void InvokeClosed() 
	{
		if (closed != null) 
		{
			closed();
		}
		
		closed = null;
	}
	
	protected void InvokePurchaseComplete()
	{
		if (PurchaseComplete != null)
		{
			PurchaseComplete();
		}
		
		PurchaseComplete = null;
	}
}
