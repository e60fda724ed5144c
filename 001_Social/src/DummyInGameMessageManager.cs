/*
 * Message manager that shows nothing. Both NotifyEvent overloads run the close callback at once,
 * so callers carry on as if a message had been shown and dismissed, and handler registration is
 * ignored.
 */
using System;

public class DummyInGameMessageManager : InGameMessageManager
{
	public DummyInGameMessageManager()
	{
	}

	public override void Initialize()
	{
	}

	public override void NotifyEvent(InGameEvents pEvent, Action OnMsgClosed, params string[] args)
	{
		if (OnMsgClosed != null)
		{
			OnMsgClosed();
		}
	}

	public override void NotifyEvent(string pEvent, Action OnMsgClosed, params string[] args)
	{
		if (OnMsgClosed != null)
		{
			OnMsgClosed();
		}
	}

	public override void SetActionHandler(string pAction, Action<string> pHandler)
	{
	}

	public override void RemoveActionHandler(string pAction)
	{
	}
}
