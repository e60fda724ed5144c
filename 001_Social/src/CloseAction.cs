/// <summary>
/// Close action with empty data; performing it only raises ActionPerformed.
/// </summary>
public class CloseAction : ClickAreaAction
{
	/// <summary>
	/// Initializes a new instance of the <see cref="CloseAction"/> class.
	/// </summary>
	public CloseAction():base(string.Empty, ClickAreaAction.ActionType.ActionTypeClose)
	{
	}

	/// <summary>
	/// Nothing to be done to perform close action.
	/// </summary>
	public override void PerformAction ()
	{
		base.PerformAction ();
	}
}
