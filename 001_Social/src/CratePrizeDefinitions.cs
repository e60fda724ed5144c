using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Constants used to describe crate prize definitions.
/// </summary>
public class CratePrizeDefinitions
{
	/// <summary>
	/// The path to the XML used when in the daily crate.
	/// </summary>
	public const string DAILY_CRATE_XML_PATH = "Xmls/DailyCratePrizeInfo";
	/// <summary>
	/// The path to the XML used when purchasing a crate.
	/// </summary>
	public const string PURCHASED_CRATE_XML_PATH = "Xmls/PurchasedCratePrizeInfo";
	/// <summary>
	/// The value that should be used to search for the minimum
	/// amount of a particular prize.
	/// </summary>
	public const string MINIMUM_AMOUNT = "min";
	/// <summary>
	/// The value that should be used to search for the maximum
	/// amount of a particular prize.
	/// </summary>
	public const string MAXIMUM_AMOUNT = "max";
	/// <summary>
	/// The parent tag where all prizes are found in this XML definition.
	/// </summary>
	public const string PARENT_TAG = "prizes";
	/// <summary>
	/// The tag element that defines a prize.
	/// </summary>
	public const string PRIZE_TAG = "prize";
	/// <summary>
	/// The tag attribute that defines the prize type.
	/// </summary>
	public const string PRIZE_TYPE_ATTRIBUTE = "type";
	/// <summary>
	/// The tag attribute that defines the prize amount.
	/// </summary>
	public const string PRIZE_AMOUNT_ATTRIBUTE = "amount";
	/// <summary>
	/// The tag attribute that defines the probability of the prize.
	/// </summary>
	public const string PRIZE_PROBABILITY_ATTRIBUTE = "probability";
}

/// <summary>
/// Contains methods to read the prize information from an input.
/// </summary>
public class CratePrizeReader
{
	private const string PRIZE_TYPE_KEY = "prize_type";
	private const string PRIZE_DETAILS_KEY = "prize_details";
	private const string PROBABILITY_KEY = "probability";
	
	/// <summary>
	/// Reads the information from a crate definition given as a JSON string.
	/// </summary>
	/// <param name="pJSON">The JSON text that contains the definition of the prizes.</param>.
	/// <returns>
	/// A <see cref="PrizeGiver"/> with the prizes that can be given when opened. Null if there's an error.
	/// </returns>
	public static PrizeGiver Read (string pJSON, bool pTutorialMode) {
		// On a parse failure data stays null, and ReadFromArrayList then returns null.
		ArrayList data = null;
		try
		{
			data = pJSON.arrayListFromJson();
		}
		catch (Exception ee)
		{
			if (LogManager.AllowsLog()) {
				Debug.LogWarning("Invalid json received. JSON won't be read. Details: " + ee);
			}
		}
		
		return ReadFromArrayList(data, pTutorialMode);
	}
	
	/// <summary>
	/// Reads the information from a crate definition from PlayerPrefs.
	/// </summary>
	/// <param name="pKey">The key to the information in PlayerPrefs.</param>
	/// <returns>
	/// A <see cref="PrizeGiver"/> with the prizes that can be given when opened. Null if there's an error.
	/// </returns>
	public static PrizeGiver ReadFromPrefs(string pKey, bool pTutorialMode) {
		// A missing key reads as an empty string and goes through the same path as invalid JSON.
		return Read(PlayerPrefs.GetString(pKey, String.Empty), pTutorialMode);
	}
		
	/// <summary>
	/// Read a prize giver from an array list. This is usually when reading prizes from
	/// a JSON.
	/// </summary>
	/// <param name="pArray">
	/// A <see cref="ArrayList"/> containing the prizes data.
	/// </param>
	/// <returns>
	/// A <see cref="PrizeGiver"/> with the prizes that can be given when opened. Null if there's an error.
	/// </returns>
	public static PrizeGiver ReadFromArrayList (ArrayList pArray, bool pTutorialMode) {
		if (pArray == null) {
			return null;
		}
		
		var result = new PrizeGiver(pTutorialMode);
		foreach (object prizeData in pArray) {
		    try
		    {
		        // Entries that are not hashtables are skipped silently.
		        var prizeObject = prizeData as Hashtable; 
                if (prizeObject != null) {
                    string prizeType = prizeObject[PRIZE_TYPE_KEY] as string;
                    Hashtable prizeDetails = prizeObject[PRIZE_DETAILS_KEY] as Hashtable;
                    int minAmount = GetAmount(prizeDetails, CratePrizeDefinitions.MINIMUM_AMOUNT);
                    int maxAmount = GetAmount(prizeDetails, CratePrizeDefinitions.MAXIMUM_AMOUNT);
                    // A missing probability throws here and is caught below, which discards the
                    // whole result.
                    float probability = float.Parse(prizeObject[PROBABILITY_KEY].ToString());

                    // A prize with no type, a negative probability or an amount that failed to
                    // parse (-1) or is zero is skipped, but the rest are kept.
                    if (prizeType == null || probability < 0 || minAmount <= 0) {
                        if (LogManager.AllowsLog()) {
                            Debug.LogWarning("Invalid parameters received, prize won't be added");
                        }
                        
                        continue;
                    }
                    
                    result.AddPossiblePrize (prizeType, probability, minAmount, maxAmount);
                }
		    }
		    catch(Exception ee)
		    {
		        // One malformed entry nulls the result; later entries still run but the null
		        // result is returned in the end.
		        result = null;
		        
		        if (LogManager.AllowsLog()) {
                    Debug.LogError("Unexpected format on daily crate prize: " + ee);
                }
		    }
		}
		
		// A giver with no valid prizes is reported as null, the same as a read error.
		if (result != null && result.AmountOfPossiblePrizes <= 0) {
		    result = null;
		    if (LogManager.AllowsLog()) {
                Debug.LogError("Amount of valid prizes read from file is 0. Returning null...");
            }
		}
		
		return result;
	}
	
	/// <summary>
    /// Obtains the amount from the parsed values from a given dictionary of values.
    /// </summary>
    /// <param name="pDetails">
    /// A <see cref="Hashtable"/> with the details of the reward.
    /// </param>
    /// <param name="pAmountKey">
    /// A <see cref="System.String"/> with the key to the amount.
    /// </param>
    /// <returns>
    /// A <see cref="System.Int32"/> with the amount of the reward.
    /// </returns>
    private static int GetAmount(Hashtable pDetails, string pAmountKey) { 
        
        int amount = -1;
        
        // Without both min and max keys the amount defaults to 1, whichever key was asked for; a
        // value that fails to parse stays -1.
        if(pDetails == null || !pDetails.ContainsKey(CratePrizeDefinitions.MINIMUM_AMOUNT) ||
           !pDetails.ContainsKey(CratePrizeDefinitions.MAXIMUM_AMOUNT)) {
            
            amount = 1;
        }
        else {
            try {
            	amount = int.Parse(pDetails[pAmountKey].ToString());
            }
            catch (Exception ee) {
                if (LogManager.AllowsLog()) {
                    Debug.LogWarning("Invalid parameters when adding details of crate prize. Prize won't be added. " + ee);
                }
            }
        }
        
        return amount;
    }
}
