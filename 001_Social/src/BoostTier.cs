/*
 * Holds one numbered tier of a boost configuration: the boost ids assigned to it and its
 * purchasable packs. The reader fills it through AddBoost and AddPack, and the validator checks it
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostTier
{
	private int _tierNumber;
	private List<string> _boostsInTier = new List<string>();
	private List<BoostTierPack> _packs = new List<BoostTierPack>();
	
	public BoostTier(int pNumber)
	{
		_tierNumber = pNumber;
	}

	public int TierNumber
	{
		get
		{
			return _tierNumber;
		}
	}

	/// <summary>
	/// Returns the live list, so a caller that modifies it changes the tier itself.
	/// </summary>
	public List<string> BoostsInTier
	{
		get
		{
			return _boostsInTier;
		}
	}

	public List<BoostTierPack> Packs
	{
		get
		{
			return _packs;
		}
	}

	public void AddBoost(string pBoost)
	{
		_boostsInTier.Add(pBoost);
	}

	public void AddPack(BoostTierPack pPack)
	{
		_packs.Add(pPack);
	}

	public override string ToString()
	{
		string s = "[Boost Tier #" + _tierNumber + ". Boosts: { ";
		
		foreach (string boostId in _boostsInTier)
		{
			s += boostId + " ";
		}

		s += "} Packs: {";

		foreach (BoostTierPack pack in this.Packs)
		{
			s += pack.ToString() + " ";
		}
		s += "} ]";
		return s;
	}
}
