/*
 * Supplies the starting coin amount as an initial configuration value. SetUp reads it from a
 * Hashtable entry named "value", and applying the changes writes it to the INITIAL_COINS player
 * preference that InitialCoinsHelper reads when granting coins.
 */
using System;

public class CoinsInitialConfigurationModifier : InitialConfigurationModifier
{
    private const string INITIAL_COINS_KEY = "initial_coins";
    private const string INITIAL_COINS_VALUE = "value";

    private int _initialCoinsValue;

    public override string Key
    {
        get
        {
            return INITIAL_COINS_KEY;
        }
    }

    public override InitialConfigurationModifier GetInstance()
    {
        return new CoinsInitialConfigurationModifier();
    }

    public override InitialConfigurationModifier GetDefaultConfigurationInstance()
    {
        CoinsInitialConfigurationModifier defaultModifier = new CoinsInitialConfigurationModifier();
        // Matches the 2500 fallback that InitialCoinsHelper uses when no preference is stored.
        defaultModifier._initialCoinsValue = 2500;
        defaultModifier._wasSetUpCorrectly = true;
        return defaultModifier;
    }

    public override void SetUp(System.Collections.Hashtable pSetUpInformation)
    {
        if (pSetUpInformation != null && pSetUpInformation.ContainsKey(INITIAL_COINS_VALUE))
        {
            try
            {
                // The entry is parsed from its string form, so "3000" and 3000 both give 3000. A
                // value of -1 parses but leaves the modifier not set up. A non-numeric value
                // throws into the catch below and also leaves it not set up.
                _initialCoinsValue = int.Parse(pSetUpInformation[INITIAL_COINS_VALUE].ToString());
                if (_initialCoinsValue >= 0)
                {
                    _wasSetUpCorrectly = true;
                }
            }
            catch(Exception ex)
            {
				if (LogManager.AllowsLog())
				{
	                UnityEngine.Debug.LogError("Error setting up initial coin config. Details: " + ex.ToString());
				}
            }
        }
    }

    protected override void ApplyCorrectSetUpChanges()
    {
        UnityEngine.PlayerPrefs.SetInt("" + DebugPanel.PREF_KEY.INITIAL_COINS, _initialCoinsValue);
    }
}
