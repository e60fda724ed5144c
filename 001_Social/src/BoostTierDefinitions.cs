/*
 * Holds the string keys of the boost tier configuration format. The reader takes the pack keys
 * quantity, cost and sale_cost from here, while its tier keys come from its own constants.
 */
using UnityEngine;

public class BoostTierDefinitions : MonoBehaviour
{
	public const string TIER_PARENT_TAG = "tiers";
	public const string TIER_TAG = "tier";
	public const string TIER_NUMBER_TAG = "number";

	public const string BOOSTS_IN_TIER_PARENT_TAG = "boosts";
	public const string BOOSTS_IN_TIER_TAG = "boost";
	public const string BOOST_ID_ATTRIBUTE = "boostId";

	public const string PACKS_IN_TIER_PARENT_TAG = "packs";
	public const string PACKS_IN_TIER_TAG = "pack";
	public const string PACK_AMOUNT_TAG = "quantity";
	public const string PACK_COST_TAG = "cost";
	public const string SALE_COST_TAG = "sale_cost";
}
