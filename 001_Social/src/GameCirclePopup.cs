using System;

/// <summary>
/// The GameCircle pop-up of the Amazon build: a closeable pop-up whose close is raised as Closed.
/// </summary>
public class GameCirclePopup : CloseablePopup
{
	public event Action Closed
	{
		add
		{
			closed += value;
		}
		remove
		{
			closed -= value;
		}
	}
}
