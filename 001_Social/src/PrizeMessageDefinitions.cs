/*
 * String ids for prizes, with checks that an id is a known prize or boost.
 */
using UnityEngine;

public class PrizeMessageDefinitions
{
	public const string JET_PRIZE = "jet";
	public const string CIRCUS_PRIZE = "balloon";
	public const string UNICORN_PRIZE = "unicorn";
	public const string MAGNET_PRIZE = "magnet";
	public const string WINGS_PRIZE = "glider";
	public const string SNOWGUN_PRIZE = "tank";
	public const string HORSESHOES_PRIZE = "cowboy";
	public const string LAB_VIALS_PRIZE = "vials";
	public const string SUPER_SUIT_PRIZE = "laser";
	public const string TESLA_PRIZE = "tesla";
	public const string COIN_PRIZE = "coins";
	
	/// <summary>
	/// Coins count as a prize but not as a boost. Comparisons are exact and case-sensitive, so null
	/// or a differently cased id is rejected.
	/// </summary>
	public static bool IsValidPrize(string pPrize)
	{
		return pPrize == COIN_PRIZE || IsValidBoost(pPrize);
	}
	
	public static bool IsValidBoost(string pBoost)
	{
		return JET_PRIZE == pBoost ||
		CIRCUS_PRIZE == pBoost ||
		UNICORN_PRIZE == pBoost ||
		MAGNET_PRIZE == pBoost ||
		WINGS_PRIZE == pBoost ||
		SNOWGUN_PRIZE == pBoost ||
		HORSESHOES_PRIZE == pBoost ||
		LAB_VIALS_PRIZE == pBoost ||
		SUPER_SUIT_PRIZE == pBoost ||
		TESLA_PRIZE == pBoost;
	}
}
