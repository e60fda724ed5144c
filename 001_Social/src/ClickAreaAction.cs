using System;
using UnityEngine;

public class ClickAreaAction
{
	/// <summary>
	/// List of available action types.
	/// </summary>
	public enum ActionType {
		ActionTypeOpenUrl = 0,
		ActionTypeOpenStore,
		ActionTypeClose
	}
	/// <summary>
	/// Occurs when action performed.
	/// </summary>
	public event System.Action<ClickAreaAction> ActionPerformed;

	private ActionType _actionType;
	private string _data;

	/// <summary>
	/// Initializes a new instance of the <see cref="ClickAreaAction"/> class.
	/// </summary>
	/// <param name="pData">Relative data to be used from the action.</param>
	/// <param name="pActionType">Current action type.</param>
	public ClickAreaAction (string pData, ActionType pActionType)
	{
		_data = pData;
		_actionType = pActionType;
	}

	/// <summary>
	/// Gets the data.
	/// </summary>
	/// <value>The data.</value>
	public string Data {
		get {
			return _data;
		}
	}
	/// <summary>
	/// Gets the type of the current action.
	/// </summary>
	/// <value>The type of the current action.</value>
	public ActionType CurrentAction {
		get {
			return this._actionType;
		}
	}

	/// <summary>
	/// Gets the action by the iven string data.
	/// </summary>
	/// <returns>The action type from string.</returns>
	/// <param name="typeString">Type string.</param>
	public static ActionType GetActionTypeFromString(string typeString)
	{
		// Any unknown or null string falls back to opening a URL.
		ActionType ret = ActionType.ActionTypeOpenUrl;
		switch (typeString) {
		case "CLOSE":
			ret = ActionType.ActionTypeClose;
			break;
		case "STORE":
			ret = ActionType.ActionTypeOpenStore;
			break;
		}
		return ret;
	}

	/// <summary>
	/// Creates the correct action by the type and data.
	/// </summary>
	/// <returns>The with data and type.</returns>
	/// <param name="pData">Data to be used.</param>
	/// <param name="pActionTypeString">Action type string.</param>
	public static ClickAreaAction CreateWithDataAndType(string pData, string pActionTypeString)
	{
		ClickAreaAction ret = null;
		ClickAreaAction.ActionType type = GetActionTypeFromString(pActionTypeString);
		switch (type) {
		case ActionType.ActionTypeOpenUrl:
			ret = new OpenURLAction (pData);
				break;
		case ActionType.ActionTypeOpenStore:
			ret = new OpenStoreAction (pData);
			break;
		case ActionType.ActionTypeClose:
			ret = new CloseAction ();
			break;
		// Unreachable while every enum value has its own case above.
		default:
			ret = new ClickAreaAction (pData, type);
			break;
		}
		return ret;
	}
	/// <summary>
	/// Notifies that this action was performed.
	/// </summary>
	protected void NotifyActionPerformed()
	{
		// Checks for null because no handler may be subscribed.
		if (ActionPerformed != null) 
		{
			ActionPerformed(this);
		}
	}
	/// <summary>
	/// Performs the action.
	/// </summary>
	public virtual void PerformAction()
	{
		this.NotifyActionPerformed ();
	}

	public override string ToString ()
	{
		return string.Format ("[ClickAreaAction: Data={0}, CurrentAction={1}]", Data, CurrentAction);
	}

}
