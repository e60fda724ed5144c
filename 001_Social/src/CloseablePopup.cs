/*
 * Raises closed once when the close button is pressed or OnClose is called, then removes every
 * subscriber and destroys its own game object.
 */
using System;
using UnityEngine;

public class CloseablePopup : MonoBehaviour
{
	public event Action closed;
	
	public FPLUIButton closeButton;
	
	protected void Awake()
	{
		// Wired in Awake, so the button works before any Start runs.
		closeButton.OnClick += OnClose;
	}
	
	public void OnClose(FPLUIButton pSender)
	{
		Action closedCopy = closed;
		
		if (closedCopy != null)
		{
			closedCopy();
		}
		
		closed = null;
		
		Destroy(gameObject);
	}
}
