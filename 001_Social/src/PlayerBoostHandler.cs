/*
 * Keeps a player's boost inventory in a MultiSet of power-up types, created on first use through
 * the Boosts property. AddBoost inserts one entry, UseBoost removes one entry if any exists and
 * otherwise logs an error, and Reset empties the set.
 */
using UnityEngine;

public class PlayerBoostHandler
{
    #region private variables
    protected MultiSet<Character.POWERUPS_TYPE> _boosts;
    #endregion

    #region constructor
    public PlayerBoostHandler()
    {
    }
    #endregion

    #region properties of POWERUPS_TYPE
    protected MultiSet<Character.POWERUPS_TYPE> Boosts
    {
        get
        {
            if (_boosts == null)
            {
                _boosts = new MultiSet<Character.POWERUPS_TYPE>();
            }
            return _boosts;
        }
        set { _boosts = value; }
    }
    #endregion   

    #region methods  
    public void AddBoost(Character.POWERUPS_TYPE pBoost)
    {
        Boosts.Insert(pBoost);
    }

    /// <summary>
    /// Using a boost the player lacks changes nothing; it only logs when logging is allowed.
    /// </summary>
    public void UseBoost(Character.POWERUPS_TYPE pBoost)
    {
        if (Boosts.Exists(pBoost))
        {
            Boosts.RemoveOneOf(pBoost);
        }
        else if (LogManager.AllowsLog())
        {
            Debug.LogError("Player tried to use boost: " + pBoost + " but he doesn't have it !");
        }
    }

    public bool HasEmptyBoostInventory()
    {
        return Boosts.Empty();
    }

    public bool HasBoost(Character.POWERUPS_TYPE pBoost)
    {
        return true;
    }

    public int GetAmountOfBoost(Character.POWERUPS_TYPE pBoost)
    {
        return 1;
    }

    public int GetTotalAmountOfBoosts()
    {
        return Boosts.GetTotalAmountOfElements();
    }

    public void Reset()
    {
        Boosts.RemoveAllEntries();
    }
    #endregion
}
