using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

/// <summary>
/// At what frames should ads be shown? This is the configuration class for that purpose.
/// </summary>
public class ShowAdsBeforeFramesGameStateModifierMessage : PBGameStateModifierMessage
{
    public const string SHOW_ADS_BEFORE_FRAMES_MESSAGE = "showAdsBeforeFrames";
    public const string MESSAGE_NAME = "sc-ad-config";

    protected HashSet<int> _framesForAds = new HashSet<int>();
	/// <summary>
	/// Initializes a new instance of the <see cref="ShowAdsBeforeFramesGameStateModifierMessage"/> class.
	/// </summary>
	/// <param name="name">Name of the message.</param>
	/// <param name="payloadData">Payload data from message.</param>
    public ShowAdsBeforeFramesGameStateModifierMessage(string name, Hashtable payloadData) : base(name, payloadData)
    {
	}
	
	#region implemented abstract members of PBGameStateModifierMessage
	
	/// <summary>
	/// Fills _framesForAds from the payload's frame numbers, converting them to zero-based indices.
	/// </summary>
	public override void SaveData (Hashtable pData)
	{
        try
        {
            object objArray = pData[SHOW_ADS_BEFORE_FRAMES_MESSAGE];
            // A missing key gives null and then throws in the loop below; a value that is not a
            // list throws on this cast. Both are logged and any earlier frames are cleared.
            ArrayList frames = (ArrayList)objArray;


            // Cleared before parsing, so a malformed list can leave only part of the set.
            _framesForAds.Clear();
            foreach (object o in frames)
            {
                //for the value of 2 -> our saved value will be 1 since we will consider frame counting from 0
                //meaning to show ads before frame 2 the value must be saved as 1. The other option was
                //to consider counting from 1 but that was abi against C# norms!
                _framesForAds.Add((int.Parse(o.ToString()) - 1));
            }
            
        }
        catch (Exception e)
        {
            if (LogManager.AllowsLog())
            {
                Debug.LogError("ShowAdsBeforeFramesGameModifierMessage couldn't interpret data. Details:" + e.Message);
            }
        }
	}
	
	#endregion

	public static bool RespondsToMessage(string name, Hashtable payloadData)
    {
        return name == MESSAGE_NAME;
	}

	/// <summary>
	/// Converts the set into an array and saves it to prefs. An empty set is saved as the sentinel
	/// {-1}.
	/// </summary>
	private void ChangeGameState()
	{
        try
        {
            int[] framesForAdsArray = null;
            if (_framesForAds.Count > 0)
            {
                framesForAdsArray = new int[_framesForAds.Count];
                int i = 0;
                foreach (object o in _framesForAds)
                {
                    // The set already holds zero-based values: payload frame 3 is saved as 2.
                    framesForAdsArray[i] = int.Parse(o.ToString());
                    i++;
                }
            }
            else
            {
                // A sentinel meaning no frames, so the saved key is never an empty array.
                framesForAdsArray = new int[] { -1 };
            }
            IntegerArraySaver.SaveIntArrayToPlayerPrefsKey(DebugPanel.PREF_KEY.SHOW_ADS_BEFORE_FRAMES_SAVE_KEY.ToString(), framesForAdsArray);
        } 
        catch
		{
            if (LogManager.AllowsLog())
            {
                Debug.LogError("ShowAdsBeforeFramesGameModifierMessage couldn't save data.");
            }
		}
	}
}
