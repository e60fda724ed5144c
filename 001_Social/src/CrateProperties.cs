/*
 * Stores one crate's editor settings on its game object: flags for using appearance probability
 * and boost preferences, the probability as text starting at "0", a boost string, and parameter
 * values keyed by parameter name.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrateProperties : MonoBehaviour {
	
	public bool useProbability = false;
	public bool useBoostPreferences = false;
	/// <summary>
	/// It has no initializer, so CrateParameterNames returns null until something assigns it.
	/// </summary>
	private List<string> crateParameterNames;
	public string crateBoost;
	
	//probabilidad de aparicion
	public string probability = "0";
	
	//lists of values
	public Dictionary<string, object> _parameterValues = new Dictionary<string, object>();
	
	public Dictionary<string, object> ParameterValues
	{		
		get{return _parameterValues;}
		set{_parameterValues = value;}
	}

	public bool UseProbability
	{		
	get{return useProbability;}
	set {useProbability = value;}
	}
	
	public bool UseBoostPreferences
	{
		get{return useBoostPreferences;}
		set{useBoostPreferences = value;}
	}
	
	public string Probability
	{
		get{return probability;}
		set {probability = value;}
	}
	
	public List<string> CrateParameterNames
	{		
		get{return crateParameterNames;}
		set{crateParameterNames = value;}
	}
	
	public string CrateBoost
	{		
		get{return crateBoost;}
		set{crateBoost = value;}
	}

	
}
