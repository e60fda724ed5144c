/*
 * Holds the data of the level being played and the scene objects it spawned, and outlives scene
 * loads through DontDestroyOnLoad. Loaders feed it through AddProp, which sorts objects by tag
 * into pin, crate and prop lists and records each one as static or dynamic. They also call
 * LoadPropertiesFromDictionary, which applies saved friction overrides and parses the shot count
 * and recommended boosts. When the game raises LEVEL_LOAD_WILL_START, ResetState empties those
 * lists and destroys the tracked objects, so a new load starts from an empty state. The two static
 * flags belong to the class, so they survive QuitLevelProcess destroying this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelPropertiesController : MonoBehaviour {

    /// <summary>
    /// Exposed through LevelParameters. ResetState clears it, but LoadPropertiesFromDictionary only
    /// reads its argument and never fills this dictionary.
    /// </summary>
    private Dictionary<string, string> _loadedParameters = new Dictionary<string, string>();

    public Transform rocksParent;
    public Transform treesParent;
    public Transform levelObjectsParent;
    public Transform levelGroupsParent;

    /// <summary>
    /// Props, crates and pins hold only objects added through AddProp with the matching tag. Trees
    /// are reparented instead and go into none of these three lists.
    /// </summary>
    private List<GameObject> _props = new List<GameObject>();
    private List<GameObject> _crates = new List<GameObject>();
    private List<GameObject> _pins = new List<GameObject>();

    /// <summary>
    /// Replaced only through the LevelProperties setter. The Shots case writes NumberOfShoots into
    /// whichever instance is current at that moment.
    /// </summary>
    private ArcadeLevelProperties _levelProperties = new ArcadeLevelProperties();
    private FlyOverPath _levelFlyPath;

    /// <summary>
    /// Every non-null object passed to AddProp lands in exactly one of these two lists. ResetState
    /// destroys the dynamic ones on every reset and the static ones only when the level is not
    /// being restarted.
    /// </summary>
    private List<GameObject> _dynamicObjects = new List<GameObject>();
    private List<GameObject> _staticObjects = new List<GameObject>();

    /// <summary>
    /// Names of the boosts whose parameter was exactly "True", in the order the dictionary
    /// enumerates them.
    /// </summary>
    private List<string> _recommendedBoost = new List<string>();

    // Terrain
    private GameObject _levelTerrain;
    // File information
    private string _mapName;
    private string _evironmentName;

    // Current shot idx
    private int _numberOfShotsLeft = 0;
    private int _levelNumber = 0;

    // Bear position
    private Vector3 _bearPosition;
    private Quaternion _bearRotation;

    /// <summary>
    /// Static, so the value is shared by all instances and survives this object being destroyed.
    /// </summary>
    private static bool _comeFromEditor = false;
    
	// weekly levels
    private static bool _cameFromWeeklyLevels;
    // Property - Total Number of shots (to keep updated the HUD)
    public int TotalShots { get; private set; }

    public GameObject LevelTerrain
    {
        get { return _levelTerrain; }
        set { _levelTerrain = value; }
    }

    public static bool ComeFromEditor
    {
        get { return _comeFromEditor; }
        set { _comeFromEditor = value; }
    }

    public static bool CameFromWeeklyLevels {
        get { return _cameFromWeeklyLevels; } 
        set { _cameFromWeeklyLevels = value; }
    }

    public Dictionary<string, string> LevelParameters
    {
        get { return _loadedParameters; }
        set { _loadedParameters = value; }
    }

    public FlyOverPath LevelFlyPath
    {
        get { return _levelFlyPath; }
        set { _levelFlyPath = value; }
    }

    public ArcadeLevelProperties LevelProperties
    {
        get { return _levelProperties; }
        set { _levelProperties = value; }
    }

    public Quaternion BearRotation
    {
        get { return _bearRotation; }
        set { _bearRotation = value; }
    }

    public Vector3 BearPosition
    {
        get { return _bearPosition; }
        set { _bearPosition = value; }
    }

    public List<GameObject> Props
    {
        get { return _props; }
        set { _props = value; }
    }

    /// <summary>
    /// Backed by _pins, so it lists the pieces that AddProp and RemoveProp track as pins.
    /// </summary>
    public List<GameObject> Pins
    {
        get { return _pins; }
        set { _pins = value; }
    }

    public List<GameObject> Crates
    {
        get { return _crates; }
        set { _crates = value; }
    }

    public List<string> RecommendedBoost
    {
        get { return _recommendedBoost; }
        set { _recommendedBoost = value; }
    }

    public string MapName
    {
        get { return _mapName; }
        set { _mapName = value; }
    }

    public string EvironmentName
    {
        get { return _evironmentName; }
        set { _evironmentName = value; }
    }

    /// <summary>
    /// The getter clamps at zero while the setter stores the raw value; for example, setting -2
    /// reads back as 0.
    /// </summary>
    public int NumberOfShots 
    {
        get { return Mathf.Max(_numberOfShotsLeft, 0); }
        set { _numberOfShotsLeft = value; }
    }

    public int LevelNumber {
        get { return _levelNumber; }
        set { _levelNumber = value; }
    }

	// Use this for initialization
	private void Start() 
    {
        // Keeps the container alive across scene loads. The game-event subscription is made here,
        // so events raised before Start runs are not received.
        DontDestroyOnLoad(gameObject);
        GameEventObservable.Instance.AddObserver(GameEventOcurred);
	}

    private void OnDestroy() 
    {
        // Unsubscribes so the singleton observable stops calling into a destroyed component.
        // QuitLevelProcess reaches this through DestroyImmediate.
        GameEventObservable.Instance.RemoveObserver(GameEventOcurred);
    }

    /// <summary>
    /// Only LEVEL_LOAD_WILL_START is acted on; every other game event is ignored.
    /// </summary>
    private void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId) 
    {
        if (pEventId == GameEventObservable.GAME_EVENTS.LEVEL_LOAD_WILL_START) {
            ResetState();
        }
    }

    /// <summary>
    /// Null props are ignored. The tag decides the list: Pin goes to pins, Crater to crates, Tree
    /// is only reparented under treesParent, and anything else goes to props. Separately from the
    /// tag, the object is then recorded as static or dynamic for ResetState. Only the static branch
    /// touches isStatic, so a dynamic object keeps whatever flag it already had.
    /// </summary>
    public void AddProp(GameObject pProp, bool pIsStatic)
    {
        if(pProp != null)
        {
            if(pProp.tag == "Pin")
            {
                _pins.Add(pProp);
            }
            else if(pProp.tag == "Crater")
            {
                _crates.Add(pProp);
            }
            else if(pProp.tag == "Tree")
            {
                pProp.transform.parent = treesParent;
            }
            else
            {
                _props.Add(pProp);
            }
            if(pIsStatic)
            {
                pProp.isStatic = true;
                _staticObjects.Add(pProp);
            }
            else
            {
                _dynamicObjects.Add(pProp);
            }
        }
    }

    /// <summary>
    /// Only the pin and prop lists are touched. A Crater-tagged object stays in crates, and nothing
    /// leaves the static or dynamic lists, so ResetState still destroys the object unless it is
    /// already gone.
    /// </summary>
    public void RemoveProp(GameObject prop)
    {
        if(prop != null)
        {
            if(prop.tag == "Pin")
            {
                _pins.Remove(prop);
            }
            else
            {
                _props.Remove(prop);
            }
        }
    }

    /// <summary>
    /// Each of the four channels is overwritten only when its debug-panel key exists in
    /// PlayerPrefs. With no key, FrictionController keeps its current value rather than receiving
    /// the Definitions default.
    /// </summary>
    public void SetFrictions() {
        if (PlayerPrefs.HasKey(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.RED_FRICTION_KEY))) {
            FrictionController.Instance.RedFriction = PlayerPrefs.GetFloat(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.RED_FRICTION_KEY), Definitions.RED_FRICTION_DEFAULT_VALUE);
        }
					
        if (PlayerPrefs.HasKey(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.GREEN_FRICTION_KEY))) {
            FrictionController.Instance.GreenFriction = PlayerPrefs.GetFloat(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.GREEN_FRICTION_KEY), Definitions.GREEN_FRICTION_DEFAULT_VALUE);
        }
					
        if (PlayerPrefs.HasKey(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.BLUE_FRICTION_KEY))) {
            FrictionController.Instance.BlueFriction = PlayerPrefs.GetFloat(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.BLUE_FRICTION_KEY), Definitions.BLUE_FRICTION_DEFAULT_VALUE);
        }
        if (PlayerPrefs.HasKey(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY)))
        {
            FrictionController.Instance.AlphaFriction = PlayerPrefs.GetFloat(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY), Definitions.ALPHA_FRICTION_DEFAULT_VALUE);
        }
    }

    public void RestartLevelProcess()
    {
    }

    public void QuitLevelProcess()
    {
        // Unity reports a destroyed component as equal to null, so a second call after the object
        // is gone does nothing.
        if(this != null)
        {
            // Destroy Properties container (This instance)
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Group parents go under levelGroupsParent, whose children ResetState deletes. Other objects
    /// go under levelObjectsParent, which ResetState does not clear as a whole. pObject must not be
    /// null.
    /// </summary>
    public void AddLevelObject(GameObject pObject, bool pIsGroupParent)
    {
        if (pIsGroupParent) {
            pObject.transform.parent = levelGroupsParent;
        }
        else {
            pObject.transform.parent = levelObjectsParent;
        }
    }

    /// <summary>
    /// Data lists are cleared first, then tracked objects are destroyed. Unity's Destroy takes
    /// effect at the end of the frame, so those objects still exist for the rest of this frame.
    /// </summary>
    private void ResetState()
    {
        _numberOfShotsLeft = 0;
        _pins.Clear();
        _loadedParameters.Clear();
        _props.Clear();
        _recommendedBoost.Clear();
        _crates.Clear();

        // On a restart the static objects are neither destroyed nor removed from the list, so they
        // carry over into the next run of the level.
        if (!ArcadeBowlingLevelLoader.RESTART_STATUS) {
            foreach (GameObject go in _staticObjects) {
                if (go != null) {
                    Destroy(go);
                }
            }
            _staticObjects.Clear();
        }
        
        // Dynamic objects are destroyed on every reset, restart or not. Entries that were already
        // destroyed compare equal to null and are skipped.
        foreach (GameObject go in _dynamicObjects) {
            if (go != null) {
                Destroy(go);
            }
        }
        _dynamicObjects.Clear();

        // Clears the character's hit pin sets so they do not carry into the new level. A missing
        // Player object or component is simply skipped.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player) {
            ArcadeCharacter character = player.GetComponent<ArcadeCharacter>();
            if (character) {
                character.HitPinSets.Clear();
            }
        }

        // levelGroupsParent must be assigned, or this line throws and ends the reset early.
        GameObjectUtils.DeleteChildrenInGameObject(levelGroupsParent.gameObject);
    }

    /// <summary>
    /// Applies friction overrides first, then walks every pair, ignoring keys that match no case.
    /// _recommendedBoost is not cleared here, so calling this twice without a reset adds each
    /// enabled boost twice.
    /// </summary>
    public void LoadPropertiesFromDictionary(Dictionary<string, string> parameters) 
    {   
        SetFrictions();
        foreach (KeyValuePair<string, string> pair in parameters) 
        {
            switch (pair.Key.ToString())
            {
				/****** SHOTS *******/
                case "Shots":
                    // The value is re-read as parameters["Shots"] and parsed into four places: the
                    // level properties, the HUD's static counter, TotalShots and NumberOfShots.
                    // For example, "5" sets all four to 5. A non-numeric or out-of-range value
                    // makes the first int.Parse throw, so none of the four changes and only a
                    // warning is logged.
                    try
                    {
                        _levelProperties.NumberOfShoots = int.Parse(parameters["Shots"]);
                        HudControlsScreen.numberShoots = int.Parse(parameters["Shots"]);
                        TotalShots = int.Parse(parameters["Shots"]);
                        NumberOfShots = TotalShots;
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter (Shots) in XML. Ignoring parameter...");
                        }
                    }
                    break;

                /***** JETPACK *******/
                case "Jetpack":
                    try
                    {
                        // A boost is recommended only for the exact string "True"; values such as
                        // "true" or "1" are ignored. Because dictionary keys are unique, one call
                        // adds each boost name at most once. The same check repeats in every boost
                        // case below.
                        if (pair.Value.ToString() == "True")
                        {
                            _recommendedBoost.Add(pair.Key.ToString());
                        }
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter value (Jet) in XML. Ignoring parameter");
                        }
                    }
                    break;				
					
				/***** JET *******/
                case "Jet":
                    try
                    {
                        if (pair.Value.ToString() == "True")
                        {
                            _recommendedBoost.Add(pair.Key.ToString());
                        }
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter value (Jet) in XML. Ignoring parameter");
                        }
                    }
                    break;

				/***** TESLA *******/
                case "Tesla":
                    try
                    {
                        if (pair.Value.ToString() == "True")
                        {
                            _recommendedBoost.Add(pair.Key.ToString());
                        }
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter value (Tesla) in XML. Ignoring parameter");
                        }
                    }
                    break;

				/***** SUPERSUIT *******/
                case "SuperSuit":
                    try
                    {
                        if (pair.Value.ToString() == "True")
                        {
                            _recommendedBoost.Add(pair.Key.ToString());
                        }
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter value (SuperSuit) in XML. Ignoring parameter");
                        }
                    }
                    break;

				/***** MAGNET *******/
                case "Magnet":
                    try
                    {
                        if (pair.Value.ToString() == "True")
                        {
                            _recommendedBoost.Add(pair.Key.ToString());
                        }
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter value (Magnet) in XML. Ignoring parameter");
                        }
                    }
                    break;

				/***** WINGS *******/
                case "Wings":
                    try
                    {
                        if (pair.Value.ToString() == "True")
                        {
                            _recommendedBoost.Add(pair.Key.ToString());
                        }
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter value (Wings) in XML. Ignoring parameter");
                        }
                    }
                    break;



				/***** Gun *******/
                case "Gun":
                    try
                    {
                        if (pair.Value.ToString() == "True")
                        {
                            _recommendedBoost.Add(pair.Key.ToString());
                        }
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter value (Gun) in XML. Ignoring parameter");
                        }
                    }
                    break;



				/***** Ballon *******/
                case "Ballon":
                    try
                    {
                        if (pair.Value.ToString() == "True")
                        {
                            _recommendedBoost.Add(pair.Key.ToString());
                        }
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter value (Ballon) in XML. Ignoring parameter");
                        }
                    }
                    break;

				/***** Vials *******/
                case "Vials":
                    try
                    {
                        if (pair.Value.ToString() == "True")
                        {
                            _recommendedBoost.Add(pair.Key.ToString());
                        }
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter value (Vials) in XML. Ignoring parameter");
                        }
                    }
                    break;

				/***** Unicorn *******/
                case "Unicorn":
                    try
                    {
                        if (pair.Value.ToString() == "True")
                        {
                            _recommendedBoost.Add(pair.Key.ToString());
                        }
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter value (Unicorn) in XML. Ignoring parameter");
                        }
                    }
                    break;

				/***** HorseShoes *******/
                case "HorseShoes":
                    try
                    {
                        if (pair.Value.ToString() == "True")
                        {
                            _recommendedBoost.Add(pair.Key.ToString());
                        }
                    }
                    catch
                    {
                        if (LogManager.AllowsLog())
                        {
                            Debug.LogWarning("Invalid parameter value (HorseShoes) in XML. Ignoring parameter");
                        }
                    }
                    break;
                // Keys not listed above, including ones that differ only in letter case, are
                // skipped without a log.
                default:
                    break;
            }
        }
    }
}
