/*
 * Keeps the boost prefabs listed in ArcadeGameBoosts, indexed by boost id, and owns one
 * instantiated copy as the selected boost. Singleton loads a prefab from Resources and initializes
 * the component on that loaded asset, which registers for game events so that the end of a game
 * destroys the selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostManager : MonoBehaviour
{
	public Boost[] ArcadeGameBoosts;
	
	private static BoostManager _boostManager;
	
	private Boost _selectedBoost;
	private Dictionary<Character.POWERUPS_TYPE, Boost> _boosts;
	
	public static BoostManager Singleton 
	{
		get
		{
			if(_boostManager == null)
			{
				GameObject prefab = Resources.Load("prefabs/commons/boost_manager_pf") as GameObject;
				_boostManager = prefab.GetComponent<BoostManager>();
				_boostManager.Initialize();
			}				
			
			return _boostManager;
		}
	}
	
	void Initialize()
	{
		GameEventObservable.Instance.AddObserver(GameEventOcurred);
		
		_boosts = new Dictionary<Character.POWERUPS_TYPE, Boost>();
		
		foreach (Boost boost in ArcadeGameBoosts) {
			 // A later entry with the same id replaces an earlier one.
			 _boosts[boost.boostID] = boost;
		}
	}
	
	void OnDestroy()
	{
		GameEventObservable.Instance.RemoveObserver( GameEventOcurred );
	}
	
	public bool IsBoostSelected
	{
		get { return _selectedBoost != null; }
	}
	
	public Character.POWERUPS_TYPE SelectedBoostId
	{
		get	
		{
			if(IsBoostSelected) return _selectedBoost.boostID;
			return Character.POWERUPS_TYPE.NONE;
		}
	}
	
	public Boost SelectedBoost 
	{
		get { return this._selectedBoost; }
	}
	
	/// <summary>
	/// Reselecting the current id without reset returns the existing copy; otherwise the old copy
	/// is destroyed and a fresh one instantiated, and NONE leaves nothing selected.
	/// </summary>
	public Boost SetSelectedBoost( Character.POWERUPS_TYPE pBoostId, bool resetBoost )
	{
		if( _selectedBoost != null )
		{
			if(_selectedBoost.boostID == pBoostId && !resetBoost) return _selectedBoost;
			Destroy(_selectedBoost.gameObject);
		}
		
		Boost newBoost = GetBoost(pBoostId);
		
		if(newBoost != null) _selectedBoost = (Boost)Instantiate(newBoost);
		else _selectedBoost = null;
		return _selectedBoost;
	}
	
	public Boost GetBoost( Character.POWERUPS_TYPE pBoostType )
	{
		return GetBoost( pBoostType, MenuManager.currentIngame );
	}
	
	public Boost GetBoost( Character.POWERUPS_TYPE pBoostType, MenuManager.Ingames pIngameType )
	{
		if ( pBoostType == Character.POWERUPS_TYPE.NONE ) {
			return null;
		}
		// Ids other than NONE that are missing from ArcadeGameBoosts make the dictionary indexer
		// throw KeyNotFoundException.
		return _boosts[pBoostType];
	}
	
	public Boost GetBoostByIndex( int pIndex)
	{
		// Out-of-range indices are only logged here; the array access below still uses pIndex.
		if (pIndex >= this.ArcadeGameBoosts.Length) {
			if ( LogManager.AllowsLog() ) {
				Debug.LogError("Received out of bounds index parameter in GetBoostByIndex in BoostManager");
			}
		}
		
		Boost result = this.ArcadeGameBoosts[pIndex];
					
		return result;
	}
	
	public int GetAmountOfBoosts()
	{
		return this.ArcadeGameBoosts.Length;
	}
	
	public void GameEventOcurred( GameEventObservable.GAME_EVENTS pEventId )
	{
		if ( pEventId == GameEventObservable.GAME_EVENTS.GAME_DID_END ) {
			SetSelectedBoost( Character.POWERUPS_TYPE.NONE, true);
		}		
	}
}
