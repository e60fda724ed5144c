/*
 * Builds an arcade bowling level in the scene from a level XML string, spreading the work over
 * several frames in a coroutine. LoadLevel starts the run: it reads a prefab reference list that
 * maps editor element names to prefab names, then detects the file format. It then loads colors,
 * level info, terrain, placed elements and groups, the camera fly path and named parameters,
 * handing each result to the LevelPropertiesController. The detected format is kept in
 * _xmlversion, which the tag-reading methods consult to pick version 1 or version 2 tag names, so
 * they only work correctly after the version check has run. The static RESTART_STATUS flag makes a
 * reload skip objects listed as static, and it is cleared when loading ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArcadeBowlingLevelLoader : MonoBehaviour {

	/// <summary>
	/// Fallback prefab reference XML, used when no ResourceFactory is set or it supplies no "Items"
	/// asset.
	/// </summary>
	public TextAsset arcadeItems;
	public float waitTimeToLoad = 0.3f;

	/// <summary>
	/// Cache of prefab assets keyed by prefab name, so each prefab is loaded once and then only
	/// instantiated.
	/// </summary>
	private Dictionary<string,GameObject> _loadedPrefabs = new Dictionary<string,GameObject>();
	/// <summary>
	/// Editor element name to prefab name. It is filled by LoadPrefabsReference and never cleared,
	/// so entries from an earlier load stay, and the first mapping seen for a name wins.
	/// </summary>
	private Dictionary<string,string> _editorPrefabMappings = new Dictionary<string,string>();
	/// <summary>
	/// Editor names whose item carried ignoreBundle="true". CreateItemWithName loads these with
	/// Resources.Load even when a ResourceFactory is set.
	/// </summary>
	private List<string> _commonResources = new List<string>();
	/// <summary>
	/// One static generator shared by the easy crate roll and the crate destroy roll, so both draw
	/// from the same sequence.
	/// </summary>
	private static readonly System.Random _random = new System.Random();
	
	public ResourceFactory ResourceFactory
	{
		get { return (_resourceFactory); }
		set { _resourceFactory = value; }
	}
	
	public bool IsLevelLoaded
	{
        get { return(_levelLoaded); }
    }
	
	 public LevelPropertiesController LevelController
	{
		get { return (controller); }
		set { controller = value; }
	}

     public ArcadeCratesController CratesController
     {
        get { return (cratesController); }
        set { cratesController = value; }
     }

	/// <summary>
	/// Name/value pairs from the level's parameters tag. They are not cleared between loads, and a
	/// repeated name makes Dictionary.Add throw.
	/// </summary>
	private Dictionary <string,string> _loadedParameters = new Dictionary<string, string>();
	private Dictionary<string, object> _loadedGlobalCrateParameters = new Dictionary<string, object>();
  
    public FPLUIButton backButton;
    public GameObject bearObject;
    public LevelPropertiesController controller;
    public ArcadeCratesController cratesController;
    public GameObject terrainRocks;
    public string[] _staticElements;
    /// <summary>
    /// Running crate number. It is reset to 0 at the start of each load and increased by AddCrate,
    /// so crates are numbered 1, 2, 3… in document order.
    /// </summary>
    private int _crateId = 0;

    private float _enterSceneTime;
    private bool _levelLoaded;
    private ResourceFactory _resourceFactory;
    /// <summary>
    /// Either "1" or "2". It is set during HandleLevelLoadProcess and read by every
    /// version-branching method below.
    /// </summary>
    private string _xmlversion = "2";

	#region Built - in Methods

	void Start() {
	}

	/// <summary>
	/// Returns at once; the level is built over the following frames, and IsLevelLoaded turns true
	/// only when the coroutine finishes.
	/// </summary>
	public void LoadLevel(string pLevel)
	{
		StartCoroutine(HandleLevelLoadProcess(pLevel));
	}

	/// <summary>
	/// Each yield return null pauses until the next frame, so the load spreads over roughly a dozen
	/// frames. The order matters: the version must be known before any tag is read, colors must be
	/// decoded before the terrain uses them, and the controller receives parameters only after
	/// ProcessParametersTag has filled them.
	/// </summary>
	private IEnumerator HandleLevelLoadProcess(string pLevel)
	{
		_crateId = 0;
		
		GameEventObservable.Instance.NotifyObserversThatLevelLoadWillStart();
		
		// give some time for the notifications to propagate.
		// this is useful for the resource factory avoids giving textures errors at load time
		yield return null;
		yield return null; 
		
		// A ResourceFactory supplies its own "Items" list; without one, the inspector asset
		// arcadeItems is used.
		if(this.ResourceFactory == null)
		{
			LoadPrefabsReference();
		}
		else
		{
			TextAsset packageAssets = this.ResourceFactory.ResourceWithId("Items") as TextAsset;
			LoadPrefabsReference(packageAssets);
		}
		yield return null;

		string editorLevelString = pLevel;
		FPLXML levelXML = new FPLXML(editorLevelString);
		
		// VERSION CHECK
		BELVONIATag mapTag = levelXML.Children[LevelXMLDefinitions.MAP];
		string versionString = "1";
		
		// Only the presence of the version attribute is tested; its value is not read, so any
		// value counts as version 2.
		if(mapTag.Attributes.ContainsKey(LevelXMLDefinitions.XML_VERSION))
		{
			versionString = "2";
		}
		
		_xmlversion =  versionString;
		int fileVersion = 1;
		// versionString is always "1" or "2" here, so TryParse succeeds and the helper gets 1 or
		// 2.
		int.TryParse(versionString, out fileVersion);
		FileVersionHelper helper = new FileVersionHelper(fileVersion);

		// END VERSION CHECK
		
		BELVONIATag levelTag = levelXML.Children[LevelXMLDefinitions.MAP].Children[helper.LevelTag];
		
		BELVONIATag mapColorsTag = levelTag.Children[helper.MapColorsTag];
		Color[] colors = LoadColorsFromXMLTag(mapColorsTag);
		yield return null;
		LoadLevelInfo (levelTag);
		string terrainPrefabName = levelTag.GetStringAttribute (helper.TerrainTag);
		InitializeTerrain (terrainPrefabName, colors);
	    yield return null;
		LoadMapElements(levelTag);
		yield return null;

		LoadFlyPath(levelTag);
		yield return null;
		if(levelTag.Children.ContainsKey(helper.ParametersTag))
		{
			BELVONIATag parametersTag = levelTag.Children[helper.ParametersTag];
			ProcessParametersTag(parametersTag);
		}
	     
		yield return null;

			
		if(controller)
		{
			controller.LevelParameters = _loadedParameters;
			controller.LoadPropertiesFromDictionary(_loadedParameters);
		}
		
		// Tree batching runs only on a first load; on a restart the static objects were not
		// recreated, so there is nothing new to combine.
		if (!RESTART_STATUS) {

			StaticBatchingUtility.Combine(controller.treesParent.gameObject);

				}
		
		yield return null;
		
		yield return null;
		    // The flag is set before observers are told the load ended, so handlers can already
		    // see IsLevelLoaded as true.
		    _levelLoaded = true;
		    GameEventObservable.Instance.NotifyObserversThatLevelLoadDidEnd();
		if(RESTART_STATUS)
			{

			RESTART_STATUS = false;
			}
    }

	/// <summary>
	/// Set from outside before a reload. While true, AddElement and InitializeTerrain skip any
	/// element listed in _staticElements, and HandleLevelLoadProcess clears it after the load
	/// completes.
	/// </summary>
	public static bool RESTART_STATUS = false;
    /// <summary>
    /// Reads ArcadeBowling/items/item entries and records the editorPrefab → prefab pairs. Items
    /// missing either attribute are ignored. ignoreBundle counts only when the attribute is present
    /// and parses as true.
    /// </summary>
    private void LoadPrefabsReference(TextAsset textReference = null)
	{
		TextAsset arcadePrefabs = textReference ?? arcadeItems;
		if(arcadePrefabs != null)
		{
			FPLXML prefabsReferenceXML = new FPLXML(arcadePrefabs);
			List<BELVONIATag> prefabs = prefabsReferenceXML.Children["ArcadeBowling"].Children["items"].ChildrenList["item"];
			
			foreach(BELVONIATag tag in prefabs)
			{
				string editorPrefab = tag.GetStringAttribute("editorPrefab");
				string prefabName = tag.GetStringAttribute("prefab");
				bool hasIgnoreBundle = tag.Attributes.ContainsKey("ignoreBundle");
				bool ignoreBundle = false;
				if(hasIgnoreBundle)
				{
					ignoreBundle = tag.GetBoolAttribute("ignoreBundle");
				}
				
				if(!string.IsNullOrEmpty(editorPrefab) && !string.IsNullOrEmpty(prefabName))
				{
					if(!_editorPrefabMappings.ContainsKey(editorPrefab))
					{
						_editorPrefabMappings.Add(editorPrefab, prefabName);
					}
					
					if(!_commonResources.Contains(editorPrefab) && ignoreBundle)
					{
						_commonResources.Add(editorPrefab);
					}
				}
			}
			
			if(Debug.isDebugBuild)
			{
				PrintPrefabInfo();
			}
		}
		else
		{
			if(Debug.isDebugBuild && LogManager.AllowsLog())
			{
				Debug.LogWarning("Could not load the arcade bowling prefabs. The prefab info was not set in the Editor");
			}
		}
	}

	/// <summary>
	/// Returns one color per terrain vertex, filled first with a default color and then overridden
	/// by a Base64 binary list of sparse entries. It returns null when the tag is null. The two
	/// branches differ only in the attribute names they read.
	/// </summary>
	public Color[] LoadColorsFromXMLTag (BELVONIATag mapColorsTag)
	{
		Color[] colors = null;
		if(_xmlversion == "1")
		{
			if (mapColorsTag != null) {
				Color defaultColor = mapColorsTag.GetColorAttribute(LevelXMLDefinitions.DEFAULT_COLOR_TAG, Color.blue);
				int count = mapColorsTag.GetIntAttribute(LevelXMLDefinitions.SIZE_TAG);
				colors = new Color[count];
				for (int i = 0; i < colors.Length; i++) {
					colors [i] = defaultColor;
				}

				string dataString = mapColorsTag.GetStringAttribute(LevelXMLDefinitions.COLOR_INFO_TAG);
				byte[] decodedBytes = System.Convert.FromBase64String(dataString);
				// Each record is 20 bytes: an Int32 vertex index followed by four Singles (r, g,
				// b, a), read by BinaryReader in little-endian order. For example, 45 decoded
				// bytes give 45 / 20 = 2 records, and the last 5 bytes are ignored.
				int count1 = decodedBytes.Length / 20;
				System.IO.BinaryReader reader = new System.IO.BinaryReader (new System.IO.MemoryStream (decodedBytes));
				for (int i=0; i < count1; i++) {
					int index = reader.ReadInt32 ();
					float x = reader.ReadSingle ();
					float y = reader.ReadSingle ();
					float z = reader.ReadSingle ();
					float a = reader.ReadSingle ();
					Color c = new Color (x, y, z, a);
					// An index outside 0..count-1 only logs a warning; that record's color is
					// dropped and the default stays.
					if (index < colors.Length && index >= 0) {
						colors [index] = c;
					} else {
						PolarBowlerUtils.PrintWarning ("Bad index found on binary data: " + index);
					}
				}
					
			}
		}
		else
		{
			// for version 2
			if(mapColorsTag != null)
			{
				Color defaultColor = mapColorsTag.GetColorAttribute(LevelXMLDefinitions.DEFAULT_COLOR,Color.blue);
				int count = mapColorsTag.GetIntAttribute(LevelXMLDefinitions.MAP_SIZE);
				colors = new Color[count];
				for (int i = 0; i < colors.Length; i++) {
					colors [i] = defaultColor;
				}
				
				string dataString = mapColorsTag.GetStringAttribute(LevelXMLDefinitions.COLOR_INFO);
				byte[] decodedBytes = System.Convert.FromBase64String(dataString);
				int count1 = decodedBytes.Length / 20;
				System.IO.BinaryReader reader = new System.IO.BinaryReader (new System.IO.MemoryStream(decodedBytes));
				for (int i=0; i < count1; i++) {
					int index = reader.ReadInt32 ();
					float x = reader.ReadSingle ();
					float y = reader.ReadSingle ();
					float z = reader.ReadSingle ();
					float a = reader.ReadSingle ();
					Color c = new Color (x, y, z, a);
					if (index < colors.Length && index >= 0) {
						colors [index] = c;
					} else {
						PolarBowlerUtils.PrintWarning ("Bad index found on binary data: " + index);
					}
				}
				
			}
		}
		return colors;
	}

	/// <summary>
	/// Instantiates the loose elements and then each group. A group's elements are created the same
	/// way and parented under a new "group_&lt;name&gt;" object that is registered with the
	/// controller.
	/// </summary>
	void LoadMapElements(BELVONIATag levelTag)
	{
		string elements_tag = LevelXMLDefinitions.ELEMENTS_TAG;
		string groups = LevelXMLDefinitions.GROUPS_TAG;
		string group = LevelXMLDefinitions.GROUP_TAG;
		string name_parameter = LevelXMLDefinitions.NAME_TAG;
		
		int fileVersion = 1;
		// With version 1 or a non-numeric value the old tag names stay in use; only versions above
		// 1 switch to the new names.
		bool versionInt = int.TryParse(_xmlversion, out fileVersion);
		
		if(versionInt && fileVersion >1)
		{
			elements_tag = LevelXMLDefinitions.ELEMENTS;
			groups = LevelXMLDefinitions.GROUPS;
			group = LevelXMLDefinitions.GROUP;
			name_parameter = LevelXMLDefinitions.NAME_PARAMETER;
		}
		
		
		BELVONIATag elements = levelTag.Children[elements_tag];
		ProcessElementsInTag(elements);
		BELVONIATag groupsTag = levelTag.Children[groups];
		// The groups tag is read through the indexer, so it must exist; an empty one just skips
		// the loop.
		if(groupsTag.Children.Count >0)
		{
			List <BELVONIATag> elementGroups = groupsTag.ChildrenList[group];
			
			int index = 1;
			foreach(BELVONIATag tag in elementGroups)
			{
				List<GameObject> groupElements = ProcessElementsInTag(tag);
				string prefabName = tag.GetStringAttribute(name_parameter);
				GameObject _group = new GameObject("group_"+ prefabName);
				foreach(GameObject element in groupElements)
				{
					// Elements that failed to create or were skipped on restart are not added to
					// the result list, so only real objects are parented.
					if(element)
					{
						element.transform.parent = _group.transform;
					}
				}
				
				controller.AddLevelObject(_group,true);
				GroupProperties properties =  _group.AddComponent<GroupProperties>();
				bool containsGroupIndex = tag.Attributes.ContainsKey("gi");
				// An explicit "gi" attribute wins; otherwise the position in the list is used.
				// index advances for every group either way. For example, groups A (no gi), B
				// (gi=7) and C get ids 1, 7 and 3.
				properties.GroupId = containsGroupIndex ? tag.GetIntAttribute("gi") : index;
				index++;
				
				// Any group carrying "gi" also becomes a pin set, whatever its name.
				if(IsPinGroup(prefabName) || containsGroupIndex)
				{
					_group.AddComponent<ArcadePinSet>();
				}
			}
		}
	}

	bool IsPinGroup(string name)
	{
		// Exact, case-sensitive name match against this fixed list.
		List<string> _PINgroups = new List<string>{"PinCluster","25pins","10pin","28pin","RecPins"};
		return _PINgroups.Contains(name);
	}
	/// <summary>
	/// Builds the camera fly-over path: one move point per camera point, plus a look point placed
	/// 10 units ahead along that point's own forward axis. The path is then handed to the
	/// controller.
	/// </summary>
	void LoadFlyPath(BELVONIATag levelTag)
	{
		FlyOverPath flyPath = new FlyOverPath();
		
		if(controller)
		{
			// The points container is registered even when the level has no fly path tag, so the
			// controller always gets a path object.
			controller.AddLevelObject(flyPath.flyPathPointsContainer,true);
		}
		
		if(_xmlversion == "1")
		{
			if(levelTag.Children.ContainsKey(LevelXMLDefinitions.FLY_OVER_PATH_TAG))
			{
				BELVONIATag flyPathTag = levelTag.Children[LevelXMLDefinitions.FLY_OVER_PATH_TAG];
				float duration = flyPathTag.GetFloatAttribute(LevelXMLDefinitions.DURATION_TAG);
				if(flyPathTag.Children.Count >0)
				{
					List<BELVONIATag> pointTags = flyPathTag.ChildrenList[LevelXMLDefinitions.CAMERA_POINT_TAG];
					foreach(BELVONIATag tag in pointTags)
					{
						Vector3 position = tag.GetVectorAttribute(LevelXMLDefinitions.POSITION_TAG, Vector3.zero);
						Vector3 rotation = tag.GetVectorAttribute(LevelXMLDefinitions.ROTATION_TAG, Vector3.zero);
						GameObject movePoint = new GameObject("flyPoint");
						movePoint.transform.position = position;
						movePoint.transform.rotation = Quaternion.Euler(rotation); 
						movePoint.AddComponent<MovePoint>();
						
						GameObject lookPoint = new GameObject("lookPoint");
						lookPoint.transform.position = position;
						lookPoint.transform.rotation = Quaternion.Euler(rotation); 
						
						// Translate uses local space by default, so the look point lands 10 units
						// in front of the rotated move point.
						lookPoint.transform.Translate(Vector3.forward * 10);
						lookPoint.AddComponent<LookPoint>();
						
						flyPath.AddMovePoint(movePoint.transform);
						flyPath.AddLookPoint(lookPoint.transform);
					}
				}
				// Duration is set only when the tag exists; otherwise the path keeps FlyOverPath's
				// own default.
				flyPath.Duration = duration;
			}
			else
			{
				if(Debug.isDebugBuild && LogManager.AllowsLog())
				{
					Debug.LogWarning("The level has no fly_over_path tag. This tag should be present even if there's no fly path");
				}
			}
		}
		else
		{
			// for version 2
			if(levelTag.Children.ContainsKey(LevelXMLDefinitions.FLY_OVER_PATH))
			{
				BELVONIATag flyPathTag = levelTag.Children[LevelXMLDefinitions.FLY_OVER_PATH];
				float duration = flyPathTag.GetFloatAttribute(LevelXMLDefinitions.DURATION);
				if(flyPathTag.Children.Count >0)
				{
					List<BELVONIATag> pointTags = flyPathTag.ChildrenList[LevelXMLDefinitions.CAMERA_POINT];
					foreach(BELVONIATag tag in pointTags)
					{
						Vector3 position = tag.GetVectorAttribute(LevelXMLDefinitions.POSITION_PARAMETER, Vector3.zero);
						Vector3 rotation = tag.GetVectorAttribute(LevelXMLDefinitions.ROTATION_PARAMETER, Vector3.zero);
						GameObject movePoint = new GameObject("flyPoint");
						movePoint.transform.position = position;
						movePoint.transform.rotation = Quaternion.Euler(rotation); 
						movePoint.AddComponent<MovePoint>();
						
						GameObject lookPoint = new GameObject("lookPoint");
						lookPoint.transform.position = position;
						lookPoint.transform.rotation = Quaternion.Euler(rotation); 
						
						lookPoint.transform.Translate(Vector3.forward * 10);
						lookPoint.AddComponent<LookPoint>();
						
						flyPath.AddMovePoint(movePoint.transform);
						flyPath.AddLookPoint(lookPoint.transform);
					}
				}
				flyPath.Duration = duration;
			}
			else
			{
				if(Debug.isDebugBuild && LogManager.AllowsLog())
				{
					Debug.LogWarning("The level has no fly_over_path tag. This tag should be present even if there's no fly path");
				}
			}	
		}

		if(controller)
		{
			controller.LevelFlyPath = flyPath;
		}
	}
	
	/// <summary>
	/// Copies the map name and environment id onto the controller. Version 2 reads the environment
	/// id from the ELEMENT_ID attribute.
	/// </summary>
	void LoadLevelInfo(BELVONIATag levelTag)
	{
		if(_xmlversion == "1")
		{
			string name = levelTag.GetStringAttribute(LevelXMLDefinitions.NAME_TAG);
			string environmentID = levelTag.GetStringAttribute(LevelXMLDefinitions.EVIRONMENT_ID_TAG);
			
			if(controller)
			{				
				controller.MapName = name;
				controller.EvironmentName = environmentID; 
			}
		}
		else
		{
			// for version 2
			string name = levelTag.GetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER);
			string environmentID = levelTag.GetStringAttribute(LevelXMLDefinitions.ELEMENT_ID);
			
			if(controller)
			{			
				controller.MapName = name;
				controller.EvironmentName = environmentID; 
			}
		}
	}
	
	/// <summary>
	/// Concatenates every mapping as "key =&gt; value" lines into a local string.
	/// </summary>
	void PrintPrefabInfo()
	{
		string output = string.Empty;
		foreach(KeyValuePair <string,string>pair in _editorPrefabMappings)
		{
			output += pair.Key + " => " + pair.Value + "\n";
		}

	}
	
	/// <summary>
	/// Maps an editor name to its prefab name and creates it. It returns null with a warning when
	/// the name is unknown or maps to an empty string.
	/// </summary>
	GameObject CreateItemWithEditorName(string editorName)
	{
		string name = string.Empty;
		
		if(_editorPrefabMappings.ContainsKey(editorName))
		{
			name = _editorPrefabMappings[editorName];
		}
		
		if(string.IsNullOrEmpty(name))
		{
			if (LogManager.AllowsLog())
			{
				Debug.LogWarning("Prefab: " + editorName  + " not found");
			}
			return null;
		}
		
		return (CreateItemWithName(editorName, name));
	}
	
	/// <summary>
	/// Returns the scene's existing bear for "ArcadeBear" without instantiating or registering it.
	/// Any other name is instantiated from a cached prefab, which is loaded from the
	/// ResourceFactory or from Resources/prefabs on first use.
	/// </summary>
	GameObject CreateItemWithName(string editorName, string name)
	{
		GameObject result = null;
		
		if(name.Equals("ArcadeBear"))
		{
			result = bearObject;
		}
		else
		{
			if(_loadedPrefabs.ContainsKey(name))
			{
				result = Instantiate(_loadedPrefabs[name]) as GameObject;
				// Instantiate appends "(Clone)" to the name; resetting it keeps the object named
				// exactly as its prefab.
				result.name = name;
			}
			else
			{
				GameObject prefab = null;
				// Editor names marked ignoreBundle, or any name when there is no factory, are
				// loaded from Resources instead of the factory.
				if(this.ResourceFactory != null && !_commonResources.Contains(editorName))
				{
					prefab = this.ResourceFactory.ResourceWithId(name) as GameObject;
				}
				else
				{
					prefab = Resources.Load("prefabs/" + name) as GameObject;
				}
				
				if(prefab)
				{
					// Only successful loads are cached, so a missing prefab is looked up again,
					// and warned about again, on every request.
					_loadedPrefabs.Add(name,prefab);
					result = Instantiate(_loadedPrefabs[name]) as GameObject;
					result.name = name;
				}
				else
				{
					if(LogManager.AllowsLog())
					{
						Debug.LogWarning("Item " + name + " was not found.");
					}
				}
			}
			
			if(result)
			{
				controller.AddLevelObject(result,false);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Collects parameter name/value pairs into _loadedParameters, which the load coroutine later
	/// gives to the controller.
	/// </summary>
	void ProcessParametersTag(BELVONIATag tag)
	{
		if(_xmlversion == "1")
		{
			if( tag.Children.Count>0)
			{
				List<BELVONIATag> parameters = tag.ChildrenList[LevelXMLDefinitions.PARAMETER_TAG];
				
				foreach(BELVONIATag param in parameters)
				{
					string name = param.GetStringAttribute(LevelXMLDefinitions.NAME_TAG);
					string val = param.GetStringAttribute(LevelXMLDefinitions.VALUE_TAG);
					_loadedParameters.Add(name,val);
				}
			}
		}
		else
		{
			// for xml 2 version
			if( tag.Children.Count>0)
			{
				List<BELVONIATag> parameters = tag.ChildrenList[LevelXMLDefinitions.PARAMETERS];
				
				foreach(BELVONIATag param in parameters)
				{
					string name = param.GetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER);
					string val = param.GetStringAttribute(LevelXMLDefinitions.VALUE_PARAMETER);
					_loadedParameters.Add(name,val);
				}
			}
			
		}
	}
	
	/// <summary>
	/// Copies the level-wide crate settings onto cratesController and stores boost name/value
	/// pairs. Boolean.Parse accepts only "true" or "false" in any letter case and throws on
	/// anything else.
	/// </summary>
	void ProcessGlobalCratesParametersTag(BELVONIATag tag)
	{
		if(_xmlversion == "1")
		{
			if(tag.Attributes.ContainsKey(LevelXMLDefinitions.USE_APPAREANCE_PROB_TAG))
			{
				cratesController.GlobalUseApareanceProb = System.Boolean.Parse(tag.GetStringAttribute(LevelXMLDefinitions.USE_APPAREANCE_PROB_TAG));
			}

			if(tag.Attributes.ContainsKey(LevelXMLDefinitions.USE_BOOST_PREFS_TAG))
			{
				cratesController.GlobalUseBoostPreferences = System.Boolean.Parse(tag.GetStringAttribute(LevelXMLDefinitions.USE_BOOST_PREFS_TAG));
			}
			
			if(tag.Attributes.ContainsKey(LevelXMLDefinitions.PROBABILITY_VALUE_TAG))
			{
				cratesController.GlobalApareanceProbability = (tag.GetStringAttribute(LevelXMLDefinitions.PROBABILITY_VALUE_TAG));
			}
			
			
			if( tag.Children.Count>0)
			{
				List<BELVONIATag> parameters = tag.ChildrenList[LevelXMLDefinitions.BOOST_TAG];
				
				foreach(BELVONIATag param in parameters)
				{
					
					// Boost entries missing either the name or the value attribute are skipped
					// silently.
					if(param.Attributes.ContainsKey(LevelXMLDefinitions.NAME_TAG)  && param.Attributes.ContainsKey(LevelXMLDefinitions.VALUE_TAG))
					{
						string name = param.GetStringAttribute(LevelXMLDefinitions.NAME_TAG);
						string val = param.GetStringAttribute(LevelXMLDefinitions.VALUE_TAG);
						
						_loadedGlobalCrateParameters.Add(name,val);
					}
					
				}
			}
		}
		else
		{
			// for xml 2 version
			if(tag.Attributes.ContainsKey(LevelXMLDefinitions.USE_APAREANCE_PROB))
			{
				cratesController.GlobalUseApareanceProb = System.Boolean.Parse(tag.GetStringAttribute(LevelXMLDefinitions.USE_APAREANCE_PROB));
			}
			
			if(tag.Attributes.ContainsKey(LevelXMLDefinitions.USE_BOOST_PREFS))
			{
				cratesController.GlobalUseBoostPreferences = System.Boolean.Parse(tag.GetStringAttribute(LevelXMLDefinitions.USE_BOOST_PREFS));
			}
			
			if(tag.Attributes.ContainsKey(LevelXMLDefinitions.PROBABILITY_VALUE))
			{
				cratesController.GlobalApareanceProbability = (tag.GetStringAttribute(LevelXMLDefinitions.PROBABILITY_VALUE));
			}
			
			
			if( tag.Children.Count>0)
			{
				List<BELVONIATag> parameters = tag.ChildrenList[LevelXMLDefinitions.BOOST];
				
				foreach(BELVONIATag param in parameters)
				{
					
					if(param.Attributes.ContainsKey(LevelXMLDefinitions.NAME_PARAMETER)  && param.Attributes.ContainsKey(LevelXMLDefinitions.VALUE_PARAMETER))
					{
						string name = param.GetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER);
						string val = param.GetStringAttribute(LevelXMLDefinitions.VALUE_PARAMETER);
						
						_loadedGlobalCrateParameters.Add(name,val);
					}
					
				}
			}
			
		}
    }
	
	/// <summary>
	/// Creates every map element under a container tag and returns the objects created. Easy crates
	/// are first passed through a random roll against the level's crate chance.
	/// </summary>
	List<GameObject> ProcessElementsInTag(BELVONIATag elementContainerTag)
	{
		List<GameObject> result = new List<GameObject>();
		// get the correct tags for this map version
		int fileVersion = 1;
		int.TryParse(_xmlversion, out fileVersion);
		FileVersionHelper helper = new FileVersionHelper(fileVersion);

		if(elementContainerTag.Children.Count >0)
		{
			var elements =  elementContainerTag.ChildrenList[helper.MapElementTag];
			
		    var easyCrateEditorName = "pb_editor_crate_pf";
		     
		    foreach (var element in elements)
			{
				string editorName = element.GetStringAttribute(helper.ElementIdTag);
				// The XML id is turned into an editor prefab name here; AddElement maps that name
				// again to the real prefab.
				string prefabName = LevelDictionaryHelper.GetPrefabNameForKey(editorName);

				var isEasyCrate = prefabName.Equals(easyCrateEditorName);
				
				// load the crates if has to according to prefefences
				var loadCratesState = IngameCratePrizeReader.AreCratesActive();
				
				if (isEasyCrate)
				{
					var probability = 0;
					if (!MenuManager.comeFromEditor) 
					{
						// ChanceOfCrate is treated as a percentage. Levels opened from the editor
						// use 100, so their crates always appear.
						probability = LevelSelectProcessUtils.GetSelectedLevel().ChanceOfCrate;
						
					}
					else
					{
						probability = 100;
					}
					var rnd = _random;
					// Next(1, 101) gives 1..100, so a crate is kept with probability/100. For
					// example, a probability of 30 keeps the crate when the roll is 1 to 30, a 0
					// never keeps it, and a 100 always does.
					var pickedNumber = rnd.Next(1, 101);
					
					loadCratesState = pickedNumber <= probability ;
					
				}

				// Elements that are not easy crates always pass this test; only easy crates depend
				// on the roll.
				if (loadCratesState || !isEasyCrate)
				{
					
						Vector3 rotation = element.GetVectorAttribute(helper.RotationTag, Vector3.zero);
						Vector3 position = element.GetVectorAttribute(helper.PositionTag, Vector3.zero);
					
						GameObject obj = AddElement(prefabName,position,rotation,element);
						if(obj != null)
						{
							result.Add(obj);
						}

				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Linear, case-sensitive search of the inspector list; it expects _staticElements to be
	/// assigned.
	/// </summary>
	bool IsStatic(string pElementName)
	{
		
		for(int i=0; i != _staticElements.Length; i++)
		{
			if(pElementName == _staticElements[i])
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Creates one element at the given pose and routes it. The bear id only records the bear's
	/// pose on the controller, crates go through AddCrate, and everything else becomes a controller
	/// prop. It returns null for unknown names, skipped static elements on restart, or failed
	/// creation.
	/// </summary>
	GameObject AddElement(string pEditorPrefabName, Vector3 pPosition, Vector3 pRotation,BELVONIATag pTag)
	{
		GameObject elementToAdd = null;
		Vector3 rotation = pRotation;
		Vector3 position = pPosition;
		BELVONIATag tag = pTag;
		
		// create the prefab and add as child
		if(_editorPrefabMappings.ContainsKey(pEditorPrefabName))
		{
			
			string prefabName = _editorPrefabMappings[pEditorPrefabName];
			// The static check uses the mapped prefab name, not the editor name.
			bool isStatic = IsStatic(prefabName);
			
			// only do this if this is the first load->avoid object creation
			if(!RESTART_STATUS||!isStatic)
			{
				elementToAdd =  CreateItemWithEditorName(pEditorPrefabName);
				if(elementToAdd != null)
				{
					elementToAdd.transform.position = position;
					elementToAdd.transform.rotation = Quaternion.Euler(rotation);
					
					if(pEditorPrefabName != "arctic_bear_editor_pf")
					{
						if(pEditorPrefabName == "pb_editor_crate_pf")
						{
							AddCrate(elementToAdd, tag,isStatic);	
						}
						else
						{
							if(controller)
							{
								controller.AddProp(elementToAdd,isStatic);
							}
						}
					}
					else
					{
						controller.BearPosition = position;
						controller.BearRotation = Quaternion.Euler(rotation);
					}
					
				}
				else
				{
					// The bear's pose is recorded even when the bear object could not be created.
					if(pEditorPrefabName == "arctic_bear_editor_pf")
					{
						controller.BearPosition = position;
						controller.BearRotation = Quaternion.Euler(rotation);
					}
				}
					
			}
		}
		else
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("Prefab name not found in editor prefabs: \"" + pEditorPrefabName + "\"");
			}
		}
		
		return elementToAdd;
	}
	
	/// <summary>
	/// Asks CollectedCrateManager whether crate number _crateId belongs in the level. If it does
	/// not, the crate is still kept 10% of the time and destroyed otherwise.
	/// </summary>
	void AddCrate(GameObject obj, BELVONIATag objectTag, bool pStatic)
	{
		_crateId++;
		
		var shouldUseCrate = CollectedCrateManager.ShouldAddCrateToLevel(_crateId);
		
		if (shouldUseCrate) 
		{
		CollectedCrateManager.AddCrateToLevel(obj,_crateId);
		if(controller)
		{
			controller.AddProp(obj,pStatic);
		}
		
		SetCrateInfo(obj,objectTag);
		}

		else // check to see if should destroy
		{
		

				var diceRoller = _random;
				// Next(0, 100) gives 0..99, so values 0–89 (90 outcomes) destroy the crate and
				// 90–99 (10 outcomes) keep it as a plain prop.
				var randomInt = diceRoller.Next(0,100);

				shouldUseCrate = randomInt < 90;

				if (shouldUseCrate) 
				{
				Destroy(obj);
				}
				else
				{
					if(controller)
					{
						controller.AddProp(obj,pStatic);
					}

					SetCrateInfo(obj,objectTag);
				}

					}

		
		
	}
	
	/// <summary>
	/// Copies per-crate settings from the element's crate parameters child onto its
	/// CrateProperties. Objects without that component are left untouched.
	/// </summary>
	void SetCrateInfo(GameObject obj, BELVONIATag objectTag)
	{
		if(_xmlversion == "1")
		{
			if(obj.GetComponent<CrateProperties>() != null)
			{
				
				CrateProperties crate = obj.GetComponent<CrateProperties>();
				
				BELVONIATag crateParamtersTag = objectTag.Children[LevelXMLDefinitions.CRATE_PARAMETERS_TAG];
				crate.UseBoostPreferences = System.Boolean.Parse(crateParamtersTag.Attributes[LevelXMLDefinitions.USE_BOOST_PREFS_TAG]);
				
				crate.UseProbability = System.Boolean.Parse(crateParamtersTag.Attributes[LevelXMLDefinitions.USE_APPAREANCE_PROB_TAG]);
				
				
				crate.Probability = crateParamtersTag.GetStringAttribute(LevelXMLDefinitions.PROBABILITY_VALUE_TAG);		
				
				if(crateParamtersTag.ChildrenList.ContainsKey(LevelXMLDefinitions.BOOST_TAG))
				{
					List<BELVONIATag> boostTags = crateParamtersTag.ChildrenList[LevelXMLDefinitions.BOOST_TAG];
					
					foreach(BELVONIATag boostTag in boostTags)
					{
						
						string name = boostTag.GetStringAttribute(LevelXMLDefinitions.NAME_TAG);
						string valString = boostTag.GetStringAttribute(LevelXMLDefinitions.VALUE_TAG);
						
						object val = null;
						if(!string.IsNullOrEmpty(name))
						{
							
							
							// The exact strings "True" and "False" become booleans. Any other
							// value, including "true", is stored as null under its name.
							if(valString.Equals("True"))
							{
								
								val = true;
							}
							else
							
							if(valString.Equals("False"))
							{
								
								val = false;
							}
							
							// A repeated boost name on the same crate makes ParameterValues.Add
							// throw if it is a Dictionary.
							crate.ParameterValues.Add(name,val);
						}
						
					}
				}
			}
				
				
		}
		else
		{
			// for version 2
			if(obj.GetComponent<CrateProperties>() != null)
			{
				
				CrateProperties crate = obj.GetComponent<CrateProperties>();
				
				BELVONIATag crateParamtersTag = objectTag.Children[LevelXMLDefinitions.CRATE_PARAMETERS];
				crate.UseBoostPreferences = System.Boolean.Parse(crateParamtersTag.Attributes[LevelXMLDefinitions.USE_BOOST_PREFS]);
				
				crate.UseProbability = System.Boolean.Parse(crateParamtersTag.Attributes[LevelXMLDefinitions.USE_APAREANCE_PROB]);
				
				
				crate.Probability = crateParamtersTag.GetStringAttribute(LevelXMLDefinitions.PROBABILITY_VALUE);		
				
				if(crateParamtersTag.ChildrenList.ContainsKey(LevelXMLDefinitions.BOOST))
				{
					List<BELVONIATag> boostTags = crateParamtersTag.ChildrenList[LevelXMLDefinitions.BOOST];
					
					foreach(BELVONIATag boostTag in boostTags)
					{
						
						string name = boostTag.GetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER);
						string valString = boostTag.GetStringAttribute(LevelXMLDefinitions.VALUE_PARAMETER);
						
						object val = null;
						if(!string.IsNullOrEmpty(name))
						{
							
							
							if(valString.Equals("True"))
							{
								
								val = true;
							}
							else
							
							if(valString.Equals("False"))
							{
								
								val = false;
							}
							
							crate.ParameterValues.Add(name,val);
						}
						
					}
				}
			}
			
		}

    }
	 
	/// <summary>
	/// Creates the terrain, paints its vertex colors and scatters rocks on rock-colored vertices.
	/// Here the static check uses the editor name from the XML, whereas AddElement checks the
	/// mapped prefab name.
	/// </summary>
	void InitializeTerrain(string pTerrainName, Color[] pTerrainColors)
	{
		// init terrain
		bool isStatic = IsStatic(pTerrainName);
		
		// only do this if this is the first load->avoid object creation
		if(!RESTART_STATUS || !isStatic)
		{
			
			GameObject terrain = CreateItemWithEditorName(pTerrainName);
			MeshFilter terrainMeshFilter = null;
			if(terrain)
			{
				terrainMeshFilter = terrain.GetComponent<MeshFilter>();
			}
			else
			{
				if(LogManager.AllowsLog())
				{
					Debug.LogError("No terrain is initialized. ");
				}
				return;
			}
			
			// Colors are written to the shared mesh, so every object using this mesh gets them.
			Mesh terrainMesh = terrainMeshFilter.sharedMesh;
			
			
			Vector3[] vertices = terrainMesh.vertices;
			// Colors apply only when there is exactly one per vertex; on a mismatch no colors are
			// set and no rocks are placed.
			if(vertices.Length == pTerrainColors.Length)
			{
				terrainMesh.colors = pTerrainColors;
				for(int i = 0; i != pTerrainColors.Length ;i ++ )
				{
					if(FrictionController.IsRockTerrain(pTerrainColors[i]))
					{
						// Two rocks per rock vertex, each placed within 5 units of it, flattened
						// onto y = 0, given a random yaw and a random uniform scale from 0 to 1.5.
						for(int j = 0; j != 2 ; j++)
						{
							if(terrainRocks)
							{
								GameObject rock =(GameObject) Instantiate(terrainRocks);
								rock.transform.position = vertices[i] + UnityEngine.Random.insideUnitSphere*5;
								rock.transform.position = new Vector3(rock.transform.position.x,0,rock.transform.position.z);
								rock.transform.rotation = Quaternion.Euler(0,UnityEngine.Random.Range(0.0f,360.0f),0);
								float scale = UnityEngine.Random.Range(0f,1.5f);
								rock.transform.localScale = new Vector3(scale,scale,scale);
								rock.transform.parent = controller.rocksParent;
							}
						}
						
						
					}
				}
			}
			else
			{
				if(LogManager.AllowsLog())
				{
					Debug.LogWarning("The vertices array's length doesn't match with the colors array's");
				}
			}
			
			// set colliders to false so when it gets static baths it does not throw the error
			foreach(Transform child in terrain.transform)
			{
				if(child.gameObject.collider != null)
				{
					child.gameObject.collider.isTrigger = false;
				}
			}
	
			// Batches the rocks just parented, which is why this runs after the scatter loop.
			StaticBatchingUtility.Combine(controller.rocksParent.gameObject);
			// assign it to the editor controller
			controller.LevelTerrain = terrain;
		}
		
	}
	
	/// <summary>
	/// Marks the editor as entered from the preview and switches to the level editor scene by name.
	/// </summary>
	void OnBackButtonClick(FPLUIButton sender)
	{
		LevelEditor.LoadedFromPreviewScene = true;
		Application.LoadLevel("pb_level_editor_window_scene");

	}
	#endregion

}

/// <summary>
/// Per-level arcade settings; a new instance allows two shots.
/// </summary>
public class ArcadeLevelProperties
{
	
	#region Constructors
	
	public ArcadeLevelProperties ()
	{
	}
	
	#endregion
	
	public int NumberOfShoots = 2;
}
