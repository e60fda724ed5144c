/*
 * Saves and loads editor levels and reusable object groups as FPLXML documents built from
 * BELVONIATag trees, and rebuilds the editor scene from a loaded level. Saving walks the scene
 * objects through BuildXML4, which writes map elements, groups, camera fly-over points, level
 * parameters, scoring rows, global crate settings and a sparse terrain color block, and then
 * writes the document to disk. Loading runs LoadFile, then ReadXml(string), then ReadXml(FPLXML).
 * The reader picks the current or the legacy tag layout, pushes settings straight into the level
 * editor's popups, and parks elements, groups, fly-over points, camera and colors in fields.
 * BuildWorld then clears the scene and turns those fields into instantiated objects, so the
 * controllers given to SetLevelControllers or LoadFile must be set before any load. Group files
 * follow a shorter path through SaveGroup, LoadGroup, ReadGroupXml and ConstructPrefabGroup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

using UnityEngine;

/// <summary>
/// Class <c>CommandController</c> represents the Application Controller that recieves save or load commands
/// and commands the GUI based on the current state.
/// </summary>

public class CommandController {

    /// <summary>
    /// Written into the map tag of every saved document. ReadXml resets it to "2" or "1", depending
    /// on whether the loaded map tag carries a version attribute, and BuildWorld parses it to pick
    /// the tag names that FileVersionHelper reports.
    /// </summary>
    private string                      _xmlversion                 = "2";
    /// <summary>
    /// The fly-over duration as loaded from file.
    /// </summary>
    private string                      _flyPathDuration            = "0";
    /// <summary>
    /// The "current" (or most recently loaded) map name.
    /// </summary>

    private string                      _currentMapName             = string.Empty;
    /// <summary>
    /// The currently loaded environment name.
    /// </summary>
    private string                      _currentEvironment          = string.Empty;

    /// <summary>
    /// The level editor controller.
    /// </summary>
    public LevelEditor                  _levelEditor;

    /// <summary>
    /// Text input field for the number of shots.
    /// </summary>
    public FPLUITextInput               _numberOfShots;
    /// <summary>
    /// String input field for the file/level name.
    /// </summary>
    public FPLUITextInput               _mapNameUI;

    /// <summary>
    /// The map elements read from the loaded level.
    /// </summary>
    public List<BELVONIATag>                 _elementsInfo;

    /// <summary>
    /// The groups read from the loaded level.
    /// </summary>
    public List<BELVONIATag>                 _groupElementsInfo;

    /// <summary>
    /// The camera fly-over points read from the loaded level.
    /// </summary>
    public List<BELVONIATag>                 _fliyingCameraPointsInfo;

    /// <summary>
    /// The currently loaded items.
    /// </summary>
    private ItemsController             _itemsController;
    
	/// <summary>
    /// The document representing the group we are constructing.
    /// </summary>
    private FPLXML                      _xmlFPLGroupDoc;

    /// <summary>
    /// The XML representation of the level being loaded.
    /// </summary>
    private FPLXML                      _loadingXML;
    /// <summary>
    /// The XML representation of the group being loaded.
    /// </summary>
    private FPLXML                      _loadingGroupXML;

    /// <summary>
    /// List of the game objects (transform data) in the world, selected, or otherwise.
    /// </summary>
    private List<GameObject>            _mapObjects;

    // Private vars that shouldn't affect/be saved as part of the XML.
    private PaintController             _paintController;

    /// <summary>
    /// Owns the camera fly-over path. ExtractFlyPathInfo adds nodes under its camera path and
    /// CleanWorld destroys them, so it has to be set before a level with fly-over points is loaded.
    /// </summary>
    private SplineRootController        _splineRootController;

    // NOTE: The following fields are the temporary holding variables to save the loaded attribute values
    // until all the loading is finished.

    /// <summary>
    /// Temporary storage for the camera position value as loaded from file.
    /// </summary>
    private Vector3                     _camera3DPosition;

    /// <summary>
    /// Temporary storage for the camera's orthgraphic zoom (size) value as loaded from file.
    /// </summary>
    private string                      _camera3DZoom;

    /// <summary>
    /// Temporary storage for the terrain texture color values as loaded from file.
    /// </summary>
    private Color[]                     _mapColorsArray;

    /// <summary>
    /// Map colors stored as a unrolled array, vs. the potentially multi-dimensional array implied by the
    /// terrain information. Think of this as the flat representation of what the image being edited may look
    /// like.
    /// </summary>
    private Color[]                     _savedColors;
    
	/// <summary>
    /// Temporary helper object that provides a version-independent view of the file's tag names.
    /// </summary>
    private FileVersionHelper           _fvHelper;

   
    /// <summary>
    /// Obtain or set the current <c>CommandController</c>'s level editor.
    /// </summary>
    public LevelEditor LevelEditorControler {
        get {
            return _levelEditor;
        }

        set {
            _levelEditor = value;
        }
    }

    /// <summary>
    /// Obtain or set the map colors for the terrain texture, as a flat array representation of the image.
    /// </summary>
    public Color[] MapColorsArray {
        // This is the same array that SaveFile overwrites with the terrain colors it is given.
        // BuildXML4 reads it to find the default color and the sparse list of other colors.
        get {
            return _mapColorsArray;
        }

        set {
            _mapColorsArray = value;
        }
    }

    /// <summary>
    /// Obtain or set the current map name.
    /// </summary>
    public string CurrentMapName {
        get {
            return _currentMapName;
        }

        set {
            _currentMapName = value;
        }
    }

    /// <summary>
    /// Constructor for the <c>CommandController</c>. The level editor is taken from the given input object.
    /// </summary>
	/// <param name="pController">The input object</param>
    public CommandController(LevelEditor pController) {
        // Only the level editor is set here. The items, paint and spline controllers stay null
        // until SetLevelControllers or LoadFile supplies them (LoadGroup supplies only the items
        // controller and editor), and BuildWorld dereferences them.
        _levelEditor    = pController;

        // this represents our top-level document, which is generated for each map.
        _xmlFPLGroupDoc = new FPLXML();
        // ReadXml(string) replaces _loadingXML on every file load, and each BuilGroupdXML call
        // replaces _xmlFPLGroupDoc, so these instances matter only until the first load or group
        // save.
        _loadingXML     = new FPLXML();
    }

    /// <summary>
    /// Setter for the different controllers on which the CommandController operates.
    /// </summary>
	/// <param name="pItemsControler">The input items (shooters) controller.</param>
	/// <param name="pLevelEditor">New editor.</param>
	/// <param name="pPaintController">New paint (terrain painting) controller.</param>
	/// <param name="pSplineRootController">New spline (trendy flyover) cotroller.</param>
    public void SetLevelControllers(ItemsController pItemsControler,
                                    LevelEditor pLevelEditor,
                                    PaintController pPaintController,
                                    SplineRootController pSplineRootController) {
        // Each controller is replaced only when its argument is non-null. A null argument keeps
        // whatever was set before and, in debug builds with logging allowed, logs a warning
        // instead of throwing.
        if (pItemsControler != null) {
            _itemsController = pItemsControler;
        } else {
            /* This method is public, so the input may be null.
             * ------------------------------------------------------------------------- */
            if (Debug.isDebugBuild && LogManager.AllowsLog()) {
                Debug.LogWarning("CommandController: The received items controller is null");
            }
        }
    
        if (pLevelEditor != null) {
            _levelEditor = pLevelEditor;
        } else if (Debug.isDebugBuild && LogManager.AllowsLog()) {
                Debug.LogWarning("CommandController: The level editor is null");
        }
        
        if (pPaintController != null) {
            _paintController = pPaintController;
        } else {
            if (Debug.isDebugBuild && LogManager.AllowsLog()) {
                Debug.LogWarning("CommandController: The received paint controller is null");
            }
        }
        
        if (pSplineRootController != null) {
            _splineRootController = pSplineRootController;
        } else {
            if (Debug.isDebugBuild && LogManager.AllowsLog()) {
                Debug.LogWarning("CommandController: The received spline controller is null");
            }
        }

    }

    /// <summary>
    /// Load a level from the specified path.
    /// </summary>
	/// <param name="pItemsControler">Items controller</param>
	/// <param name="pLevelEditor">Level editor object</param>
	/// <param name="pPath">File path to load from.</param>
	/// <param name="pPaintController">Current painting controller</param>
	/// <param name="pSplineRootController">Level's flyover controller object.</param>
    public void LoadFile(ItemsController pItemsControler,
                         LevelEditor pLevelEditor,
                         string pPath,
                         PaintController pPaintController,
                         SplineRootController pSplineRootController)
    {
        string          path        = pPath;
        
        // Unlike SetLevelControllers, these assignments take the arguments as given, nulls
        // included, so every controller that BuildWorld uses must be passed in here.
        _itemsController    = pItemsControler;
        _levelEditor        = pLevelEditor;
        _paintController    = pPaintController;
        _splineRootController = pSplineRootController;
        // Parses the file, fills the holding fields and rebuilds the scene through BuildWorld in
        // one call. Parameter, scoring and global crate settings are written into the editor as
        // they are read, before the scene is rebuilt.
        ReadXml(path);
    }

    /// <summary>
    /// Given the set of game objects that represent instances of shooters in the world, build a valid XML
    /// document for serialization to the target file system. NOTE: The terrain colors is a (flattened) array
    /// of color values of the terrain itself.
    /// </summary>
    public void SaveFile(List<GameObject> pGameObjects,         // all the game objects that make up the world
                         string pPath,                          // target file name to write to
                         string pNameFile,                      // name of this level, which defaults to the
                                                                // file name.
                         Color[] pTerrainMeshColors,            // an unrolled (flattened) array on the terrain
                         Dictionary<string, object> parameters, // Globl level parameters
                         Dictionary<string, object> scoringInfo,// UI Scoring information for this level.
                         Dictionary<string, object> scoringValues,  // Known scoring values for this level.
                         GameObject pCameraPath,// the camera path object in the editor
                         float pFlypathDuration // duration of the camera fly-over.
                         )
    {
        string          path            = pPath;
        string          nameFile        = pNameFile;
        
        // Stored in the field because BuildXML4 reads the colors from _mapColorsArray rather than
        // from a parameter. The same array is then visible through MapColorsArray.
        _mapColorsArray = pTerrainMeshColors;
        
        // pNameFile goes into the level's name attribute. pPath only decides where the document is
        // written.
        FPLXML generatedXML = BuildXML4(nameFile, pGameObjects, parameters, scoringInfo, scoringValues,
                                        pCameraPath, pFlypathDuration);
        // Formatting.None writes the XML without indentation.
        generatedXML.SaveToFile(path, Formatting.None);
    }


    /// <summary>
    /// Load a group from the specified paths.
    /// </summary>
	/// <param name="pPathG">File path to load from.</param>
	/// <param name="pPathP">File path to load from.</param>
	/// <param name="pItemsControler">Items controller</param>
	/// <param name="pLevelEditor">Level editor object</param>
    public void LoadGroup(string pPathG, string pPathP, 
                          ItemsController pItemsControler, LevelEditor pLevelEditor) 
    {
        _itemsController    = pItemsControler;
        _levelEditor        = pLevelEditor;
        
        string pathG = pPathG;
        string pathP = pPathP;
        
        // Every *.grp file in the group directory becomes an EditorItem in the "Groups" category.
        // A missing directory makes GetFiles throw DirectoryNotFoundException before any item is
        // added.
        DirectoryInfo    dir        = new DirectoryInfo(pathG);
        FileInfo[]       info       = dir.GetFiles("*.grp");
        List<EditorItem> editorItem = new List<EditorItem>();

        for (int i = 0; i < info.Length; i++) {
            editorItem.Add(ReadGroupXmlProperties(info[i].FullName, false));
        }
        // This call is made even when no group files were found, in which case it receives an
        // empty list.
        pItemsControler.AddCategoryAndItems("Groups", editorItem);

        DirectoryInfo    dirP        = new DirectoryInfo(pathP);
        FileInfo[]       infoP       = dirP.GetFiles("*.grp");
        List<EditorItem> editorItemP = new List<EditorItem>();

        for (int i = 0; i < infoP.Length; i++) {
            editorItemP.Add(ReadGroupXmlProperties(infoP[i].FullName, false));
            // Each pin-directory file is read again with isPinGroup true, and that pin-flavoured
            // item is appended to ItemInfo["Pin"]. This relies on ItemInfo already holding a "Pin"
            // entry.
            _itemsController.ItemInfo["Pin"].Add(ReadGroupXmlProperties(infoP[i].FullName, true));
        }
    }

    /// <summary>
    /// Saves the group to the specified path.
    /// </summary>
	/// <param name="pGameObjects">P game objects.</param>
	/// <param name="pPath">P path.</param>
	/// <param name="pNameFile">P name file.</param>
    public void SaveGroup(List<GameObject> pGameObjects, string pPath, string pNameFile) {
        string          path            = pPath;
        string          nameFile        = pNameFile;
        
        // Only building, writing and registering the group are guarded. An exception there is
        // logged when logging is allowed, and the method still goes on to rebuild the group from
        // pPath below.
        try {
            // Is group all pins? if so, we will add it to the Pin collection.
            bool isPin = BuilGroupdXML(nameFile, pGameObjects);

            // The file must be written before the next steps, because ReadGroupXmlProperties and
            // ReadGroupXml both load the group back from pPath rather than from memory.
            _xmlFPLGroupDoc.SaveToFile(path);

            // An all-pin group is listed under "Pin" and anything else under "Groups". The same
            // flag picks the property name and the category string in ReadGroupXmlProperties.
            string collectionKey = isPin ? "Pin" : "Groups";
            _itemsController.ItemInfo[collectionKey].Add(ReadGroupXmlProperties(path, isPin));
        } catch (Exception e) {
            if (LogManager.AllowsLog()) {
                Debug.LogWarning(e.Message);
            }
        }

        // The editor's MakeSelectedGroup runs first. ReadGroupXml then instantiates a group object
        // from the saved file with GroupProperties set to CurrentGroupId, and only afterwards is
        // the id advanced, so each saved group takes a distinct number.
        _levelEditor.MakeSelectedGroup();
        ReadGroupXml(path, _levelEditor.itemsTool.CurrentGroupId);

        _levelEditor.itemsTool.CurrentGroupId++;
    }

    /// <summary>
    /// Builds part of the current group XML data file by appending a <group name="name"> element to the
    /// group document.
    /// </summary>
	/// <param name="pGroupName">Full name of the grouping file, including directory and file name.</param>
	/// <param name="pGameObjects">The List of game objects in the world that make up a group.</param>
    /// <returns><c>true</c> if all the objects of the group are pins, false otherwise.</returns>
    private bool BuilGroupdXML(string pGroupName, List<GameObject> pGameObjects) {
        // Starts true and is cleared by the first object whose name differs from the pin prefab
        // clone name. An empty list therefore counts as a pin group.
        bool isPin = true;
        BELVONIATag group = new BELVONIATag("group");
        group.Attributes["name"] = pGroupName;

        BELVONIATag _elementsGroupTag = new BELVONIATag("elements");
        List<BELVONIATag> elementsGroupList = new List<BELVONIATag>();

        for (int i = 0; i < pGameObjects.Count; i++) {
            BELVONIATag mapElementGroup = new BELVONIATag("map_element");
            
            // The element id is the object's name minus its last seven characters, which drops the
            // "(Clone)" suffix Unity gives instantiated objects, so "pb_pin_prefab_1_pf(Clone)"
            // becomes "pb_pin_prefab_1_pf". Unlike level saves, the id is not passed through
            // LevelDictionaryHelper. A name shorter than seven characters makes Remove throw
            // ArgumentOutOfRangeException.
            mapElementGroup.Attributes["element_id"] = 
                pGameObjects[i].name.Remove(pGameObjects[i].name.Length - 7);
            // Rotation is the Euler form of the world rotation and position is the world position.
            // Both are formatted with VectorHelper so that GetVectorAttribute can parse them back
            // when the group is loaded.
            mapElementGroup.SetStringAttribute("rotation",
                VectorHelper.VectorToString(pGameObjects[i].transform.rotation.eulerAngles));

            mapElementGroup.SetStringAttribute("position",
                VectorHelper.VectorToString(pGameObjects[i].transform.position));

            elementsGroupList.Add(mapElementGroup);

            // The comparison is an exact, case-sensitive match on the clone name. Any other
            // object, including another pin variant, makes the group a normal one.
            if (pGameObjects[i].name != "pb_pin_prefab_1_pf(Clone)")
            {
                isPin = false;
            }
        }
        // Children are stored as one list keyed by tag name. The group tag then holds a single
        // elements child with every member in list order.
        _elementsGroupTag.ChildrenList["map_element"] = elementsGroupList;
        group.AddChild(_elementsGroupTag);

        // Each group is written into a fresh document, so a save holds only the group built here.
        _xmlFPLGroupDoc = new FPLXML();
        _xmlFPLGroupDoc.AddChild(group);

        return isPin;
    }

    /// <summary>
    /// BuildXML4 returns an FPLXML object that represents a list of game objects with
    /// their transform info, i.e. position and rotation.
    /// </summary>
	/// <param name="mapName">Target (XML, file write) name <c>String</c> form</param>
	/// <param name="pGameObjects">P game objects.</param>
	/// <param name="parameters">P parameters.</param>
	/// <param name="scoringInfo">Scoring info.</param>
	/// <param name="scoringVales">Scoring vales.</param>
	/// <param name="pCameraFlyPath">P camera fly path.</param>
	/// <param name="pFlyPathDuration">P fly path duration.</param>
    public FPLXML BuildXML4(string mapName, List<GameObject> pGameObjects, Dictionary<string, object> parameters,
                            Dictionary<string, object> scoringInfo, Dictionary<string, object> scoringVales,
                            GameObject pCameraFlyPath, float pFlyPathDuration)
    {
        // Builds a map tag that holds one level tag. The level's attributes carry the name,
        // environment, terrain, editor version and camera. Its children are, in order, elements,
        // groups, fly-over path, parameters, scoring, global crate settings and terrain colors.
        FPLXML fplMap4          = new FPLXML();
        BELVONIATag map4             = new BELVONIATag(LevelXMLDefinitions.MAP);
        map4.Attributes[LevelXMLDefinitions.XML_VERSION] = _xmlversion;

        // Set level details.
        BELVONIATag level            = new BELVONIATag(LevelXMLDefinitions.LEVEL);
        level.Attributes[LevelXMLDefinitions.NAME_PARAMETER]            = mapName;
        level.Attributes[LevelXMLDefinitions.EVIRONMENT_ID]             = _levelEditor.CurrentEvironment;
        level.Attributes[LevelXMLDefinitions.TERRAIN]                   = _levelEditor.currentTerrain.name;
        level.Attributes[LevelXMLDefinitions.EDITOR_VERSION]            = _levelEditor.editorVersion.text;
        
        BELVONIATag mapInfo          = new BELVONIATag(LevelXMLDefinitions.MAP_INFO_COLORS);
        
        Dictionary<Color, int> colorCount = new Dictionary<Color, int>();
        // This initial default is used only when there are no colors. Otherwise it is replaced by
        // the most frequent color in _mapColorsArray.
        Color defaultColor       = new Color(0.00f, 0.00f, 1.00f, 0.00f);
        
        int maxColorAppeared    = 0;
        if (_mapColorsArray != null) {
            for (int i = 0; i < _mapColorsArray.Length; i++) {
                if (colorCount.ContainsKey(_mapColorsArray[i])) {
                    colorCount[_mapColorsArray[i]]++;
                } else {
                    colorCount.Add(_mapColorsArray[i], 1);
                }
                
                // Finds the most frequent color in one pass. A color replaces the default only
                // when its count rises strictly above the best so far, so ties keep the color that
                // reached that count first. For [A, B, B, A], A leads at 1, B takes over at 2, and
                // A's second hit only ties, so B is the default.
                if (colorCount[_mapColorsArray[i]] > maxColorAppeared) {
                    defaultColor        = _mapColorsArray[i];
                    maxColorAppeared    = colorCount[_mapColorsArray[i]];
                }
            }
        }
        // The second pass lists every pixel that differs from the default, keeping its index in
        // the flat array. Color.Equals compares all four channels exactly, so a color that differs
        // in any single float is stored separately.
        List<BELVONIATag> nondefaultColorsChildren       = new List<BELVONIATag>();
        if (_mapColorsArray != null) {
            for (int i = 0; i < _mapColorsArray.Length; i++) {
                if (_mapColorsArray[i].Equals(defaultColor) == false) {
                    BELVONIATag colorData    = new BELVONIATag(LevelXMLDefinitions.COLOR);
                    colorData.SetIntAttribute(LevelXMLDefinitions.INDEX, i);
                    colorData.SetColorAttribute(LevelXMLDefinitions.COLOR_INFO, _mapColorsArray[i]);
                    nondefaultColorsChildren.Add(colorData);
                }
            }
        }
        
    
        // Only the two counts, the default color and the Base64 block go into the document. The
        // COLOR tags built above are never attached; they only stage the entries for the binary
        // writer.
        mapInfo.SetIntAttribute(LevelXMLDefinitions.NON_DEFAULT_COLORS, nondefaultColorsChildren.Count);
        mapInfo.SetIntAttribute(LevelXMLDefinitions.TOTAL_COLORS, 
                                _mapColorsArray == null ? 0 : _mapColorsArray.Length);
        mapInfo.SetColorAttribute(LevelXMLDefinitions.DEFAULT_COLOR, defaultColor);
        
        /* Save the non-default colors as Base64 encoded binary data. */
        MemoryStream ms           = new MemoryStream();
        // Each entry is written as a 4-byte int index followed by four 4-byte floats r, g, b and
        // a, which makes 20 bytes in BinaryWriter's little-endian layout. ReadXml divides the
        // decoded length by 20 to count the entries. Two non-default pixels give 40 bytes and a
        // 56-character Base64 string.
        BinaryWriter writer       = new BinaryWriter(ms);
        
        
        foreach (BELVONIATag color in nondefaultColorsChildren) {
            int index           = color.GetIntAttribute(LevelXMLDefinitions.INDEX);
            // The color is read back from the tag rather than from _mapColorsArray, so the binary
            // holds what the tag's attribute form yields. defaultColor is passed only as the
            // fallback argument.
            Color binaryColor   = color.GetColorAttribute(LevelXMLDefinitions.COLOR_INFO, defaultColor);
            
            writer.Write(index);
            writer.Write(binaryColor.r);
            writer.Write(binaryColor.g);
            writer.Write(binaryColor.b);
            writer.Write(binaryColor.a);
        }   
        
        byte[] binaryColors         = ms.ToArray();
        string base64EncodedColor   = Convert.ToBase64String(binaryColors);
        
        mapInfo.SetStringAttribute(LevelXMLDefinitions.COLOR_INFO, base64EncodedColor);
        
        // Use floating point camera object for cross-platform consistency. They are saved as absolute camera
        // position.
        float x             = LevelEditor._camera3d.transform.position.x;
        float y             = LevelEditor._camera3d.transform.position.y;
        float z             = LevelEditor._camera3d.transform.position.z;
        
        // The position is written with VectorHelper, like the element positions, and
        // GetVectorAttribute parses it back.
        level.Attributes[LevelXMLDefinitions.CAMERA_3D_POSITION]      = VectorHelper.VectorToString(new Vector3(x, y, z));
        // orthographicSize is written with ToString and read back with float.Parse in BuildWorld.
        // Both use the current culture, so the value round-trips when the editor saves and loads
        // under the same culture settings.
        level.Attributes[LevelXMLDefinitions.CAMERA_3D_ZOOM]          = LevelEditor._camera3d.orthographicSize.ToString();

        BELVONIATag elements             = new BELVONIATag(LevelXMLDefinitions.ELEMENTS);
        BELVONIATag groups               = new BELVONIATag(LevelXMLDefinitions.GROUPS);

        List<BELVONIATag> mapElements    = new List<BELVONIATag>();
        List<BELVONIATag> groupChildren  = new List<BELVONIATag>();

        // Save all game objects contained under the map element, normal or grouped.
        for (int i = 0; i < pGameObjects.Count; i++) {
            // The MapElement component, not the object's name, decides whether an object is saved
            // as a single element or as a group container.
            if (pGameObjects[i].GetComponent<MapElement>() != null) {
                BELVONIATag mapElement   = new BELVONIATag(LevelXMLDefinitions.MAP_ELEMENT);
                // Level files store the dictionary key for the prefab name (the name minus the
                // seven-character "(Clone)" suffix), and BuildWorld maps it back with
                // GetPrefabNameForKey.
                mapElement.Attributes[LevelXMLDefinitions.ELEMENT_ID] = 
                    LevelDictionaryHelper.GetKeyForPrefabName(pGameObjects[i].name.Remove(pGameObjects[i].name.Length - 7));
                mapElement.SetStringAttribute(LevelXMLDefinitions.ROTATION_PARAMETER,
                    VectorHelper.VectorToString(pGameObjects[i].transform.rotation.eulerAngles));

                mapElement.SetStringAttribute(LevelXMLDefinitions.POSITION_PARAMETER,
                    VectorHelper.VectorToString(pGameObjects[i].transform.position));

                // Crate settings are saved only for objects whose name is exactly the crate clone
                // name and that carry CrateProperties. The child tag holds the probability, two
                // flags and one BOOST entry per local parameter, which ExtractCrateProperties
                // reads back.
                if (pGameObjects[i].name == "pb_editor_crate_pf(Clone)" &&
                    pGameObjects[i].GetComponent<CrateProperties>() != null)
                {
                    CrateProperties crateProperties = pGameObjects[i].GetComponent<CrateProperties>();
                    BELVONIATag probability              = new BELVONIATag(LevelXMLDefinitions.CAMERA_POINT);

                    probability.Attributes[LevelXMLDefinitions.PROBABILITY_VALUE] =
                        crateProperties.probability;
                    probability.Attributes[LevelXMLDefinitions.USE_APAREANCE_PROB] =
                        crateProperties.UseProbability.ToString();

                    probability.Attributes[LevelXMLDefinitions.USE_BOOST_PREFS] =
                        crateProperties.UseBoostPreferences.ToString();

                    List<BELVONIATag> booleanParameters          = new List<BELVONIATag>();

                    //Local Parameters
                    foreach (KeyValuePair<string, object> boolPair in crateProperties.ParameterValues)
                    {
                        BELVONIATag booleanRender                = new BELVONIATag(LevelXMLDefinitions.BOOST);

                        booleanRender.SetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER,
                                                         boolPair.Key.ToString());

                        // Values are saved with ToString, so booleans become "True" or "False",
                        // which are the exact strings ExtractCrateProperties turns back into
                        // bools.
                        booleanRender.SetStringAttribute(LevelXMLDefinitions.VALUE_PARAMETER,
                                                         boolPair.Value.ToString());

                        booleanParameters.Add(booleanRender);
                    }

                    probability.ChildrenList[LevelXMLDefinitions.BOOST] = booleanParameters;

                    mapElement.AddChild(probability);
                }

                mapElements.Add(mapElement);
            } else {
                // Otherwise the object is saved as a group of map elements.

                BELVONIATag groupsTag            = new BELVONIATag(LevelXMLDefinitions.GROUPS);
                // The group name is the object's name minus "(Clone)". ExtractGroupInfo and
                // ConstructPrefabGroup add the suffix back when they name loaded groups.
                groupsTag.Attributes[LevelXMLDefinitions.NAME_PARAMETER] = 
                    pGameObjects[i].name.Remove(pGameObjects[i].name.Length - 7);

                // time to add group id attribute
                GroupProperties groupProperties         = pGameObjects[i].GetComponent<GroupProperties>();
                if (groupProperties != null) {
                    // The "gi" attribute is written only when GroupProperties exists. When it is
                    // missing, ExtractGroupInfo falls back to a running seed id.
                    groupsTag.SetIntAttribute("gi", groupProperties.GroupId);
                }

                List<BELVONIATag> groupChildrenL             = new List<BELVONIATag>();

                // Only direct children are visited, and only those with MapElement are saved.
                // Deeper descendants and children without the component are left out of the file.
                foreach (Transform child in pGameObjects[i].transform) {
                    MapElement mapElement               = child.gameObject.GetComponent<MapElement>();

                    if (mapElement != null) {
                        BELVONIATag groupMapElement          = new BELVONIATag(LevelXMLDefinitions.GROUP_MAP_ELEMENT);

                        // Ids are cut by suffix. A name containing "(Clone)" loses its last seven
                        // characters; otherwise a name containing "_base" loses its last five. A
                        // name with neither suffix gets no element id attribute at all.
                        if (child.name.Contains("(Clone)")) {
                            groupMapElement.Attributes[LevelXMLDefinitions.ELEMENT_ID] =
                                LevelDictionaryHelper.GetKeyForPrefabName(child.name.Remove(child.name.Length - 7));
                        } else if (child.name.Contains("_base")) {
                            groupMapElement.Attributes[LevelXMLDefinitions.ELEMENT_ID] = 
                                LevelDictionaryHelper.GetKeyForPrefabName(child.name.Remove(child.name.Length - 5));
                        }


                        // Members are stored with their world rotation and world position, the
                        // same space in which ExtractGroupInfo instantiates them before
                        // re-centring the group.
                        groupMapElement.SetStringAttribute(LevelXMLDefinitions.ROTATION_PARAMETER,
                                                           VectorHelper.VectorToString(child.transform.rotation.eulerAngles));

                        groupMapElement.SetStringAttribute(LevelXMLDefinitions.POSITION_PARAMETER,
                                                           VectorHelper.VectorToString(child.transform.position));

                        groupChildrenL.Add(groupMapElement);
                    }
                }

                // Group members sit under the MAP_ELEMENT key of their group tag, while the group
                // tags themselves sit under GROUPS in the groups block. ReadXml's current-layout
                // branch reads the group tags back from that GROUPS key.
                groupsTag.ChildrenList[LevelXMLDefinitions.MAP_ELEMENT]     = groupChildrenL;
                groupChildren.Add(groupsTag);
            }
        }
        groups.ChildrenList[LevelXMLDefinitions.GROUPS] = groupChildren;
        elements.ChildrenList[LevelXMLDefinitions.MAP_ELEMENT]              = mapElements;

        // And now for the camera fly-over path.
        BELVONIATag cameraFlayPath           = new BELVONIATag(LevelXMLDefinitions.FLY_OVER_PATH);
        // The duration is saved as a culture-formatted string and read back with float.Parse in
        // ExtractFlyPathInfo.
        cameraFlayPath.Attributes[LevelXMLDefinitions.DURATION]             = pFlyPathDuration.ToString();

        List<BELVONIATag> cameraPath         = new List<BELVONIATag>();
        
        // Each direct child of the fly path object becomes one camera point, in child order, and
        // ExtractFlyPathInfo re-creates the spline nodes in that same order. The element id is the
        // dictionary key of the child's name minus "(Clone)".
        for (int i = 0; i != pCameraFlyPath.transform.childCount; i++) {
            BELVONIATag cameraPoint                                              = new BELVONIATag(LevelXMLDefinitions.CAMERA_POINT);
            cameraPoint.Attributes[LevelXMLDefinitions.ELEMENT_ID]          = LevelDictionaryHelper.GetKeyForPrefabName(
                pCameraFlyPath.transform.GetChild(i).name.Remove(pCameraFlyPath.transform.GetChild(i).name.Length - 7));
            cameraPoint.SetStringAttribute(LevelXMLDefinitions.ROTATION_PARAMETER,
                                           VectorHelper.VectorToString(pCameraFlyPath.transform.GetChild(i).transform.rotation.eulerAngles));
            cameraPoint.SetStringAttribute(LevelXMLDefinitions.POSITION_PARAMETER,
                                           VectorHelper.VectorToString(pCameraFlyPath.transform.GetChild(i).transform.position));
            cameraPath.Add(cameraPoint);
        }
        
        cameraFlayPath.ChildrenList[LevelXMLDefinitions.CAMERA_POINT] = cameraPath;

        //global crate paremeters
        BELVONIATag globalCrateBoost         = new BELVONIATag(LevelXMLDefinitions.GLOBAL_CRATE_PARAMETER);
        // Global crate settings come from the level editor. The BOOST list mirrors
        // GlobalCheckboxes in index order, which ReadXml relies on when it writes the values back
        // by position.
        globalCrateBoost.Attributes[LevelXMLDefinitions.PROBABILITY_VALUE]      =
            _levelEditor.ApareanceProbability.ToString();
        globalCrateBoost.Attributes[LevelXMLDefinitions.USE_APAREANCE_PROB]     =
            _levelEditor.UseApareanceProb.ToString();
        globalCrateBoost.Attributes[LevelXMLDefinitions.USE_BOOST_PREFS]        =
            _levelEditor.UseBoostPreferences.ToString();

        List<BELVONIATag> globalBoolPair                 = new List<BELVONIATag>();
        for (int i = 0; i != _levelEditor.GlobalCheckboxes.Count; i++) {
            BELVONIATag globalBoolTag                    = new BELVONIATag(LevelXMLDefinitions.BOOST);
            globalBoolTag.SetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER,
                                             _levelEditor.GlobalCheckboxes[i].Attributes[LevelXMLDefinitions.NAME_TAG]);
            globalBoolTag.SetStringAttribute(LevelXMLDefinitions.VALUE_PARAMETER,
                                             _levelEditor.GlobalCheckboxes[i].Attributes[LevelXMLDefinitions.DEFAULT_VALUE]);

            globalBoolPair.Add(globalBoolTag);
        }
        globalCrateBoost.ChildrenList[LevelXMLDefinitions.BOOST]    = globalBoolPair;


        BELVONIATag position                 = new BELVONIATag(LevelXMLDefinitions.POSITION_PARAMETER);
        List<BELVONIATag> parameterOne       = new List<BELVONIATag>();

        // Level parameters are saved as name/value pairs. Four friction names are swapped for
        // colour-channel names on save and swapped back on load, so IceFriction is written as
        // RedFriction and read back as IceFriction.
        foreach (KeyValuePair<string, object> pair in parameters) {
            BELVONIATag parameterTwo         = new BELVONIATag(LevelXMLDefinitions.POSITION_PARAMETER);
            
            if (pair.Key.ToString() == "IceFriction") {
                parameterTwo.SetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER, "RedFriction");
            } else if (pair.Key.ToString() == "CrackedFriction") {
                parameterTwo.SetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER, "GreenFriction");
            } else if (pair.Key.ToString() == "SnowFriction") {
                parameterTwo.SetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER, "BlueFriction");
            } else if (pair.Key.ToString() == "RocksFriction") {
                parameterTwo.SetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER, "AlphaFriction");
            } else {
                parameterTwo.SetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER, pair.Key);
            }
            // Values go through ToString, so bools become "True" or "False". ReadXml turns those
            // back into bools and keeps every other value as a string.
            parameterTwo.SetStringAttribute(LevelXMLDefinitions.VALUE_PARAMETER, pair.Value.ToString());
            parameterOne.Add(parameterTwo);
        }
        position.ChildrenList[LevelXMLDefinitions.POSITION_PARAMETER]       = parameterOne;

        BELVONIATag score                    = new BELVONIATag(LevelXMLDefinitions.SCORING_TAG_NAME);
        List<BELVONIATag> scoringMode        = new List<BELVONIATag>();
        // hackId counts the scoringInfo entries from 1 in the dictionary's enumeration order. The
        // first three entries become scoring rows, and entries from the fourth on only feed
        // minPins.
        int hackId                      = 1;
        int minPins                     = -1;
        foreach (KeyValuePair<string, object> pair in scoringInfo)
        {
            // Because of short-circuit evaluation, scoringVales is looked up only from the fourth
            // entry on. Each such entry overwrites minPins, so the last one wins, and a value that
            // does not parse as an int resets it to -1 (TryParse alone would leave 0). With four
            // entries whose fourth value is "5", minPins ends as 5.
            if (hackId >= 4 && !int.TryParse(scoringVales[pair.Key].ToString(), out minPins)) {
                minPins         = -1;
            }
            hackId++;
        }
        
        hackId                          = 1;
        foreach (KeyValuePair<string, object> pair in scoringInfo) {
            BELVONIATag position2            = new BELVONIATag(LevelXMLDefinitions.POSITION_PARAMETER);
            // Rows 1 to 3 get a SCORING_ID equal to their position, ACTIVATED set to "True", the
            // value from scoringVales and the same copy of minPins, with the key saved as the UI
            // name. scoringVales must hold every scoringInfo key that reaches these lookups.
            if (hackId < 4) {
                position2.SetStringAttribute(LevelXMLDefinitions.SCORING_ID, hackId.ToString());
                position2.SetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER,
                                             LevelXMLDefinitions.SCORING_MAX_SCORE_THRESHOLD_NAME);
                position2.SetStringAttribute(LevelXMLDefinitions.UI_NAME_PARAMETER, pair.Key);
                position2.SetStringAttribute(LevelXMLDefinitions.ACTIVATED, "True");
                position2.SetStringAttribute(LevelXMLDefinitions.VALUE_PARAMETER, 
                                             scoringVales[pair.Key].ToString());
                position2.SetIntAttribute(LevelXMLDefinitions.MINIMUM_PINS_FOR_STAR_PARAMETER, minPins);
                
                // The max-shots row also records the ids of the other two rows through SetIdReqs;
                // for example, the row in position 2 gets "1,3".
                if (pair.Key.ToString() == LevelXMLDefinitions.MAX_SHOTS_THRESHOLD_NAME) {
                    position2.SetStringAttribute(LevelXMLDefinitions.MAX_SHOTS_REQUIRED_IDS_NAME, SetIdReqs(hackId));
                }
                scoringMode.Add(position2);
            }
            hackId++;
        }

        score.ChildrenList[LevelXMLDefinitions.SCORING_TAG_NAME]    = scoringMode;

        // This append order fixes the order of the level's children in the saved file.
        level.AddChild(elements);
        level.AddChild(groups);
        level.AddChild(cameraFlayPath);
        level.AddChild(position);
        level.AddChild(score);
        level.AddChild(globalCrateBoost);
        level.AddChild(mapInfo);
        
        map4.AddChild(level);
        fplMap4.AddChild(map4);
        return fplMap4;


    }

    /// <summary>
    /// Sets the identifier both ids required.
    /// </summary>
	/// <param name="pId">P identifier.</param>
    private string SetIdReqs(int pId){
        string reqIds               = string.Empty;
        // Returns the other two of the ids 1 to 3: 1 gives "2,3", 2 gives "1,3", any other
        // non-zero id gives "1,2", and 0 gives an empty string.
        if (pId != 0) {
            if (pId == 1) {
                reqIds              = "2,3";
            }
            else if(pId == 2) {
                reqIds              = "1,3";
            }
            else {
                reqIds              = "1,2";
            }
        }
        
        return reqIds;
    }



    /// <summary>
    /// Reads XML from a previously constructed document.
    /// </summary>
	/// <param name="document">Document.</param>
    public void ReadXml(FPLXML document) {
        // The level editor, items, paint and spline controllers must already be set. Parameters
        // are written into the editor's popups during parsing, and BuildWorld uses the controllers
        // at the end. A map tag with a version attribute is read with the current tag names; any
        // other map tag is read with the legacy names.
        BELVONIATag map4                                         = document.Children[LevelXMLDefinitions.MAP];

        // The presence of the attribute, not its value, selects this branch.
        if (map4.Attributes.ContainsKey(LevelXMLDefinitions.XML_VERSION)) {
            _xmlversion                                     = "2";
            BELVONIATag level                                    = map4.Children[LevelXMLDefinitions.LEVEL];

            _currentMapName                                 = level.GetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER);
            _currentEvironment                              = level.GetStringAttribute(LevelXMLDefinitions.ELEMENT_ID);

            if (level.Attributes.ContainsKey(LevelXMLDefinitions.TERRAIN)) {
                _levelEditor.SetTerrain(level.GetStringAttribute(LevelXMLDefinitions.TERRAIN), string.Empty);
            }

            // Each optional block defaults to a new empty tag, so a missing block falls through to
            // the empty lists created below.
            BELVONIATag _elementsInfoTag                         = new BELVONIATag();
            if (level.Children.ContainsKey(LevelXMLDefinitions.ELEMENTS)) {
                _elementsInfoTag                            = level.Children[LevelXMLDefinitions.ELEMENTS];
            }


            BELVONIATag groupElementsTag                         = new BELVONIATag();
            if (level.Children.ContainsKey(LevelXMLDefinitions.GROUPS)) {
                groupElementsTag                            = level.Children[LevelXMLDefinitions.GROUPS];
            }

            _groupElementsInfo                              = new List<BELVONIATag>();
            if (groupElementsTag.ChildrenList.ContainsKey(LevelXMLDefinitions.GROUPS)) {
                _groupElementsInfo                          = 
                    groupElementsTag.ChildrenList[LevelXMLDefinitions.GROUPS];
            }


            BELVONIATag flyoverTag                               = new BELVONIATag();
            if (level.Children.ContainsKey(LevelXMLDefinitions.FLY_OVER_PATH)) {
                flyoverTag                                  = level.Children[LevelXMLDefinitions.FLY_OVER_PATH];
            }

            _fliyingCameraPointsInfo                        = new List<BELVONIATag>();
            if (flyoverTag.ChildrenList.ContainsKey(LevelXMLDefinitions.CAMERA_POINT)) {
                _fliyingCameraPointsInfo                    =
                    flyoverTag.ChildrenList[LevelXMLDefinitions.CAMERA_POINT];
            }

            _elementsInfo                                   = new List<BELVONIATag>();
            if (_elementsInfoTag.ChildrenList.ContainsKey(LevelXMLDefinitions.MAP_ELEMENT)) {
                _elementsInfo                               = _elementsInfoTag.ChildrenList[LevelXMLDefinitions.MAP_ELEMENT];
            }
            _flyPathDuration                                = flyoverTag.Attributes[LevelXMLDefinitions.DURATION];


            // Camera position and zoom are only held here. BuildWorld applies them after the scene
            // objects exist.
            _camera3DPosition                               =
                level.GetVectorAttribute(LevelXMLDefinitions.CAMERA_3D_POSITION, Vector3.zero);

            _camera3DZoom                                   = 
                level.GetStringAttribute(LevelXMLDefinitions.CAMERA_3D_ZOOM);


            // Parameters are copied straight into the parameter popup, overwriting any value of
            // the same name already there. Entries with an empty name are skipped.
            if (level.Children.ContainsKey(LevelXMLDefinitions.POSITION_PARAMETER)) {
                BELVONIATag parameterBlock                       = level.Children[LevelXMLDefinitions.POSITION_PARAMETER];
                if (parameterBlock.Children.Count > 0) {
                    List<BELVONIATag> parameters                 =
                        parameterBlock.ChildrenList[LevelXMLDefinitions.POSITION_PARAMETER];
                    foreach (BELVONIATag parameter in parameters) {
                        string name             = parameter.GetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER);
                        string value            = parameter.GetStringAttribute(LevelXMLDefinitions.VALUE_PARAMETER);
                        object value2 = null;

                        if (!string.IsNullOrEmpty(name)) {

                            // Only the exact strings "True" and "False" become bools; lowercase or
                            // any other text is kept as a string.
                            if (value.Equals("True")) {
                                value2                  = true;
                            } else if (value.Equals("False")) {
                                value2                  = false;
                            } else {
                                value2                  = value;
                            }

                            //hack to allow for legacy data (i.e. level named "friction" and saved before I added the others)
                            if (name == "RedFriction") {
                                name = "IceFriction";
                            } else if (name == "GreenFriction") {
                                name = "CrackedFriction";
                            } else if (name == "BlueFriction") {
                                name = "SnowFriction";
                            } else if (name == "AlphaFriction") {
                                name = "RocksFriction";
                            }

                            _levelEditor.changeParametersPopup.ParameterValues[name] = value2;
                        }
                    }      
                }
            }

            // A row with a UI name is stored under that name in both popup dictionaries.
            // ScoringInfo gets true or false when ACTIVATED says so (rows written by BuildXML4
            // always say "True"), and ScoringValues gets the raw value. A row with no UI name but
            // with a minimum-pins value is keyed by that value string instead.
            if (level.Children.ContainsKey(LevelXMLDefinitions.SCORING_TAG_NAME)) {
                BELVONIATag scoreBlock                           = level.Children[LevelXMLDefinitions.SCORING_TAG_NAME];
                if (scoreBlock.Children.Count > 0) {
                    List<BELVONIATag> scores                     =
                        scoreBlock.ChildrenList[LevelXMLDefinitions.SCORING_TAG_NAME];
                    string minPins                          = string.Empty;
                    foreach (BELVONIATag score in scores) {
                        string name                         = score.GetStringAttribute(LevelXMLDefinitions.UI_NAME_PARAMETER);
                        // minPins is overwritten by every row, so after the loop it holds the last
                        // row's value. BuildXML4 writes the same value on every row.
                        minPins                             = score.GetStringAttribute(LevelXMLDefinitions.MINIMUM_PINS_FOR_STAR_PARAMETER);
                        string value                        = score.GetStringAttribute(LevelXMLDefinitions.ACTIVATED);
                        string value2                       = score.GetStringAttribute(LevelXMLDefinitions.VALUE_PARAMETER);
                        object value3 = null;

                        if (!string.IsNullOrEmpty(name)){

                            if (value.Equals("True")) {
                                value3                      = true;
                            } else if (value.Equals("False")) {
                                value3                      = false;
                            } else {
                                value3                      = value2;
                            }

                            _levelEditor.changePinsPopup.ScoringInfo [name] = value3;
                            _levelEditor.changePinsPopup.ScoringValues [name] = value2;
                        }
                        else if(!string.IsNullOrEmpty(minPins)){
                            value3                          = value2;
                            _levelEditor.changePinsPopup.ScoringInfo [minPins] = value3;
                            _levelEditor.changePinsPopup.ScoringValues [minPins] = value2;  
                        }
                    }
                    // The minimum-pins editor entry is set after all rows, marked true and given
                    // the last row's string, which is empty if that row had none.
                    _levelEditor.changePinsPopup.ScoringInfo [LevelXMLDefinitions.MINIMUM_PINS_FOR_STAR_EDITOR_PARAMETER] = true;
                    _levelEditor.changePinsPopup.ScoringValues [LevelXMLDefinitions.MINIMUM_PINS_FOR_STAR_EDITOR_PARAMETER] = minPins;
                }
            }

            // The global crate flags must be parseable booleans. Boolean.Parse accepts "True" or
            // "False" in any case and throws FormatException on any other text.
            if (level.Children.ContainsKey(LevelXMLDefinitions.GLOBAL_CRATE_PARAMETER)) {
                BELVONIATag globalElements                       = level.Children[LevelXMLDefinitions.GLOBAL_CRATE_PARAMETER];
                _levelEditor.UseBoostPreferences            = Boolean.Parse(globalElements.Attributes[LevelXMLDefinitions.USE_BOOST_PREFS]);
                _levelEditor.UseApareanceProb               = Boolean.Parse(globalElements.Attributes[LevelXMLDefinitions.USE_APAREANCE_PROB]);
                _levelEditor.ApareanceProbability           = globalElements.Attributes[LevelXMLDefinitions.PROBABILITY_VALUE];

                if (globalElements.Children.Count > 0) {
                    List<BELVONIATag> booleans                   = 
                        globalElements.ChildrenList[LevelXMLDefinitions.BOOST];
                    // Named boosts are written back by position: the n-th named entry updates
                    // GlobalCheckboxes[n]. The file order must therefore match the editor's
                    // checkbox order, and more named entries than checkboxes would run past the
                    // list.
                    int count                               = 0;
                    foreach (BELVONIATag boolPair in booleans) {
                        string name                         = boolPair.GetStringAttribute(LevelXMLDefinitions.NAME_PARAMETER);
                        string value2                       = boolPair.GetStringAttribute(LevelXMLDefinitions.VALUE_PARAMETER) ;
                        object value = null;
                        if (!string.IsNullOrEmpty(name)) {

                            // Lowercase forms are accepted here as well. The chosen object is
                            // turned back into text with ToString, so "true" is stored as "True".
                            if (value2.Equals("True") || value2.Equals("true")) {
                                value                       = true;
                            } else if (value2.Equals("False") || value2.Equals("false")) {
                                value                       = false;
                            } else {
                                value                       = value2;
                            }

                            _levelEditor.GlobalCheckboxes[count].Attributes [LevelXMLDefinitions.DEFAULT_VALUE]
                                = value.ToString();
                            count++;
                        }
                    }
                }
            }

            BELVONIATag mapInfo                                  = new BELVONIATag();
            if (level.Children.ContainsKey(LevelXMLDefinitions.MAP_INFO_COLORS)) {
                mapInfo                                     = level.Children[LevelXMLDefinitions.MAP_INFO_COLORS];
            }

            // Without a color block, blue is the default color and the total comes from whatever
            // GetIntAttribute yields for the missing attribute. Every slot starts as the default
            // until the stored entries overwrite it.
            Color defaultColor                              = mapInfo.GetColorAttribute(LevelXMLDefinitions.DEFAULT_COLOR, Color.blue);
            int     arrayLen                                = mapInfo.GetIntAttribute(LevelXMLDefinitions.TOTAL_COLORS);

            _savedColors                                    = new Color[arrayLen];
            for (int i = 0; i != _savedColors.Length; i++) {
                _savedColors[i]                             = defaultColor;
            }

            string encodedColors                            = mapInfo.GetStringAttribute(LevelXMLDefinitions.COLOR_INFO);

            if (!string.IsNullOrEmpty(encodedColors)) {
                byte[] binaryWriterOutput                   = Convert.FromBase64String(encodedColors);

                // Each entry is 20 bytes (an int index plus four floats), matching BuildXML4's
                // writer, and trailing bytes short of a full entry are ignored. A 60-byte block
                // holds three entries.
                int numberOfEntries                         = binaryWriterOutput.Length / 20;
                BinaryReader reader                         = new BinaryReader(new MemoryStream(binaryWriterOutput));
                int elemPointer                             = 0;

                for (int i = 0; i != numberOfEntries; i++) {
                    int index                               = reader.ReadInt32();
                    float r                                 = reader.ReadSingle();
                    float g                                 = reader.ReadSingle();
                    float b                                 = reader.ReadSingle();
                    float a                                 = reader.ReadSingle();

                    Color newColor                          = new Color(r, g, b, a);
                    elemPointer++;

                    // Indices outside 0 to arrayLen-1 are reported and dropped, so a color block
                    // from a larger terrain cannot write past the array.
                    if (index < _savedColors.Length && index >= 0) {
                        _savedColors[index]                 = newColor;
                    } else {
                        PolarBowlerUtils.PrintWarning("Bad index found on binary data: " + index);
                    }
                }
            }

        } else {
            // Legacy layout: it follows the same steps as above with the older tag names. Scoring
            // rows here carry no minimum-pins value, and the color array length comes from the
            // size attribute.
            _xmlversion                         = "1";
            BELVONIATag mapTag                       = map4.Children[LevelXMLDefinitions.LEVEL_TAG];
            _currentMapName                     = mapTag.GetStringAttribute(LevelXMLDefinitions.NAME_TAG);
            _currentEvironment                  = mapTag.GetStringAttribute(LevelXMLDefinitions.EVIRONMENT_ID_TAG);

            if (mapTag.Attributes.ContainsKey(LevelXMLDefinitions.TERRAIN_TAG)) {
                _levelEditor.SetTerrain(mapTag.GetStringAttribute(LevelXMLDefinitions.TERRAIN_TAG), string.Empty);
            }

        
            BELVONIATag _elementsInfoTag             = new BELVONIATag();
            if (mapTag.Children.ContainsKey(LevelXMLDefinitions.ELEMENTS_TAG)) {
                _elementsInfoTag                = mapTag.Children[LevelXMLDefinitions.ELEMENTS_TAG];
            }


            BELVONIATag groupElementsTag             = new BELVONIATag();
            if (mapTag.Children.ContainsKey(LevelXMLDefinitions.GROUPS_TAG)) {
                groupElementsTag                = mapTag.Children[LevelXMLDefinitions.GROUPS_TAG];
            }

            _groupElementsInfo                  = new List<BELVONIATag>();
            if (groupElementsTag.ChildrenList.ContainsKey(LevelXMLDefinitions.GROUP_TAG)) {
                _groupElementsInfo              = 
                    groupElementsTag.ChildrenList[LevelXMLDefinitions.GROUP_TAG];
            }

            BELVONIATag flyoverTag                   = new BELVONIATag();
            if (mapTag.Children.ContainsKey(LevelXMLDefinitions.FLY_OVER_PATH_TAG)) {
                flyoverTag                      = mapTag.Children[LevelXMLDefinitions.FLY_OVER_PATH_TAG];
            }

            _fliyingCameraPointsInfo            = new List<BELVONIATag>();
            if (flyoverTag.ChildrenList.ContainsKey(LevelXMLDefinitions.CAMERA_POINT_TAG)) {
                _fliyingCameraPointsInfo        =
                    flyoverTag.ChildrenList[LevelXMLDefinitions.CAMERA_POINT_TAG];
            }

            _elementsInfo                       = new List<BELVONIATag>();
            if (_elementsInfoTag.ChildrenList.ContainsKey(LevelXMLDefinitions.MAP_ELEMENT_TAG)) {
                _elementsInfo                   = _elementsInfoTag.ChildrenList[LevelXMLDefinitions.MAP_ELEMENT_TAG];
            }
            _flyPathDuration                    = flyoverTag.Attributes[LevelXMLDefinitions.DURATION_TAG];

            _camera3DPosition                   =
                mapTag.GetVectorAttribute(LevelXMLDefinitions.CAMERA_3D_POSITION_TAG, Vector3.zero);

            _camera3DZoom                       = 
                mapTag.GetStringAttribute(LevelXMLDefinitions.CAMERA_3D_ZOOM_TAG);


            if (mapTag.Children.ContainsKey(LevelXMLDefinitions.PARAMETERS_TAG)) {
                BELVONIATag parameterBlock           = mapTag.Children[LevelXMLDefinitions.PARAMETERS_TAG];

                if (parameterBlock.Children.Count > 0) {
                    List<BELVONIATag> parameters     =
                        parameterBlock.ChildrenList[LevelXMLDefinitions.PARAMETER_TAG];
                    foreach (BELVONIATag parameter in parameters) {
                        string name             = parameter.GetStringAttribute(LevelXMLDefinitions.NAME_TAG);
                        string value            = parameter.GetStringAttribute(LevelXMLDefinitions.VALUE_TAG);
                        object value2           = null;

                        if (!string.IsNullOrEmpty(name)) {
                            if (value.Equals("True")) {
                                value2              = true;
                            }
                            else if (value.Equals("False")) {
                                value2              = false;
                            }
                            else {
                                value2              = value;
                            }

                            //hack to allow for legacy data (i.e. level named "friction" and saved before I added the others)
                            if (name == "RedFriction") {
                                name = "IceFriction";
                            } else if (name == "GreenFriction") {
                                name = "CrackedFriction";
                            } else if (name == "BlueFriction") {
                                name = "SnowFriction";
                            } else if (name == "AlphaFriction") {
                                name = "RocksFriction";
                            }

                            _levelEditor.changeParametersPopup.ParameterValues[name] = value2;
                        }
                    }      
                }
            }

            if (mapTag.Children.ContainsKey(LevelXMLDefinitions.SCORING_TAG)) {
                BELVONIATag scoreBlock                   = mapTag.Children[LevelXMLDefinitions.SCORING_TAG];
                if (scoreBlock.Children.Count > 0) {
                    List<BELVONIATag> scores             =
                        scoreBlock.ChildrenList[LevelXMLDefinitions.SCORE_TAG];
                    foreach (BELVONIATag score in scores) {
                        string name                 = score.GetStringAttribute(LevelXMLDefinitions.UI_NAME_TAG);
                        string activated            = score.GetStringAttribute(LevelXMLDefinitions.ACTIVATED_TAG);
                        string value                = score.GetStringAttribute(LevelXMLDefinitions.VALUE_TAG);
                        object value2 = null;

                        if (!string.IsNullOrEmpty(name)){

                            if (activated.Equals("True")) {
                                value2              = true;
                            } else if (activated.Equals("False")) {
                                value2              = false;
                            } else {
                                value2              = value;
                            }

                            // Legacy scoring rows have no minimum-pins handling, so no editor
                            // entry for it is set on this path.
                            _levelEditor.changePinsPopup.ScoringInfo [name] = value2;
                            _levelEditor.changePinsPopup.ScoringValues [name] = value;
                        }
                    }
                }
            }

            if (mapTag.Children.ContainsKey(LevelXMLDefinitions.GLOBAL_CRATE_PARAMETERS_TAG)) {

                BELVONIATag globalElements               = mapTag.Children[LevelXMLDefinitions.GLOBAL_CRATE_PARAMETERS_TAG];
                _levelEditor.UseBoostPreferences    = Boolean.Parse(globalElements.Attributes[LevelXMLDefinitions.USE_BOOST_PREFS_TAG]);
                _levelEditor.UseApareanceProb       = Boolean.Parse(globalElements.Attributes[LevelXMLDefinitions.USE_APPAREANCE_PROB_TAG]);
                _levelEditor.ApareanceProbability   = globalElements.Attributes[LevelXMLDefinitions.PROBABILITY_VALUE_TAG];

                if (globalElements.Children.Count > 0) {
                    List<BELVONIATag> booleans           = 
                        globalElements.ChildrenList[LevelXMLDefinitions.BOOST_TAG];
                    int count                       = 0;
                    foreach (BELVONIATag boolPair in booleans) {
                        string name                 = boolPair.GetStringAttribute(LevelXMLDefinitions.NAME_TAG);
                        string value2               = boolPair.GetStringAttribute(LevelXMLDefinitions.VALUE_TAG) ;
                        object value                = null;
                        if (!string.IsNullOrEmpty(name)) {

                            if (value2.Equals("True") || value2.Equals("true")) {
                                value               = true;
                            } else if (value2.Equals("False") || value2.Equals("false")) {
                                value               = false;
                            } else {
                                value               = value2;
                            }

                            // Uses the same positional write-back as the current layout, so the
                            // legacy boost order must match GlobalCheckboxes.
                            _levelEditor.GlobalCheckboxes[count].Attributes [LevelXMLDefinitions.DEFAULT_VALUE]
                                = value.ToString();
                            count++;
                        }
                    }
                }
            }

            BELVONIATag mapInfo                          = new BELVONIATag();
            if (mapTag.Children.ContainsKey(LevelXMLDefinitions.MAP_INFO_COLORS_TAG)) {
                mapInfo                             = mapTag.Children[LevelXMLDefinitions.MAP_INFO_COLORS_TAG];
            }

            Color defaultColor                      = mapInfo.GetColorAttribute(LevelXMLDefinitions.DEFAULT_COLOR_TAG, Color.blue);
            // This is the legacy counterpart of TOTAL_COLORS. The binary entries that follow use
            // the same 20-byte format.
            int arrayLen                            = mapInfo.GetIntAttribute(LevelXMLDefinitions.SIZE_TAG);


            _savedColors                            = new Color[arrayLen];
            for (int i = 0; i != _savedColors.Length; i++) {
                _savedColors[i]                     = defaultColor;
            }

            string encodedColors                    = mapInfo.GetStringAttribute(LevelXMLDefinitions.COLOR_INFO_TAG);

            if (!string.IsNullOrEmpty(encodedColors)) {
                byte[] binaryWriterOutput           = Convert.FromBase64String(encodedColors);

                int numberOfEntries                 = binaryWriterOutput.Length / 20;
                BinaryReader reader                 = new BinaryReader(new MemoryStream(binaryWriterOutput));
                int elemPointer                     = 0;

                for (int i = 0; i != numberOfEntries; i++) {
                    int index                       = reader.ReadInt32();
                    float r                         = reader.ReadSingle();
                    float g                         = reader.ReadSingle();
                    float b                         = reader.ReadSingle();
                    float a                         = reader.ReadSingle();

                    Color newColor                  = new Color(r, g, b, a);
                    elemPointer++;

                    if (index < _savedColors.Length && index >= 0) {
                        _savedColors[index]         = newColor;
                    } else {
                        PolarBowlerUtils.PrintWarning("Bad index found on binary data: " + index);
                    }
                }
            }
        }

        // Runs for both layouts once every holding field is filled. The scene is rebuilt from
        // those fields, not from the document.
        BuildWorld();
    }

    /// <summary>
    /// Reads XML from a specified file.
    /// </summary>
	/// <param name="pPath">Parameters path</param>
    private void ReadXml(string pPath) {
        // Each load gets a new document, kept in _loadingXML. The public overload does the parsing
        // and the scene rebuild.
        _loadingXML             = new FPLXML();
        _loadingXML.LoadFromFile(pPath);
        
        ReadXml(_loadingXML);
    }

    
    /// <summary>
    /// Reads the group xml.
    /// </summary>
	/// <param name="pPath">Path to the group file</param>
	/// <param name="groupId">Group identifier.</param>
    private void ReadGroupXml(string pPath, int groupId = -1) 
    {
        // Loads a group file into a local document, takes the group's name and its member list
        // (empty if the elements block is missing), and hands both to ConstructPrefabGroup. The
        // default id of -1 builds the group without GroupProperties.
        FPLXML loadingXML           = new FPLXML();
        loadingXML.LoadFromFile(pPath);
        
        BELVONIATag group                = loadingXML.Children[LevelXMLDefinitions.GROUP_TAG];
        string nameGroup            = group.Attributes[LevelXMLDefinitions.NAME_TAG];

        BELVONIATag groupElements        = new BELVONIATag();
        if (group.Children.ContainsKey(LevelXMLDefinitions.ELEMENTS_TAG)) {
           groupElements            = group.Children[LevelXMLDefinitions.ELEMENTS_TAG];
        }
        List<BELVONIATag> groupElementsInfo      = new List<BELVONIATag>();
        if (groupElements.ChildrenList.ContainsKey(LevelXMLDefinitions.MAP_ELEMENT_TAG)) {
            groupElementsInfo               = groupElements.ChildrenList[LevelXMLDefinitions.MAP_ELEMENT_TAG];
        }


        ConstructPrefabGroup(nameGroup, groupElementsInfo, groupId);                      
    }

    /// <summary>
    /// Reads the group xml properties.
    /// </summary>
	/// <param name="pPath">P path.</param>
	/// <param name="isPinGroup">If set to <c>true</c> is pin group.</param>
    private EditorItem ReadGroupXmlProperties(string pPath, bool isPinGroup) 
    {
        // Reads only the group's name from the file. The item's path is the file path, and the pin
        // flag picks both the property name and the category string "17" or "18". _loadingGroupXML
        // is replaced on every call.
        _loadingGroupXML            = new FPLXML();
        _loadingGroupXML.LoadFromFile(pPath);
        BELVONIATag group                = _loadingGroupXML.Children[LevelXMLDefinitions.GROUP_TAG];

        string nameGroup            = group.Attributes[LevelXMLDefinitions.NAME_TAG];
        string propertyName         = isPinGroup ? LevelXMLDefinitions.PIN_CATEGORY_TAG : LevelXMLDefinitions.GROUPS_CATEGORY_TAG;
        string category             = isPinGroup ? "17" : "18";
        EditorItem item             = new EditorItem(nameGroup, pPath, propertyName, null, category, -1);
        return item;
    }

    /// <summary>
    /// Determines if is a crate the specified gameObject.
    /// </summary>
	/// <param name="gameObject">The game object as parsed.</param>
    private bool IsACrate(GameObject gameObject)
    {
        // This is an exact, case-sensitive match on the crate clone name. A null object is not a
        // crate.
        if (gameObject != null)
        {
            return gameObject.name.Equals("pb_editor_crate_pf(Clone)");
        }

        return false;
    }

   
    private void ExtractCrateProperties(BELVONIATag crateTag, CrateProperties properties)
    {
        // Copies a loaded crate's settings onto its CrateProperties component. It does nothing
        // unless BuildWorld has created _fvHelper, the component exists (Unity's bool conversion
        // is false for a missing or destroyed component) and the element tag has the crate
        // parameter child.
        if (_fvHelper != null && properties && crateTag.Children.ContainsKey(_fvHelper.CrateParamsTag))
        {
            BELVONIATag crateParameters                  = crateTag.Children[_fvHelper.CrateParamsTag];
            properties.UseBoostPreferences          = crateParameters.GetBoolAttribute(_fvHelper.BoostPrefsTag);
            properties.UseProbability               = crateParameters.GetBoolAttribute(_fvHelper.ProbabilityTag);
            properties.Probability                  = crateParameters.GetStringAttribute(_fvHelper.ProbValueTag);

            if(crateParameters.Children.Count > 0)
            {
                List<BELVONIATag> booleans               = crateParameters.ChildrenList[_fvHelper.BoostTag];
                foreach (BELVONIATag boolPair in booleans)
                {
                    string name                     = boolPair.GetStringAttribute(_fvHelper.NameTag);
                    string value2                   = boolPair.GetStringAttribute(_fvHelper.ValueTag);
                    object value                    = null;
                    if (!string.IsNullOrEmpty(name))
                    {

                        // Only the exact strings "True" and "False" become bools; any other text
                        // is added under its name with a null value.
                        if (value2.Equals("True"))
                        {
                            value                   = true;
                        }
                        else if (value2.Equals("False"))
                        {
                            value                   = false;
                        }

                        properties.ParameterValues.Add(name, value);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Utility method that accounts for the fact that the camera fly-by path can be built from a number of
    /// elements. Caller should have already ensured norm 'n stuff.
    /// </summary>
    private void ExtractFlyPathInfo() {
        GameObject go = null;

        if (_fliyingCameraPointsInfo != null && _fvHelper != null) {
        
            // One camera model is instantiated per saved point, in file order, at the point's
            // stored world position and rotation. Each is parented under the spline's camera path
            // and appended to _nodes.
            for (int i = 0; i < _fliyingCameraPointsInfo.Count; i++) {
                Vector3 position            = _fliyingCameraPointsInfo[i].GetVectorAttribute(_fvHelper.PositionTag, Vector3.zero);
                
                Vector3 rotation            = _fliyingCameraPointsInfo[i].GetVectorAttribute(_fvHelper.RotationTag, Vector3.zero);
                go                          = UnityEngine.Object.Instantiate(_itemsController.cameraModel, position, Quaternion.Euler(rotation)) as GameObject;
                
                go.transform.parent         = _splineRootController.cameraPath.transform;
                
                _splineRootController._nodes.Add(go);
            }
            
            // Once all nodes exist, the line gets one vertex per point, the spline root is
            // regenerated and the node counter is set to the point count.
            _splineRootController._newLine.SetVertexCount(_fliyingCameraPointsInfo.Count);
            _splineRootController.generateSplineRoot();
            _splineRootController.setNodeCounter(_fliyingCameraPointsInfo.Count);
            // float.Parse uses the current culture, matching the ToString used when saving. An
            // empty or malformed duration throws FormatException.
            _splineRootController.FlyPathDuration   = float.Parse(_flyPathDuration);
            _splineRootController.managePathShowing(false);
            
        }
    }


    /// <summary>
    /// Computes the centroid of the specified object's children.
    /// </summary>
    private Vector3 ComputeCentroid(GameObject pObject) {
        Vector3 centroid = Vector3.zero;

        // The result is the average of the direct children's world positions, and the early return
        // avoids dividing by zero for a childless object. Children at (0,0,0) and (2,0,4) give
        // (1,0,2).
        if (pObject.transform.childCount == 0) {
            return centroid;
        }

        foreach (Transform child in pObject.transform) {
            centroid += child.position;
        }

        return centroid /  pObject.transform.childCount;
    }

    /// <summary>
    /// Reassigns the group's state to a good known set of vectors. When we load a group XML file, the position
    /// of group was occassionally messed up and will be re-done live here.
    /// </summary>
    private void ReassignGroupPositionWithCentroid(GameObject groupObject, Vector3 centroid) {
        // The children are collected first because the transform's child list changes once they
        // are detached.
        List<GameObject> children = new List<GameObject>();

        // Save all the children frist
        foreach (Transform child in groupObject.transform) {
            children.Add(child.gameObject);
        }

        // Detaching before the move keeps the children where they are, since moving a parent with
        // children attached would carry them along. Re-parenting through transform.parent keeps
        // each child's world position, so only the group's origin changes.
        groupObject.transform.DetachChildren();
        groupObject.transform.position = centroid;

        foreach (GameObject child in children) {
            child.transform.parent  = groupObject.transform;
        }

    }

    /// <summary>
    /// Extracts the group info and assigns (re)creates groups as represented in from the loaded document and
    /// the in-memory data structures.
    /// </summary>
    private void ExtractGroupInfo() {
        if (_groupElementsInfo != null && _fvHelper != null) {
            bool isGaragePin                        = true;
            // This is the fallback id for groups saved without "gi". It advances only after a pin
            // group, so among pin groups without ids the first gets 1 and the next gets 2,
            // whatever non-pin groups sit between them.
            int defaultSeedGroupId                  = 1;

            for (int i = 0; i < _groupElementsInfo.Count; i++) {
                // Reset for each group. A group stays a pin group only if every member with a
                // known prefab has a pin name, so a group whose members were all skipped still
                // counts as one.
                isGaragePin                         = true;
                BELVONIATag group                        = _groupElementsInfo[i];
                int groupId                         = group.Attributes.ContainsKey("gi") ? group.GetIntAttribute("gi") : defaultSeedGroupId;

                List<BELVONIATag> elements               = null;

                if (group.ChildrenList.ContainsKey(_fvHelper.MapElementTag)) {
                    elements                                = group.ChildrenList[_fvHelper.MapElementTag];
                } else {
                    // A group with no member list is skipped entirely, and no object is created
                    // for it.
                    continue;
                }

                // A new empty GameObject becomes the group container. Members are instantiated at
                // their saved world positions and parented to it.
                GameObject tmp                          = new GameObject();
                GameObject go                           = null;

                for (int j = 0; j < elements.Count; j++) {
                    string prefabId                     = elements[j].GetStringAttribute(_fvHelper.ElementIdTag);
                    Vector3 position                    = elements[j].GetVectorAttribute(_fvHelper.PositionTag, Vector3.zero);
                    Vector3 rotation                    = elements[j].GetVectorAttribute(_fvHelper.RotationTag, Vector3.zero);
                    string prefabName                   = LevelDictionaryHelper.GetPrefabNameForKey(prefabId);
                    GameObject prefab                   = _itemsController.GetPrefabByName(prefabName);

                    if (prefab == null) {
                        // Skip elements without a known prefab.
                        continue;
                    }

                    if (!_itemsController.IsPinName(prefabName)) {
                        isGaragePin                     = false;
                    }


                    go                                  = UnityEngine.Object.Instantiate(prefab, position,
                                                                                  Quaternion.Euler(rotation)) as GameObject;
                    go.transform.parent                 = tmp.transform;
                }


                Vector3 centroid                        = ComputeCentroid(tmp);

                // Reassign the group a transform centred on its children, since the loaded one is not reliable.
                ReassignGroupPositionWithCentroid(tmp, centroid);

                // Only pin groups get the PinPrefabs tag and a GroupProperties id. Other groups
                // are built without an id even if the file carried "gi".
                if (isGaragePin) {
                    tmp.tag                             = "PinPrefabs";
                    GroupProperties gp                  = tmp.AddComponent<GroupProperties>();
                    gp.GroupId                          = groupId;

                    defaultSeedGroupId++;
                }

                tmp.layer                               = LayerMask.NameToLayer("EditorGroupItem");
                // The "(Clone)" suffix is added so that BuildXML4's seven-character trim recovers
                // the group name on the next save.
                tmp.name                                = group.GetStringAttribute(_fvHelper.NameTag) + "(Clone)";

                // Registering the group in mapGameObjects is what lets CleanWorld destroy it on
                // the next load.
                _levelEditor.mapGameObjects.Add(tmp);
            }
        }
    }

    /// <summary>
    /// Builds the world (in the editor) having loaded the XML from a file.
    /// </summary>
    private void BuildWorld() {
        // Clearing first destroys the previous scene objects and fly-over nodes, so the loaded
        // level is not stacked on top of them.
        CleanWorld();
        int fileVersion                         = 1;
        int.TryParse(_xmlversion, out fileVersion);
        // _fvHelper must exist before any Extract step, because they read all tag names through
        // it. _xmlversion is "1" or "2" here, since ReadXml set it just before calling this
        // method.
        _fvHelper                               = new FileVersionHelper(fileVersion);

        if (_elementsInfo != null) {
            
            GameObject chEditorPinPrefab;
            
            // Build the individual elements first (i.e. from normal map_element observed elements).
            for (int i = 0; i < _elementsInfo.Count; i++) {
                BELVONIATag item                         = _elementsInfo[i];
                string prefabId                     = item.GetStringAttribute(_fvHelper.ElementIdTag);
                // Saved ids are dictionary keys, so they are mapped back to prefab names, and
                // elements whose prefab is unknown are skipped.
                string prefabName                   = LevelDictionaryHelper.GetPrefabNameForKey(prefabId);
                Vector3 position                    = item.GetVectorAttribute(_fvHelper.PositionTag, Vector3.zero);
                Vector3 rotation                    = item.GetVectorAttribute(_fvHelper.RotationTag, Vector3.zero);

                GameObject prefab                   = _itemsController.GetPrefabByName(prefabName);
                if (prefab == null) {
                    continue;
                }

                chEditorPinPrefab                   = UnityEngine.Object.Instantiate(prefab, position,
                                                          Quaternion.Euler(rotation)) as GameObject;
                _levelEditor.mapGameObjects.Add(chEditorPinPrefab);

                // Check for crate
                if (IsACrate(chEditorPinPrefab)) {
                    // Crate settings are restored only after the crate is instantiated, because
                    // they go onto its component.
                    CrateProperties boost           = chEditorPinPrefab.GetComponent<CrateProperties>();
                    ExtractCrateProperties(item, boost);
                }
            }
        }

        // Now we extract the goup_list within group_tag
        ExtractGroupInfo();

        // And flyover path info
        ExtractFlyPathInfo();
        
        // Camera and environment are applied only after every element, group and fly-over node
        // exists, and CheckForBearInScene runs after that same point.
        LevelEditor._camera3d.transform.position    = _camera3DPosition;
        LevelEditor._camera3d.orthographicSize      = float.Parse(_camera3DZoom);
        _levelEditor.CheckForBearInScene();
        _levelEditor.CurrentEvironment              = _currentEvironment;
        _levelEditor.SetEvironment(true);

        // The colors prepared by ReadXml go to the paint controller last, as the full flat array
        // with the default color in every slot the file had no entry for.
        _paintController.LoadTerrainColors(_savedColors);
    }

    /// <summary>
    /// Constructs a prefab group using a name and an associated <c>List</c> of associated objects (mapped into
    /// pin and normal classes by their raw values).
    /// </summary>
    private void ConstructPrefabGroup(string groupName, List<BELVONIATag> pGroupObjects, int groupId = -1) {
        // Makes two passes over the members. The first sums the positions of members whose id
        // matches an editor or pin prefab name; the second instantiates each matching prefab under
        // the new group object. Ids are compared with prefab names directly, because BuilGroupdXML
        // stores names rather than dictionary keys.
        if (pGroupObjects != null) {
            
            GameObject element;
            GameObject groupG       = new GameObject();
            Vector3 summation       = Vector3.zero;
            
            for (int i = 0; i < pGroupObjects.Count; i++) {
                for (int j = 0; j < _itemsController.editorPrefabs.Length; j++) {
                    if (pGroupObjects[i].Attributes[LevelXMLDefinitions.ELEMENT_ID_TAG] == 
                        _itemsController.editorPrefabs[j].name) 
                    {
                        Vector3 position    = pGroupObjects[i].GetVectorAttribute(LevelXMLDefinitions.POSITION_TAG, Vector3.zero);
                        summation           += position;
                    }
                }
                
                for (int k = 0; k < _itemsController.pinsPrefabs.Length; k++) {
                    if (pGroupObjects[i].Attributes[LevelXMLDefinitions.ELEMENT_ID_TAG] == 
                        _itemsController.pinsPrefabs[k].name)
                    {
                        Vector3 position    = pGroupObjects[i].GetVectorAttribute(LevelXMLDefinitions.POSITION_TAG, Vector3.zero);
                        summation           += position;
                    }
                }
            }
            
            // The sum is divided by the number of members in the list, so two matched members at
            // (0,0,0) and (4,0,2) put the group's origin at (2,0,1).
            Vector3 centroid                = summation / pGroupObjects.Count;
            // The origin is set before any member is parented, so the members keep the world
            // positions from the file.
            groupG.transform.position       = centroid;
            for (int i = 0; i < pGroupObjects.Count; i++) {
                for (int j = 0; j < _itemsController.editorPrefabs.Length; j++) {
                    if (pGroupObjects[i].Attributes[LevelXMLDefinitions.ELEMENT_ID_TAG] == 
                        _itemsController.editorPrefabs[j].name) 
                    {
                        Vector3 position    = pGroupObjects[i].GetVectorAttribute(LevelXMLDefinitions.POSITION_TAG, Vector3.zero);
                        Vector3 rotation    = pGroupObjects[i].GetVectorAttribute(LevelXMLDefinitions.ROTATION_TAG, Vector3.zero);
                        element             = (GameObject) UnityEngine.Object.Instantiate(_itemsController.editorPrefabs[j], position, Quaternion.Euler(rotation));
                        element.transform.parent = groupG.transform;
                    }
                }
                
                for (int k = 0; k < _itemsController.pinsPrefabs.Length; k++) {
                    if (pGroupObjects[i].Attributes[LevelXMLDefinitions.ELEMENT_ID_TAG] == 
                        _itemsController.pinsPrefabs[k].name)
                    {
                        Vector3 position    = pGroupObjects[i].GetVectorAttribute(LevelXMLDefinitions.POSITION_TAG, Vector3.zero);
                        Vector3 rotation    = pGroupObjects[i].GetVectorAttribute(LevelXMLDefinitions.ROTATION_TAG, Vector3.zero);
                        element             = (GameObject) UnityEngine.Object.Instantiate(_itemsController.pinsPrefabs[k], position, Quaternion.Euler(rotation));
                        element.transform.parent = groupG.transform;
                    }
                }
            }
            
            // add a group id component
            if (groupId != -1) {
                // GroupProperties is added only when a real id is given; ReadGroupXml's default of
                // -1 leaves the group without one.
                GroupProperties go              = groupG.AddComponent<GroupProperties>();
                go.GroupId                      = groupId;
            }
                                    
            // As in ExtractGroupInfo, the suffix lets BuildXML4 trim the name back to the group
            // name on save.
            groupG.name                         = groupName + "(Clone)";
            groupG.layer                        = LayerMask.NameToLayer("EditorGroupItem");

            _levelEditor.mapGameObjects.Add(groupG);
        }
    }

    /// <summary>
    /// Cleans the current world and all associated game state objects, to include the camera fly-over pacth.
    /// </summary>
    public void CleanWorld() {
        // Every registered scene object is destroyed and the list is cleared. Objects that are not
        // in mapGameObjects remain in the scene.
        for (int i = 0; i < _levelEditor.mapGameObjects.Count; i++) {
            UnityEngine.Object.DestroyObject(_levelEditor.mapGameObjects[i]);
        }
        _levelEditor.mapGameObjects.Clear();

        int numberOfElems                       = 0;

        // Without a spline controller the count stays zero and no path nodes are touched.
        if (_splineRootController != null) {
            numberOfElems                       = _splineRootController.cameraPath.transform.childCount;
        }

        // Children are destroyed by index inside the loop. Object.Destroy defers the actual
        // removal to the end of the frame, so the indices stay valid while the loop runs. The
        // spline root needs at least as many children as the camera path.
        for (int i = 0; i != numberOfElems; i++) {
            UnityEngine.Object.Destroy(_splineRootController.cameraPath.transform.GetChild(i).gameObject);
            UnityEngine.Object.Destroy(_splineRootController.splineRoot.transform.GetChild(i).gameObject);
            _splineRootController._nodes.Clear();
        }
    }
}
