/*
 * A lazily created single instance tracks every live HintingController and holds the global hint
 * switch. Assigning HintActivator re-arms all controllers so their FixedUpdate fades toward the
 * new state. The sphere queries gather per-controller helpers for renderers in range. A game-event
 * observer turns the hint off at level load or at the return screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintingManager
{
    private static HintingManager _instance = null;
    private HashSet<HintingController> _controllers = new HashSet<HintingController>();
    private bool _hintActivator = false;
    
    //--SINGLETON PATTERN ----//
    public static HintingManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HintingManager();
                // The observer is added only once, when the instance is first created.
                GameEventObservable.Instance.AddObserver( new GameEventObservable.GameEventOcurred( _instance.GameEventOcurred ) );
            }

            return _instance;
        }
    }
    
    //--GETTER / SETTER--//
    public bool HintActivator 
    {
        get { return _hintActivator; }
        set { 
            _hintActivator = value;
            // Every assignment re-arms all controllers, even one that does not change the value.
            foreach (HintingController hController in _controllers)
            {
                hController.ShouldKeepChangingShaders = true;   
            }
        }
    }
    
    public void AddHintingController( HintingController pController ) {
        // A HashSet makes a repeated add a no-op.
        _controllers.Add( pController );
    }
    
    public void RemoveHintingController( HintingController pController ) {
        _controllers.Remove( pController );
    }
    
    public List<HintingHelper> HintingHelpersForRenderersWithinSphere( Vector3 pCenter, float pRadius ) {
        return HintingHelpersForRenderersWithinSpheresIntersection( pCenter, pRadius, pCenter, pRadius );
    }
    
    public List<HintingHelper> HintingHelpersForRenderersWithinSpheresIntersection( Vector3 pCenterOne, float pRadiusOne, Vector3 pCenterTwo, float pRadiusTwo ) {
        // The list holds one helper per controller with at least one qualifying renderer, and is
        // empty when none qualifies.
        List<HintingHelper> result = new List<HintingHelper>();

        foreach (HintingController controller in _controllers)
        {
            HintingHelper hHelper = controller.HelperForRenderersWithinSpheresIntersection( pCenterOne, pRadiusOne, pCenterTwo, pRadiusTwo );
            
            if (hHelper != null) {
                result.Add( hHelper );
            }
        }
        
        return result;
    }

    
    private void GameEventOcurred( GameEventObservable.GAME_EVENTS pEventId ) {
        
        // Clearing the hint makes controllers that were made transparent fade back to opaque.
        if ( pEventId == GameEventObservable.GAME_EVENTS.LEVEL_LOAD_WILL_START || pEventId == GameEventObservable.GAME_EVENTS.RETURN_SCREEN_WILL_START ) {
            HintActivator = false;
        }
    }
}
