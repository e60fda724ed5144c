/*
 * Maps parameter names to callbacks that receive a parameter's value. ExecuteAction runs the
 * callback registered under a given name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParameterActionMapper
{
	private Dictionary<string, ParameterAction> _actions = new Dictionary<string, ParameterAction>();
	
	public delegate void ParameterAction(object theValue);
	
	public ParameterActionMapper ()
	{
	}
	
	public Dictionary<string, ParameterAction> Actions
	{
		get{return _actions;}
		set{_actions = value;}
	}
	
	/// <summary>
	/// Unknown names and null callbacks are skipped silently.
	/// </summary>
	public void ExecuteAction(string parameterName , object theValue)
	{
		if(_actions.ContainsKey(parameterName))
		{
			if(_actions[parameterName] != null)
			{
				_actions[parameterName](theValue);
			}
		}
	}
}
