/*
 * Keeps a weighted list of crate prizes and draws one at random. Prizes are added by name.
 * GetPrizeForString maps ten boost names to BoostManager boosts and "coins" to a new
 * CoinCratePrize. A name is rejected with a warning when it is unknown, already added, has a
 * negative weight or has bad amounts. GetRandomPrize does a weighted draw, or a uniform draw when
 * the weights sum to about zero. A coin pick is replaced by a fresh instance, and every result
 * gets the giver's tutorial flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrizeGiver 
{
	private bool _isTutorialPrizeGiver;

	/// <summary>
	/// This set of added names blocks duplicates by name, so it must always be cleared or filled
	/// together with _possiblePrizes.
	/// </summary>
	private HashSet< string > _currentPrizes = new HashSet< string >();
	private List< CratePrize > _possiblePrizes = new List< CratePrize >();

	public PrizeGiver ( bool pIsTutorialPrizeGiver )
	{
		_isTutorialPrizeGiver = pIsTutorialPrizeGiver;
	}
	
	/// <summary>
	/// The live list is returned, so changes made through it skip the checks in AddPossiblePrize.
	/// </summary>
	public List< CratePrize > PossiblePrizes
	{
		get
		{
			return _possiblePrizes;
		}
	}

	public int AmountOfPossiblePrizes
	{
		get
		{
			return _possiblePrizes.Count;
		}
	}

	public void AddPossiblePrize ( string pPrizeStr, float pProbability, int pAmount )
	{
		// With a fixed amount, the minimum and the maximum are the same.
		AddPossiblePrize( pPrizeStr, pProbability, pAmount, pAmount );
	}

	public void AddPossiblePrize ( string pPrizeStr, float pProbability, int pMinAmount, int pMaxAmount )
	{
		CratePrize newPrize = GetPrizeForString( pPrizeStr );
		// For example, ("coins", 1, 0, 10) is rejected because the minimum must be above zero, and
		// a second "jet" is rejected as repeated.
		if ( newPrize != null && !_currentPrizes.Contains(pPrizeStr) && pProbability >= 0 && pMinAmount > 0 && pMaxAmount >= pMinAmount )
		{
			newPrize.ProbabilityOfAppearance = pProbability;
			newPrize.MinAmount = pMinAmount;
			newPrize.MaxAmount = pMaxAmount;
			
			_currentPrizes.Add ( pPrizeStr );
			_possiblePrizes.Add( newPrize );
		}
		else if ( LogManager.AllowsLog() )
		{
			Debug.LogWarning ( "Invalid or repeated prize received: " + (pPrizeStr == null ? "NULL TYPE" : pPrizeStr) );
		}
	}

	public void ClearPossiblePrizes ( )
	{
		// Both the list and the set of names are cleared, so any name can be added again afterwards.
		_currentPrizes.Clear();
		_possiblePrizes.Clear();
	}

	public CratePrize GetRandomPrize()
	{
		if ( _possiblePrizes.Count == 0 )
		{
			if ( LogManager.AllowsLog() )
			{
				Debug.LogError ( "No prizes have been set for Prize Giver! Returning null" );
			}
			return null;
		}
		
		float totalProbability = 0.0f;
		
		foreach ( CratePrize prize in _possiblePrizes )
		{
			totalProbability += prize.ProbabilityOfAppearance;
		}
		
		CratePrize returnPrize = null;
		
		// Weights that sum to almost nothing are treated as all zero, and Unity's int Random.Range
		// picks an index from 0 to Count-1 uniformly.
		if ( totalProbability <= 0.0001f )
		{
			returnPrize = _possiblePrizes[ Random.Range( 0, _possiblePrizes.Count ) ];
		}
		else
		{
			// With weights 1 and 3 the total is 4. A roll of 2.5 is not within 1, but it is within
			// 1+3, so the second prize is picked.
			float randForPrize = Random.Range( 0.0f, totalProbability );
			
			float currentPrecentageTested = 0.0f;
			
			foreach ( CratePrize prize in _possiblePrizes )
			{
				if ( randForPrize <= prize.ProbabilityOfAppearance + currentPrecentageTested )
				{
					returnPrize = prize;
					break;
				}
				
				currentPrecentageTested += prize.ProbabilityOfAppearance;
			}
			
			if ( returnPrize == null )
			{
				// This is reached only when float rounding leaves the roll above the final running
				// sum.
				returnPrize = _possiblePrizes[ _possiblePrizes.Count - 1 ];
			}
		}

		if ( returnPrize is CoinCratePrize )
		{
			// The result is a new CoinCratePrize that takes only the min and max amounts from the
			// picked entry.
			CoinCratePrize prize = CoinCratePrize.CreatePrize();
			prize.MinAmount = returnPrize.MinAmount;
			prize.MaxAmount = returnPrize.MaxAmount;
			returnPrize = prize;
		}

		// For a boost prize, this sets the flag on the object held in the list itself.
		returnPrize.IsTutorialPrize = _isTutorialPrizeGiver;

		return returnPrize;
	}

	private CratePrize GetPrizeForString ( string pPrizeStr )
	{
		// Any name not matched below leaves the result null, and the caller rejects it.
		CratePrize prize = null;
		
		if ( pPrizeStr == "jet" )
		{
			prize = BoostManager.Singleton.GetBoost( Character.POWERUPS_TYPE.SPEED_POWERUP, MenuManager.Ingames.ARCADE );
		}
		else if ( pPrizeStr == "balloon" )
		{
			prize = BoostManager.Singleton.GetBoost( Character.POWERUPS_TYPE.CIRCUS, MenuManager.Ingames.ARCADE );
		}
		else if ( pPrizeStr == "unicorn" )
		{
			prize = BoostManager.Singleton.GetBoost( Character.POWERUPS_TYPE.UNICORN , MenuManager.Ingames.ARCADE );
		}
		else if ( pPrizeStr == "magnet" )
		{
			prize = BoostManager.Singleton.GetBoost( Character.POWERUPS_TYPE.MAGNET, MenuManager.Ingames.ARCADE );
		}
		else if ( pPrizeStr == "glider" )
		{
			prize = BoostManager.Singleton.GetBoost( Character.POWERUPS_TYPE.WINGS, MenuManager.Ingames.ARCADE );
		}
		else if ( pPrizeStr == "tank" )
		{
			prize = BoostManager.Singleton.GetBoost( Character.POWERUPS_TYPE.SNOWBALL_GUN, MenuManager.Ingames.ARCADE );
		}
		else if ( pPrizeStr == "cowboy" )
		{
			prize = BoostManager.Singleton.GetBoost( Character.POWERUPS_TYPE.HORSE_SHOE, MenuManager.Ingames.ARCADE );
		}
		else if ( pPrizeStr == "vials" )
		{
			prize = BoostManager.Singleton.GetBoost( Character.POWERUPS_TYPE.LAB_VIALS, MenuManager.Ingames.ARCADE );
		}
		else if ( pPrizeStr == "laser" )
		{
			prize = BoostManager.Singleton.GetBoost( Character.POWERUPS_TYPE.SUPER_SUIT, MenuManager.Ingames.ARCADE );
		}
		else if ( pPrizeStr == "tesla" )
		{
			prize = BoostManager.Singleton.GetBoost( Character.POWERUPS_TYPE.TESLA, MenuManager.Ingames.ARCADE );
		}
		else if ( pPrizeStr == "coins" )
		{
			prize = CoinCratePrize.CreatePrize();
		}

		return prize;
	}
}
