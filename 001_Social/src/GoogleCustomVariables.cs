/*
 * Maps platform, game type, purchase and achievement values to fixed integer codes, using one
 * static switch per category. Every lookup except IAP throws System.Exception for a value it does
 * not list, instead of returning a default, so callers must pass only the listed values. String
 * matching is exact and case-sensitive, and a null string falls to the default branch and throws.
 * IAP simply turns a bool into 1 or 0.
 */
using System;
using System.Collections.Generic;

/*
 * 	GoogleCustomVariables is a helper Class
 * 
 * 	This can be passed into a method for Creating Custom Variables
 * 
 */
public class GoogleCustomVariables
{
    private static Dictionary<string, int> Date;

    private static Dictionary<string, int> Culture;

    private static Dictionary<string, int> Volume;

    private static Dictionary<string, int> Settings;

    /// <summary>
    /// Only iOS maps to 1 and Amazon to 2. Every other TargetPlatform value throws, including any
    /// member added to the enum later.
    /// </summary>
    public static int Distributor(BuildDefinitions.TargetPlatform pTargetPlatform)
    {
        	switch(pTargetPlatform)
        	{
        		case BuildDefinitions.TargetPlatform.iOS:
        			return 1;
        		case BuildDefinitions.TargetPlatform.Amazon:
        			return 2;	
        		default:
        			throw new Exception("Invalid Distributor: " + pTargetPlatform);
        	}
    }

    /// <summary>
    /// For example, "pb" gives 1 and "pbtutorial" gives 2, while "PB" throws because the match is
    /// case-sensitive.
    /// </summary>
    public static int GameType(string val)
    {
        switch (val)
        {
            case "pb":
                return 1;
            case "pbtutorial":
                return 2;
            default:
                throw new Exception("Invalid GameType: " + val);
        }
    }

    /// <summary>
    /// true gives 1 and false gives 0; this is the one method here that cannot throw.
    /// </summary>
    public static int IAP(bool purchase)
    {
		if (purchase)
		   return 1;

		return 0;
    }

	public static int PurchaseSource(string val)
	{
		switch (val)
		{
			case "InGame":
				return 1;
			case "PolarCave":
				return 2;
			default:
				throw new Exception("Invalid Purchase Source: " + val);
		}
	}

	/// <summary>
	/// The success value must be passed as the exact literal "Successfull"; any other spelling of
	/// it throws.
	/// </summary>
	public static int PurchaseResult(string val)
	{
		switch (val)
		{
			case "Successfull":
				return 1;
			case "Cancelled":
				return 2;
			case "OutOfCoins":
				return 3;
			default:
				throw new Exception("Invalid Purchase Result: " + val);
		}
	}

	/// <summary>
	/// Codes run from 1 to 29 in case order. A null or unlisted name throws, and so does "Dead_eye"
	/// with a lower-case e.
	/// </summary>
	public static int Achievement(string pAchievement)
	{
		switch(pAchievement)
		{
			case "2nd_Strike":
				return 1;
			case "Pin_From_Above":
				return 2;
			case "Dead_Eye":
				return 3;
			case "Chain_Reaction":
				return 4;
			case "Good_Gas_Mileage":
				return 5;
			case "A_Mile_High":
				return 6;
			case "Dicey_on_the_Icey":
				return 7;
			case "How_Do_I_Get_Down":
				return 8;
			case "Jet_Set_Life":
				return 9;
			case "Perfect_Shot":
				return 10;
			case "Rainbows_And_Glitter":
				return 11;
			case "Head_In_The_Clouds":
				return 12;
			case "Vomit_Comet":
				return 13;
			case "Clearcutting":
				return 14;
			case "Clear_The_Decks":
				return 15;
			case "Constellations":
				return 16;
			case "Electrifying":
				return 17;
			case "Magnetfying":
				return 18;
			case "Doin_the_splits":
				return 19;
			case "Meltdown":
				return 20;
			case "Cruisin":
				return 21;
			case "Stoppin":
				return 22;
			case "Tony_Hawk_Style":
				return 23;
			case "Balloon_Maniac":
				return 24;
			case "Costume_Changes":
				return 25;
			case "Close_Only_Counts":
				return 26;
			case "Meant_To_Do_That":
				return 27;
			case "Huff_and_Puff":
				return 28;
			case "Whiplash":
				return 29;
			default:
				throw new Exception("Invalid Achievement: " + pAchievement);
		}
	}
}
