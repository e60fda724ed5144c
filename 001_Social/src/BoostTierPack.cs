/*
 * Models one purchasable pack of a tier: an amount, a regular cost and an optional sale cost.
 */
using UnityEngine;

public class BoostTierPack
{
	/// <summary>
	/// A sale cost equal to this marker means the pack is not on sale, and IsOnSale compares
	/// against it.
	/// </summary>
	private const int NOT_IN_SALE_COST = -1;
	private int _amount;
	private int _cost;
	private int _saleCost;

	public BoostTierPack(int pAmount, int pCost)
	{
		_amount = pAmount;
		_cost = pCost;
		_saleCost = NOT_IN_SALE_COST;
	}

	/// <summary>
	/// Chains to the two-argument constructor for amount and cost, then replaces the no-sale marker
	/// with the given sale cost.
	/// </summary>
	public BoostTierPack(int pAmount, int pCost, int pSaleCost) : this(pAmount, pCost)
	{
		_amount = pAmount;
		_saleCost = pSaleCost;
	}

	public int Amount
	{
		get
		{
			return _amount;
		}
	}

	public int Cost
	{
		get
		{
			return _cost;
		}
	}

	public int SaleCost
	{
		get
		{
			return _saleCost;
		}
	}

	public bool IsOnSale()
	{
		return _saleCost != NOT_IN_SALE_COST;
	}

	public override string ToString()
	{
		return "[ Amount: " + this.Amount + " Cost: " + this.Cost + " ]";
	}
}
