/*
 * Decides which arcade crates in a level appear and which boost each one carries. HandleCrates
 * walks the level's direct children, and each arcade crate with CrateProperties gets a local or
 * global appearance percentage. CalculateApareance rolls against that percentage and destroys the
 * crate on a miss; on a hit, calculateBoost picks one enabled boost for it. The global probability
 * and parameter dictionary must be set through the properties before a crate that lacks its own
 * values is handled.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ArcadeCratesController : MonoBehaviour {
	
	private bool _globalUseApareanceProb;
	private bool _globalUseBoostPreferences;
	private string _globalApareanceProbability;
	protected bool _showCraterScene = false;
	private Dictionary<string,System.Object> _loadedGlobalCrateParameters = new Dictionary<string, System.Object> ();
	
	public void HandleCrates(LevelPropertiesController pController){
		// Object.Destroy of a missed crate takes effect at the end of the frame, so it does not
		// disturb this loop over children; children without CrateProperties are neither rolled nor
		// destroyed.
		foreach(Transform obj in pController.transform){
			int localAppareanceProbability = 100;	//100% default probability
			if(	obj.name == "commons/common_arcade_crate_pf"){		
				//Get crate properties
				int localCrateAppereanceProb = 100;	// 100% default appereance probability
				bool useLocalAppereanceProb = false;
				bool useLocalBoostPreferences = false;
				
				if(obj.gameObject.GetComponent<CrateProperties>() != null){
					CrateProperties cp = obj.gameObject.GetComponent<CrateProperties>();
					useLocalBoostPreferences = cp.UseBoostPreferences;
					useLocalAppereanceProb = cp.UseProbability;
					// Parsed even when the local value goes unused, so it must hold an integer
					// string or int.Parse throws; the same holds for the global string below.
					localCrateAppereanceProb = int.Parse(cp.Probability);
					
					if(useLocalAppereanceProb){
						localAppareanceProbability = localCrateAppereanceProb;
					}else{
						//local appereance is false => use global properties
						localAppareanceProbability = int.Parse(_globalApareanceProbability);
						cp.Probability = _globalApareanceProbability;
					}
					
					CalculateApareance(localAppareanceProbability, obj, useLocalBoostPreferences, cp);	
				}
				
			}
		}
	}
	
	private void CalculateApareance(int pAppareance, Transform obj, bool pUseLocalBoostPreferences, CrateProperties pCrateProperties){
		// The integer overload excludes its upper bound, so r runs from 1 to 99: a probability of
		// 100 always appears, 0 never does, and 30 passes for 30 of the 99 possible rolls.
		int r = UnityEngine.Random.Range(1,100);
		bool isActive = false;
		
		if(r<=pAppareance){
			isActive = true;
		}else{
			isActive = false;
		}
		
		//If crate appears then test if it has custom boostPreferences
		
		if(!isActive){								
				//Destroy crate if it doesn't appear	
				UnityEngine.Object.Destroy(obj.gameObject);
			}else{
				//Check if crate uses local boost preferences
				if(!pUseLocalBoostPreferences){
					pCrateProperties.UseBoostPreferences = false;
					pCrateProperties.ParameterValues = _loadedGlobalCrateParameters; 
					
				}else{
					// Set crate properties
					pCrateProperties.UseBoostPreferences = true;
				}
				calculateBoost(pCrateProperties);
			}
		
	}
	
	private void calculateBoost(CrateProperties pCrateProperties ){
		//debug parameter values
		String p = string.Empty;
		List<string> trueList = new List<string>();
		int selectedBoostIndex;
		
		foreach( KeyValuePair<string,System.Object> parameter in pCrateProperties.ParameterValues){
			p = p +parameter.Key + " => " + parameter.Value+"\n";
			// A boost counts as enabled when its value prints as True or true, which covers a
			// boxed bool as well as both strings.
			if(parameter.Value.ToString() =="True" || parameter.Value.ToString() == "true"){
				trueList.Add(parameter.Key);
			}
		}
		
		// With no enabled boost, CrateBoost keeps whatever value it had; otherwise each enabled
		// key is equally likely, e.g. three keys give Range(0,3) an index of 0, 1 or 2.
		if(trueList.Count >=1){
			//There are at least one boost available
			selectedBoostIndex = UnityEngine.Random.Range(0,trueList.Count);
			string selectedBoost = trueList[selectedBoostIndex];
			pCrateProperties.CrateBoost = selectedBoost;	
		}
	
	}
		
	public bool GlobalUseApareanceProb{
		get{
			return _globalUseApareanceProb;
		}set{
			_globalUseApareanceProb=value;
		}
	}
	
	public bool GlobalUseBoostPreferences{
		get{
			return _globalUseBoostPreferences;
		}
		set{
			_globalUseBoostPreferences = value;
		}
	}
	
	public string GlobalApareanceProbability{
		get{
			return _globalApareanceProbability;
		}
		set{
			_globalApareanceProbability = value;
		}
	}
	
	public Dictionary<string,System.Object> GlobalCrateParameters{
		get{
			return _loadedGlobalCrateParameters;
		}
		set{
			_loadedGlobalCrateParameters = value;
		}
	}
}
