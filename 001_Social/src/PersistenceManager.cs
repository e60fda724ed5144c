/*
 * Lazily creates a single PlayerPrefsPersistenceManager on a new GameObject kept across scene
 * loads and exposes it as IPersistenceManager. Instance and InitializeManager share the same
 * null-guarded creation, so only one instance is made.
 */
using UnityEngine;

public class PersistenceManager
{
    private static IPersistenceManager _instance;

    public static IPersistenceManager Instance
    {
        get
        {
            if( _instance == null )
            {
                MakePlayerPrefsPM();
            }
            
            return _instance;
        }
    }

    public static void InitializeManager() 
    {
        MakePlayerPrefsPM();
    }

    private static void MakePlayerPrefsPM()
    {
        if( _instance == null )
        {
            Debug.Log( "Persistence Method: Player Prefs" );
            GameObject gobject = new GameObject();
            _instance = gobject.AddComponent<PlayerPrefsPersistenceManager>();
            Object.DontDestroyOnLoad( gobject );
        }
    }
}
