/*
 * Checks a parsed list of boost tiers against a fixed set of rules and logs a warning for the
 * first one that fails. The checks are chained with &&, so they run in order and stop at the first
 * false result. Later checks rely on earlier ones: the null check lets the others dereference each
 * tier, and the repeat check lets the presence check count boosts without duplicates. An empty
 * list passes only if the game defines no boosts.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostTierValidator
{
	/// <summary>
	/// Every tier must carry exactly this many packs.
	/// </summary>
	public const int EXPECTED_PACKS_IN_TIER = 3;

	/// <summary>
	/// Determines whether this instance is a valid group of boost tiers.
	/// </summary>
	public static bool IsValidGroupOfBoostTiers(List<BoostTier> pTiers)
	{
		return AreAllTiersNotNull(pTiers) &&
			AreTierNumbersValid(pTiers) && 
				AreAllBoostsValid(pTiers) && 
				IsNoBoostRepeated(pTiers) &&
				AreAllBoostsPresent(pTiers) &&
				AreAllPacksPresent(pTiers) &&
				AreAllPacksValid(pTiers);
	}

	/// <summary>
	/// Determines whether all the tiers supplied are not null.
	/// </summary>
	private static bool AreAllTiersNotNull(List<BoostTier> pTiers)
	{
		foreach (BoostTier tier in pTiers)
		{
			if (tier == null)
			{
				if (LogManager.AllowsLog())
				{
					Debug.LogWarning("Null tier");
				}
				return false;
			}
		}

		return true;
	}
	
	private static bool AreTierNumbersValid(List<BoostTier> pTiers)
	{
		// Tier numbers must form exactly 1..n for n tiers. Each in-range number marks its slot,
		// and since n tiers share only n slots, any duplicate leaves a slot unmarked. For example,
		// the numbers 1, 2, 2 leave index 2 false and fail.
		int tiersAmount = pTiers.Count;
		bool[] configuredTiers = new bool[tiersAmount];

		for (int i = 0; i < configuredTiers.Length; ++i)
		{
			configuredTiers[i] = false;
		}

		// I'm suspecting every configured tier has a different number and there's one configured per number
		foreach (BoostTier tier in pTiers)
		{
			if (tier.TierNumber > tiersAmount || tier.TierNumber < 1)
			{
				if (LogManager.AllowsLog())
				{
					Debug.LogWarning("Invalid tier number");
				}
				return false;
			}
			configuredTiers[tier.TierNumber - 1] = true;
		}

		// I'm suspecting every tier in the configured tier array has one configured tier assigned (so none is missing).
		for (int i = 0; i < configuredTiers.Length; ++i)
		{
			if (!configuredTiers[i])
			{
				if (LogManager.AllowsLog())
				{
					// The logged value is the zero-based slot index, which is one less than the
					// tier number.
					Debug.LogWarning("Missing tier number " + i);
				}
				return false;
			}
		}		

		return true;
	}

	private static bool AreAllBoostsValid(List<BoostTier> pTiers)
	{
		foreach (BoostTier tier in pTiers)
		{
			foreach (string boostId in tier.BoostsInTier)
			{
				// Whether a boost id is valid is decided by PrizeMessageDefinitions.IsValidBoost.
				bool validBoost = PrizeMessageDefinitions.IsValidBoost(boostId);
				if (!validBoost)
				{
					if (LogManager.AllowsLog())
					{
						Debug.LogWarning("Invalid boost in tier: " + boostId);
					}
					return false;
				}
			}
		}

		return true;
	}

	private static bool IsNoBoostRepeated(List<BoostTier> pTiers)
	{
		HashSet<string> boostIds = new HashSet<string>();
		int addedBoostsCount = 0;
		
		foreach (BoostTier tier in pTiers)
		{
			foreach (string boostId in tier.BoostsInTier)
			{
				boostIds.Add(boostId);
				addedBoostsCount++;
			}
		}
		// The set drops duplicates while the counter does not, so any repeat makes them differ.
		// For example, boosts a, b, a give a count of 3 against a set size of 2.
		bool noBoostIsRepeated = addedBoostsCount == boostIds.Count;
		if (!noBoostIsRepeated)
		{
			if (LogManager.AllowsLog())
			{
				Debug.LogWarning("Invalid tier. There is a boost repeated");
			}
		}

		return noBoostIsRepeated;
	}

	private static bool AreAllBoostsPresent(List<BoostTier> pTiers)
	{
		HashSet<string> boostIds = new HashSet<string>();
		int addedBoostsCount = 0;

		foreach (BoostTier tier in pTiers)
		{
			foreach (string boostId in tier.BoostsInTier)
			{
				boostIds.Add(boostId);
				addedBoostsCount++;
			}
		}

		// The count includes every occurrence, but repeats were already rejected by the previous
		// check, so here it equals the number of distinct ids.
		int boostsAmount = BoostManager.Singleton.ArcadeGameBoosts.Length;
		bool allTiersPresent = addedBoostsCount == boostsAmount;
		if (!allTiersPresent)
		{
			if (LogManager.AllowsLog())
			{
				Debug.LogWarning("The amount of boosts in tiers isn't the same as the amount of boosts in the game. Got: " + addedBoostsCount + " Expected: " + boostsAmount);
			}
		}

		return allTiersPresent;
	}

	private static bool AreAllPacksPresent(List<BoostTier> pTiers)
	{
		foreach (BoostTier tier in pTiers)
		{
			if (tier.Packs == null || tier.Packs.Count != EXPECTED_PACKS_IN_TIER)
			{
				if (LogManager.AllowsLog())
				{
					Debug.LogWarning("Invalid number of packs in tier.");
				}
				return false;
			}
		}

		return true;
	}

	private static bool AreAllPacksValid(List<BoostTier> pTiers)
	{
		foreach (BoostTier tier in pTiers)
		{
			foreach (BoostTierPack pack in tier.Packs)
			{
				// Only the amount and the regular cost must be positive, and zero fails.
				if (pack.Amount <= 0 || pack.Cost <= 0)
				{
					if (LogManager.AllowsLog())
					{
						Debug.LogWarning("Invalid pack: " + pack.Amount + " " + pack.Cost);
					}
					return false;
				}
			}
		}

		return true;
	}
}
