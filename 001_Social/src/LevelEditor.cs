/*
 * Runs a Unity map editor scene. Start finds or spawns the trail manager, wires the toolbar
 * buttons and popups to handlers, creates one Tool object per toolbar checkbox and subscribes to
 * the tools' static events, loads the item catalogue for the default environment, and may restore
 * a level kept in PlayerPrefs. Each Update runs the current tool plus the always-running zoom and
 * delete tools, turns tools and UI off while a browser window or popup is up, and reads hotkeys.
 * Placed objects and the current multi-selection live in mapGameObjects and groupGameObjects,
 * which the selection, delete, group, save and play paths all read and edit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ValdeFen.Analytics;
using System.IO;
using System.Xml.XPath;

public class LevelEditor : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key holding the map XML. Play writes it, ReloadPreviousLevel reads it back, and
	/// ResetOthers deletes it when a new map is started.
	/// </summary>
	public static string TEMPORAL_EDITOR_LEVEL_NAME = "TempEditorLevel";
	public static string TEMPORAL_EDITOR_LEVEL_TERRAIN_TEXTURE = "TempEditorTerrainTexture";
	/// <summary>
	/// Environment loaded in Start. Play takes the arcade loading path only when _currentEvironment
	/// equals this value; any other value goes through the package lookup branch.
	/// </summary>
	public static string DEFAULT_EVIROMENT = "snow";
	public static int DEFAULT_FLY_CAMERA_POINT_Y_AXIS = 5;
	public static int DEFAULT_FLIYING_CAMERA_DRAG_ELEVATION = 100;
    /// <summary>
    /// Orthographic size that setDefaulZoom applies after a terrain is chosen. Start uses 15.0f
    /// directly instead of this value.
    /// </summary>
    public static int DEFAULT_INITIAL_ZOOM = 15;
    /// <summary>
    /// World position that setDefaulPan moves the 3D camera to after a terrain is chosen.
    /// </summary>
    public static Vector3 DEFAULT_INITIAL_PAN_POSITION = new Vector3(0.0f, 125.0f, 0.0f);

	/// <summary>
	/// To distinguish if the scene was loaded from the preview
	/// scene or or main level editor
	/// </summary>
	public static bool LoadedFromPreviewScene = false;

	/// <summary>
	/// Static, so the references are shared by every instance. Start looks the child cameras up by
	/// name only when these compare equal to null.
	/// </summary>
	public static Camera   _camera3d,
						   _cameraUI;

	// Buttons
	public FPLUIButton fileButton;
	public FPLUIButton newMapButton;
	public FPLUIButton saveMapButton;
	public FPLUIButton quickSaveMapButton;
	public FPLUIButton openMapButton;
    public FPLUIButton uploadMapButton;
	public FPLUIButton paramsButton;
	public FPLUIButton cratesButton;	
	public FPLUIButton flyButton;
	public FPLUIButton debugButton;
	public FPLUIButton playButton;
	public FPLUIButton pinsButton;

	//Panels
	public IncrementControl flyOverIncrementControl;
	/// <summary>
	/// Tool whose Update runs every frame. It is taken from a checkbox customTag by setToolByKey or
	/// OnSelectedToolChanged, and it becomes null when that tag is not a Tool.
	/// </summary>
	private Tool _currentTool;
	public CreateLevelPopup selectEnvironmentPopup;
	public CreateLevelPopup selectTerrainPopup;
	public ParametersPopup changeParametersPopup;
	public CratePopup changeCrateParametersPopup;
    public UploadLevelPopUp changeUploadPopup;
    public PinsPopUp changePinsPopup;
	
	public FPLUIButton groupButton;
	public FPLUIButton unGroupButton;
	public FPLUIButton showCollidersButton;
	public FPLUIButton showBearCameraButton;
	public FPLUIButton drawTrailsButton;
	public FPLUIButton trailsViewerButton;

	/// <summary>
	/// Its frame is switched between "checked" and "unchecked" by setStateTrailBtn, so it mirrors
	/// _drawTrails.
	/// </summary>
	public BELVONIAAnimatedSprite drawTrailsSprite;
	
	
	// Panels
	public GameObject flyOverPanel;
	public GameObject eraserPanel;
	public GameObject gridProyector;
	public GameObject debugWindow;
	public BELVONIAAnimatedSprite  fileMenuPanel;

	//Managers and Controllers
	public MenuManager menuManager;
	public FPLUICheckBoxGroup toolBar;
	
	//Environment resources (Initial Setup - Only Objects and Terrains)
	public int prefabIndex;	
	/// <summary>
	/// Folder paths under Application.dataPath, set in Start before CreateFolders runs. The two
	/// group folders receive .grp files, and maps are saved and opened from the third.
	/// </summary>
	private string _groupsSavePath;
	private string _pinGroupsSavePath;
	private string _mapsSavePath;
	public List<BELVONIATag> currentEviromentTags;
	/// <summary>
	/// Every object that makes up the map. OnNewPrefabCreated and ungrouping add to it, the delete
	/// paths remove from it, and save, play, collider display and the bear check all read it.
	/// </summary>
	public List<GameObject> mapGameObjects;
	/// <summary>
	/// The current multi-selection. When it holds two or more entries, Update enables the group
	/// button and calculateCentroid parents the entries under temporalParentGameObject.
	/// </summary>
	public List<GameObject> groupGameObjects;
	public List<GameObject> groupPrefabs;
	public List<GameObject> terrainTypes;
	public List<BELVONIASprite> collisionSprites;
	/// <summary>
	/// Transient pivot named and tagged "TemporalGroup" that holds the multi-selection as its
	/// children. It is destroyed and rebuilt whenever the selection changes.
	/// </summary>
	public GameObject temporalParentGameObject;
	public GameObject browsersParent;
	public GameObject currentTerrain;
	public Transform pivotTransform;
	public TextAsset levelEditorResources;
	
	public CommandController commandControler;
	
	//Tools
	private PathManager _pathmanager;
	private ZoomTool _zoomTool;
	private DeleteTool _deleteTool;
	private RotateTool _rotateTool;
	private MoveTool _moveTool;
	private SelectTool _selectTool;
	private PanTool _panTool;
	
	//Selection methods
	public MapElement _selectedElement;
	
	//Grid methods
	public Grid gridController;
	
	//Items methods	
	public ItemsController itemsController;
	
	//Painting methods
	public PaintController paintController;
	
	//Eraser methods
	public EraserController eraserController;
	
	//ItemsTool methods - *ExtendedTools Folder
	public ItemsTool itemsTool;
	
	//ZoomTool methods
	private bool _isCollitioning;

	//SplineRoot Control
	public SplineRootController splineRootController;

	//CameraMessage
	public GUIText cameraEscapeMessage;
	public GUIText instructionsMessage;
	public GUIText lookPointHeightInfoMessage;

	//EditorVersion
	public GUIText editorVersion;

	//XML for ui parameters
	public TextAsset parametersDescription;
	public TextAsset scoringDescription;

	//Trail system prefab
	public GameObject trailManagerPrefab;
	
	private bool _lockPrefab;
	private bool _letOneItem;
	/// <summary>
	/// While true, Update sets FPLUIComponent.AreAllComponentsDisabled and disables every tool.
	/// Popups raise it when shown, and OnEditorPopupHidden lowers it again.
	/// </summary>
	private bool _hideUI;
	/// <summary>
	/// Set to true once collider renderers have been switched on, and back to false when they are
	/// switched off; the H/C toggles read it to decide which way to flip.
	/// </summary>
	private bool _hideColliders;
	/// <summary>
	/// Tracks PathManager.EnableTrailSystem. Start seeds it with the negated value, so the first
	/// setStateTrailBtn toggle lands back on the manager's current state.
	/// </summary>
	private bool _drawTrails;
	private bool _showBearCamera;
	private bool _showLookPointCamera;
    /// <summary>
    /// Set by OpenFlyPanel and cleared when an item, eraser or paint checkbox is clicked. Releasing
    /// Space reopens the fly panel while it is true.
    /// </summary>
    private bool _inFlyPanel;
	private bool _isBearInScene;
	private bool _useApareanceProb;
	private bool _useBoostPreferences;
	private String _apareanceProbability;
	private List<BELVONIATag> _globalCheckboxes;
	private List<String> _crateParameters;
	/// <summary>
	/// Name of the last toolbar checkbox other than drag_button. Releasing Space restores this
	/// tool.
	/// </summary>
	private String _lastTool;
	/// <summary>
	/// Category recorded by saveItemAndCategory and reloaded by loadItemAndCategory when the item
	/// tool comes back.
	/// </summary>
	private String _lastCategory;
	private String _lastElement;
	private String _lastBrush;
	private String _lastTexture;
	private String _terrainName;
	private String _currentEvironment;
	private GameObject _selectPrefab;
	private GameObject _selectGroupPrefab;
	private GameObject newGameObject;
	private Camera _lookPointCamera;
	private Camera _bearCamera;
	private Browser _browser;
	private ParameterActionMapper _actionMapper;
	private ActivityIndicatorScreenController _activityIndicator;
	/// <summary>
	/// Editor items grouped by category, parsed from levelEditorResources for the current
	/// environment.
	/// </summary>
	private Dictionary<String, List<EditorItem>> _editorItems;
	/// <summary>
	/// True while HandleButtonsStateManually has disabled the toolbar. Update then neither
	/// re-enables the tools nor reads hotkeys.
	/// </summary>
	private bool _buttonsOff;
	/// <summary>
	/// Last rotation reported by RotateTool; it is forwarded to itemsTool.SnapRotation so new items
	/// take the same rotation.
	/// </summary>
	private Quaternion _lastRotation;
	
	// Use this for initialization
	void Start ()
	{
		//get reference to the path manager
		GameObject pathmanager = GameObject.FindGameObjectWithTag("TrailManager");
		// Reuses a PathManager already in the scene under the "TrailManager" tag, or else
		// instantiates trailManagerPrefab. The next lines read _pathmanager directly, so one of
		// these two branches has to supply it.
		if(pathmanager == null)
		{
			if(trailManagerPrefab)
			{
				GameObject trail = GameObject.Instantiate(trailManagerPrefab) as GameObject;
				if(trail)
				{
					_pathmanager = trail.GetComponent<PathManager>();
				}
			}
		}
		else
		{
			GameObject trail = pathmanager as GameObject;
			if(trail)
			{
				_pathmanager = trail.GetComponent<PathManager>();
			}
		}
		// Seeding with the negation makes the toggle in setStateTrailBtn reproduce the manager's
		// state. For example, EnableTrailSystem false gives _drawTrails true; the toggle then sets
		// both to false and shows "unchecked".
		_drawTrails = !_pathmanager.EnableTrailSystem;
		setStateTrailBtn();
		
		// Resets the time scale to 1 when the editor scene starts.
		Time.timeScale = 1.0f;
		
		// These paths must be set before CreateFolders and LoadEditorItems below, because both
		// read them.
		_groupsSavePath = Application.dataPath + "/EditorGroups";
		_pinGroupsSavePath = Application.dataPath + "/EditorPinGroups";
		_mapsSavePath = Application.dataPath + "/EditorMaps";
		MenuManager.saveScreen = MenuManager.Screens.LEVEL_EDITOR_SCREEN;
		
		if(_camera3d == null)
		{
			_camera3d = gameObject.transform.FindChild("3DCamera").gameObject.GetComponent<Camera>();
		}
		// Starting orthographic zoom of the editing camera.
		_camera3d.orthographicSize = 15.0f;
		if(_cameraUI == null)
		{
			_cameraUI = gameObject.transform.FindChild("Main Camera").gameObject.GetComponent<Camera>();
		}
		// assignButtonAction logs a warning instead of failing when a button is unassigned. Save
		// and quick save share OnSaveMapClick, which tells them apart by GameObject name.
		assignButtonAction(groupButton, OnGroupButtonClick);
		assignButtonAction(unGroupButton, OnUnGroupButtonClick);
		assignButtonAction(showCollidersButton, OnShowCollidersButtonClick);
		assignButtonAction(drawTrailsButton, OnDrawTrailsButtonClick);
		assignButtonAction(trailsViewerButton, OnTrailsViewerButtonClick);
		assignButtonAction(showBearCameraButton, OnShowBearCameraButtonClick);
		assignButtonAction(fileButton, OnFileButtonClick);
		assignButtonAction(newMapButton, OnNewMapClick);
		assignButtonAction(saveMapButton, OnSaveMapClick);
		assignButtonAction(quickSaveMapButton, OnSaveMapClick);
		assignButtonAction(openMapButton, OnOpenMapClick);
		assignButtonAction(paramsButton, OnParamsButtonClick);
		assignButtonAction(playButton, OnPlayButtonClick);
		assignButtonAction(flyButton, OnFlyOverButtonClick);
        assignButtonAction(cratesButton, OnCratesButtonClick);
		assignButtonAction(pinsButton, OnPinsButtonClick);
		assignButtonAction(uploadMapButton, OnUploadMapClick);
		InitializePopups();
		InitializeParameterActions();
		GetCrateGlobalPreferences();


		// Must exist before LoadEditorItems, because LoadGroupItems calls into the command
		// controller.
		commandControler = new CommandController(this);
		
		itemsTool = new ItemsTool();
		
		_browser = browsersParent.GetComponent("Browser") as Browser;
	
		// Remembered during the loop so the select tool can be made the active checkbox once every
		// tool is built.
		FPLUICheckBox selectToolCheckBox = null;
		// On a first run this writes the default group files into newly created folders, before
		// LoadEditorItems reads the groups back.
		CreateFolders();
		LoadEditorItems(DEFAULT_EVIROMENT);
		_currentEvironment = DEFAULT_EVIROMENT;
	
		if(toolBar != null)
		{
			toolBar.OnSelectedCheckBoxChanged = OnSelectedToolChanged;
			// Each checkbox carries its tool in customTag, matched by GameObject name. An unknown
			// name stores the name string, which the later casts with "as Tool" turn into null.
			foreach(FPLUICheckBox chk in toolBar._checkBoxes)
			{
				switch(chk.gameObject.name)
				{
				case "paint_button":
					PaintTool pt = new PaintTool();
					pt.OnPaintToolSelected += OnPaintToolSelected;
					pt.ToolPanel = paintController.gameObject;
					paintController.BeforePaint += BeforePaint;
					chk.customTag = pt;
					break;
				
				case "item_category_button":
					itemsTool.Controller = itemsController;
					itemsTool.ToolPanel = itemsController.gameObject;
					itemsTool.UiCollisions = collisionSprites;
					// The tool events are static, so these handlers stay attached beyond this
					// editor's lifetime unless CleanDelegates removes them again.
					ItemsTool.OnPrefabCreated += OnNewPrefabCreated;
					itemsTool.EditorController = this;
					chk.customTag = itemsTool;
					break;
				
				case "move_item_button":
					_moveTool = new MoveTool();
					// The move tool reports selection and deselection through the same handlers as
					// the select and rotate tools, so the shared selection lists stay consistent
					// whichever tool is active.
					MoveTool.objectSelectedEvent += OnMapElementSelected;
					MoveTool.deselectAllObjectsEvent += OnDeselectAllObjectsSelected;
					MoveTool.OnDeselectAllObjectsSelectedEvent += UnAttachChildrenInTemporalGroup;
					// Move and rotate completion reuse OnDeleteFinished only to re-run the bear
					// check.
					MoveTool.moveObjectFinished += OnDeleteFinished;
					MoveTool.returnToSelectTool += ReturnToSelectTool;
					MoveTool.groupObjectSelectedEvent += OnGroupElementSelected;
					_moveTool.UiCollisions = collisionSprites;
					_moveTool.CameraPointYAxis = splineRootController.NodesYAxis;
					chk.customTag = _moveTool;
					break;
				
				case "rotate_item_button":
					_rotateTool = new RotateTool();
					RotateTool.objectSelectedEvent += OnMapElementSelected;
					RotateTool.deselectAllObjectsEvent += OnDeselectAllObjectsSelected;
					RotateTool.unAttachChildrenEvent += UnAttachChildrenInTemporalGroup;
					RotateTool.rotateFinishedEvent += OnDeleteFinished;
					RotateTool.setRotationFinishedEvent += OnSetRotationFinishedEvent;
					RotateTool.groupObjectSelectedEvent += OnGroupElementSelected;
					chk.customTag = _rotateTool;
					break;
				
				case "drag_button":
					PanTool tPanTool = new PanTool();
					chk.customTag = tPanTool;
					break;
				
				case "select_item_button":
					_selectTool = new SelectTool();
					SelectTool.objectSelectedEvent += OnMapElementSelected;
					SelectTool.groupObjectSelectedEvent += OnGroupElementSelected;
					SelectTool.deselectAllObjectsEvent += OnDeselectAllObjectsSelected;
					SelectTool.unAttachChildrenEvent += UnAttachChildrenInTemporalGroup;
					SelectTool.changeToMoveToolEvent += OnMovePreviewSelecteObject;
					SelectTool.lookPointCameraActivatedEvent += OnActivateLookCamera;
					SelectTool.deselectOnlyGroupsEvent += DeselectOnlyGroups;
					SelectTool.crateSelectedEvent += OnCrateDoubleClick;
					chk.customTag = _selectTool;
					selectToolCheckBox = chk;
					break;
					
				case "zoom_button":
					ZoomTool zoomTool = new ZoomTool();
					zoomTool.ZoomControlMode = 0; // scroll-wheel zoom
					chk.customTag = zoomTool;
					break;
				case "eraser_button":
					EraserTool eraserTool = new EraserTool();
					eraserTool.ToolPanel = eraserController.gameObject;
					chk.customTag = eraserTool;
					break;
				default:
					chk.customTag = chk.gameObject.name;
					break;
				}
			}
		}
	
		if(itemsController && _editorItems != null)
		{
			itemsController.ItemInfo = _editorItems;
			itemsController.itemsScrollPanel.isDraggable = false;
			itemsController.itemsScrollPanel.VerticalScrollPercentage = 0.0f;
		}

		// These instances are separate from any tool stored on the checkboxes. Update runs
		// _zoomTool and _deleteTool every frame, whatever tool is selected.
		_zoomTool = new ZoomTool();
		
		_deleteTool = new DeleteTool();
		_panTool = new PanTool();
		
		DeleteTool.removeFromMapElements += OnDeleteToolSelected;
		DeleteTool.endDelete += OnDeleteFinished;
		
		// Only done when a terrain is already assigned in the scene.
		if(currentTerrain)
		{
			paintController.SetTerrain(currentTerrain);
			paintController.ResetTerrain();
		}
	
		HidePanels();
		DisableInvalidUI();
		
		// The editor always opens on the select tool.
		toolBar.SelectedCheckBox = selectToolCheckBox;
		
		// Command Controller init
		commandControler.SetLevelControllers(itemsController, this, paintController, splineRootController);

		// The flag is cleared before reloading, so a later Start does not restore the level again
		// unless the flag is set anew.
		if(LoadedFromPreviewScene == true)
		{
			// reset Flag
			LoadedFromPreviewScene = false;

			ReloadPreviousLevel();
		}

		InitAchievments();

		// Each call opens its popup and closes it again straight away during start-up.
		SetParamsAtOnce();
		SetScoringAtOnce();

		SetFrictionsInPlayerPrefs();

	}
	
	/// <summary>
	/// Loads the achievement definitions first, then the player data, then synchronizes the two, in
	/// that order.
	/// </summary>
	private void InitAchievments()
	{
		AchievementManager.Instance.LoadAllAchievements();
		AchievementManager.Instance.LoadPlayerData();
		AchievementManager.Instance.SynchronizePlayerData();
	}

	/// <summary>
	/// Writes each of the four friction defaults only when its key is absent, so values stored
	/// earlier are kept.
	/// </summary>
	private void SetFrictionsInPlayerPrefs()
	{
		if(!PlayerPrefs.HasKey(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.RED_FRICTION_KEY)))
			PlayerPrefs.SetFloat(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.RED_FRICTION_KEY), Definitions.RED_FRICTION_DEFAULT_VALUE);
		if(!PlayerPrefs.HasKey(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.GREEN_FRICTION_KEY)))
			PlayerPrefs.SetFloat(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.GREEN_FRICTION_KEY), Definitions.GREEN_FRICTION_DEFAULT_VALUE);
		if(!PlayerPrefs.HasKey(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.BLUE_FRICTION_KEY)))
			PlayerPrefs.SetFloat(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.BLUE_FRICTION_KEY), Definitions.BLUE_FRICTION_DEFAULT_VALUE);
		if(!PlayerPrefs.HasKey(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY)))
			PlayerPrefs.SetFloat(DebugPanel.GetKeyString(DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY), Definitions.ALPHA_FRICTION_DEFAULT_VALUE);
	}

    /// <summary>
    /// Parses the items for the given environment and pushes them to the items controller, with the
    /// scroll panel reset to the top and not draggable. It then reloads saved groups. Called from
    /// Start and from SetEvironment.
    /// </summary>
    private void LoadEditorItems(String eviroment)
    {
        _editorItems = EditorItemParser.parseItemsAndCategories(levelEditorResources, eviroment);

        if (itemsController && _editorItems != null)
        {
            itemsController.ItemInfo = _editorItems;
            itemsController.itemsScrollPanel.isDraggable = false;
            itemsController.itemsScrollPanel.VerticalScrollPercentage = 0.0f;
        }
        LoadGroupItems();
    }
	
	/// <summary>
	/// Rebuilds the map from the XML saved under TEMPORAL_EDITOR_LEVEL_NAME. Does nothing when that
	/// key is absent.
	/// </summary>
	private void ReloadPreviousLevel()
	{
		if(PlayerPrefs.HasKey(TEMPORAL_EDITOR_LEVEL_NAME))
		{
			// Because we dont want to reset the texture every time
			paintController.ResetOnStart = false;

			// The stored XML is parsed and replayed through the command controller after its
			// controllers are set again.
			String xml = PlayerPrefs.GetString(TEMPORAL_EDITOR_LEVEL_NAME);
			FPLXML map = new FPLXML(xml);
			commandControler.SetLevelControllers(itemsController, this, paintController, splineRootController);
			commandControler.ReadXml(map);
			CheckForBearInScene();
			// Only a map that had a name is bound back to the save system.
			if(commandControler.CurrentMapName != string.Empty)
			{
				RestoreSaveSystem(commandControler.CurrentMapName);
			}
		}
	}

	/// <summary>
	/// Always writes the name into the browser field. Only a non-empty name restores the browser
	/// save state and enables quick save.
	/// </summary>
	public void RestoreSaveSystem(string mapName)
	{
		_browser.mapName.Text = mapName;
		
		if(mapName != string.Empty)
		{
			//Save system reset
			_browser.RestoreSaveSystem(mapName, _mapsSavePath);
			quickSaveMapButton.IsDisable = false;
		}
	}
	
	public void LoadGroupItems()
	{		
		commandControler.LoadGroup(_groupsSavePath, _pinGroupsSavePath, itemsController, this);
	}

	/// <summary>
	/// Each folder is created only when missing. Default prop and pin groups are written only at
	/// that moment, so a .grp file deleted later is not restored while its folder exists.
	/// </summary>
	public void CreateFolders()
	{
		//CreateFolder for Groups if it does not exist
		if(!Directory.Exists(_groupsSavePath))
		{
			String _newPath = _groupsSavePath;
			
			DirectoryInfo di = Directory.CreateDirectory(_newPath);
			setDefaultGroups();
		}
		//CreateFolder for Pin Groups if it does not exist
		if(!Directory.Exists(_pinGroupsSavePath))
		{
			String _newPath = _pinGroupsSavePath;			
			DirectoryInfo di = Directory.CreateDirectory(_newPath);
			setDefaultPinGroups();
		}
		//CreateFolder for Maps if it does not exist
		if(!Directory.Exists(_mapsSavePath))
		{
			String _newPath = _mapsSavePath;		
			DirectoryInfo di = Directory.CreateDirectory(_newPath);
		}
	}
	/// <summary>
	/// For each property listed under properties/defaultGroups/props in levelEditorResources, loads
	/// Resources "Xmls/EditorDefaultGroups/Props/&lt;name&gt;" and saves it as &lt;groups
	/// folder&gt;/&lt;name&gt;.grp.
	/// </summary>
	private void setDefaultGroups()
	{
		FPLXML mapXML = new FPLXML(levelEditorResources);

		BELVONIATag groups = mapXML.Children["properties"].Children["defaultGroups"].Children["props"];
		foreach(BELVONIATag aGroup in groups.ChildrenList["property"] )
		{
			String name = aGroup.GetStringAttribute("name");
			String file = "Xmls/EditorDefaultGroups/Props/" + name;

			TextAsset aXml = Resources.Load(file) as TextAsset;	
			FPLXML group = new FPLXML(aXml);
			group.SaveToFile(_groupsSavePath + "/" + name + ".grp");
		}
		
		
	}

	/// <summary>
	/// Same as setDefaultGroups, but reads the pins list and writes into the pin groups folder.
	/// </summary>
	private void setDefaultPinGroups()
	{
		FPLXML mapXML = new FPLXML(levelEditorResources);

		BELVONIATag groups = mapXML.Children["properties"].Children["defaultGroups"].Children["pins"];
		foreach(BELVONIATag aGroup in groups.ChildrenList["property"] )
		{
			String name = aGroup.GetStringAttribute("name");
			String file = "Xmls/EditorDefaultGroups/Pins/" + name;

			TextAsset aXml = Resources.Load(file) as TextAsset;	
			FPLXML group = new FPLXML(aXml);
			group.SaveToFile(_pinGroupsSavePath + "/" + name + ".grp");
		}
	}
	//getters
	public string TerrainName
	{
		get
		{
			return _terrainName;
		}
	}
											 
	public List<GameObject> GetCurrentMapElements
	{
		get
		{ 
			return mapGameObjects;
		}
	}
	
	public Tool GetCurrentTool
	{
		get
		{
			return _currentTool;
		}
	}
	
	/// <summary>
	/// H switches the UI camera's culling mask between 0, which draws nothing, and the UI layer
	/// alone. C toggles the collider renderers. Both keys are ignored while the browser window is
	/// open.
	/// </summary>
	private void ManageUIShowing()
	{
		if(Input.GetKeyDown(KeyCode.H)
			&& !_browser.windowOpen)
		{
			if(!_hideUI)
			{
				_cameraUI.cullingMask = 0;
				_hideUI = true;
			}
			else
			{
				// A mask with only the bit for Definitions.UI_LAYER_NUMBER set, so the UI camera
				// renders that layer alone.
				_cameraUI.cullingMask = 1 << Definitions.UI_LAYER_NUMBER;
				_hideUI = false;
			}
		}
		if(Input.GetKeyDown(KeyCode.C)
			&& !_browser.windowOpen)
		{
			if(!_hideColliders)
			{
				ShowObjectsColliders(true);
				_hideColliders = true;
			}
			else
			{
				ShowObjectsColliders(false);
				_hideColliders = false;
			}
		}	
	}

	/// <summary>
	/// Sets the same culling mask and flag as the H key, but to an explicit state: false hides the
	/// UI, true shows it.
	/// </summary>
	public void UIShowing(bool pValue)
	{
		if(!pValue)
		{
			_cameraUI.cullingMask = 0;
			_hideUI = true;
		}
		else
		{
			_cameraUI.cullingMask = 1 << Definitions.UI_LAYER_NUMBER;
			_hideUI = false;
		}	
	}

	/// <summary>
	/// The branches are exclusive, so at most one action runs per frame and the first match wins. A
	/// Control key press ends the method for that frame, and Ctrl+G is checked only after the
	/// single-key branches.
	/// </summary>
	private void selectToolByKey()
	{
		/*
			Q / SHIFT -> Select Tool
			W   -> Move Tool
			E   -> Rotate Tool
			B   -> Paint Tool
			P   -> Item Tool
			Z   -> Zoom Tool
			SPACE (hold) -> Pan Camera
			CTRL + G -> Group objects
			I   -> Clean PlayerPrefs
		*/
		if(Input.GetKeyDown(KeyCode.Q)||Input.GetKeyDown(KeyCode.LeftShift)||Input.GetKeyDown(KeyCode.RightShift))
		{
			// Either Shift key also switches to the select tool.
			setToolByKey("select_item_button");
		}
		else if(Input.GetKeyDown(KeyCode.LeftControl)||Input.GetKeyDown(KeyCode.RightControl))
		{	
			return;
		}	
		else if(Input.GetKeyDown(KeyCode.W))
		{				
			setToolByKey("move_item_button");
		}
		else if(Input.GetKeyDown(KeyCode.I))
		{				
			// Wipes every PlayerPrefs key, including the temporary level and the friction
			// defaults.
			PlayerPrefs.DeleteAll();
		}
		else if(Input.GetKeyDown(KeyCode.E))
		{	
			setToolByKey("rotate_item_button");
		}
		else if(Input.GetKeyDown(KeyCode.B))
		{				
			setToolByKey("paint_button");
		}
		else if(Input.GetKeyDown(KeyCode.P))
		{				
			setToolByKey("item_category_button");
			if(Input.GetKeyDown(KeyCode.P))
			{
				loadItemAndCategory();
			}
		}
		else if(Input.GetKeyDown(KeyCode.Z))		
		{				
			setToolByKey("zoom_button");
		}
		else if(Input.GetKey(KeyCode.Space))		
		{				
			// While Space is held, the pan tool is selected again on every frame.
			setToolByKey("drag_button");
		}
		else if (Input.GetKeyUp(KeyCode.Space))
		{
			// On release, returns to the last non-pan tool. It reopens the fly panel if that was
			// open and restores the item list when the item tool comes back.
			setToolByKey(_lastTool);
			if(_inFlyPanel)
			{
				OpenFlyPanel();
			}
			if(_lastTool == "item_category_button")
			{
				loadItemAndCategory();
			}
		}
		else if((Input.GetKey(KeyCode.LeftControl)||Input.GetKey(KeyCode.RightControl))&&Input.GetKey(KeyCode.G))
		{
			// Grouping runs only while the group button is enabled, which Update allows with two
			// or more selected objects, and no browser window is open.
			if(groupButton && !groupButton.IsDisable && !_browser.windowOpen)
			{
				OnGroupButtonClick(groupButton);
			}
		}
		else if(_currentTool != null && _currentTool.ToString() == "PaintTool")
		{
			// With the paint tool active, identified by its ToString value, the keys 1 to 4 pick
			// one of four terrain textures.
			if(Input.GetKey(KeyCode.Alpha1))
			{
				paintController.setRocksTexture();
			}
			else if(Input.GetKey(KeyCode.Alpha2))
			{
				paintController.setSnowTexture();
			}
			else if(Input.GetKey(KeyCode.Alpha3))
			{
				paintController.setCrackedTexture();
			}
			else if(Input.GetKey(KeyCode.Alpha4))
			{
				paintController.setIceTexture();
			}
		}
	}
	
	/// <summary>
	/// Escape leaves the bear camera first. Only when that is not showing does it leave the
	/// look-point camera.
	/// </summary>
	private void ManageBearCamera()
    {
		if(Input.GetKeyDown(KeyCode.Escape))
		{			
			if(_showBearCamera)
			{
				HideBearCamera();
			}	
			else if(_showLookPointCamera)
			{
				DesactivateLookCamera();
			}
		}
	}
	
	/// <summary>
	/// Saves the item state unless switching to the item tool, then makes the checkbox with this
	/// name the selected one and its customTag the current tool. A name that matches no checkbox
	/// leaves the tool unchanged.
	/// </summary>
	public void setToolByKey(String toolName)
	{
		if(toolName != "item_category_button")
		{
			saveItemAndCategory();
		}
		ManagePanelsShowing(true);
		foreach(FPLUICheckBox chk in toolBar._checkBoxes)
		{
			if(chk.gameObject.name.Equals(toolName))
			{
				_currentTool = chk.customTag as Tool;
				toolBar.SelectedCheckBox = chk;
			}
		}
	}
	
	/// <summary>
	/// Records the item controller's current item and category, so they can be restored after
	/// another tool was used.
	/// </summary>
	public void saveItemAndCategory()
	{
		itemsController.SaveItem();
		_lastCategory = itemsController.CurrentCategory;
	}
	
	/// <summary>
	/// Reloads the stored category's items and restores the last item, then saves again so the
	/// stored state matches what is shown.
	/// </summary>
	public void loadItemAndCategory()
	{
		itemsController.loadScrollItemsForCategory(_lastCategory);
		itemsController.SetLastItem();
		saveItemAndCategory();
	}

	/// <summary>
	/// Initial button states. Quick save stays off until a named map exists, play and bear camera
	/// until a bear is placed, group until two objects are selected, ungroup until a group prefab
	/// is picked, and upload is off.
	/// </summary>
	private void DisableInvalidUI()
	{
		if(saveMapButton)
			saveMapButton.IsDisable = false;
		if(quickSaveMapButton)
			quickSaveMapButton.IsDisable = true;
		if(openMapButton)
			openMapButton.IsDisable = false;
		
		if(flyButton)
			flyButton.IsDisable = false;
		
		if(playButton)
			playButton.IsDisable = true;
		
		if(groupButton)
			groupButton.IsDisable = true;
		
		if(unGroupButton)
			unGroupButton.IsDisable = true;
		
		if(showBearCameraButton)
			showBearCameraButton.IsDisable = true;
		if(showCollidersButton)
			showCollidersButton.IsDisable = false;
		if(uploadMapButton)
			uploadMapButton.IsDisable = true;
	}
	
	/// <summary>
	/// Destroys every object in the multi-selection, removes each one from the map list, and
	/// empties the selection.
	/// </summary>
	public void MakeSelectedGroup()
	{
		foreach(GameObject mObject in groupGameObjects)
		{
			mapGameObjects.Remove(mObject);
			DestroyObject(mObject);
		}
		groupGameObjects.Clear();
	}
	
	/// <summary>
	/// Builds a dictionary from each environment's display name to its tag name for the environment
	/// popup, then hooks handlers to each assigned popup and deactivates it.
	/// </summary>
	private void InitializePopups()
	{
		FPLXML setupXML = new FPLXML(levelEditorResources);
		
		Dictionary<string, List<BELVONIATag>> environments = setupXML.Children["properties"].Children["eviroments"].ChildrenList;

		Dictionary<string, string> environmentsNames = new Dictionary<string, string>();

		// Creamos un dictionario con el nombre en display y el nombre de la variable para
		// desplegar solo los nombres
		foreach(string key in environments.Keys)
		{
			// Only the first tag under each environment key is used. A display name that appears
			// twice makes Add throw.
			BELVONIATag env = environments[key][0];
			environmentsNames.Add( env.GetStringAttribute("environmentName"), env.Name);
		}
		
		if(selectEnvironmentPopup)
		{
			selectEnvironmentPopup.DisplayScrollItems(environmentsNames);
			selectEnvironmentPopup.OnPopupHidden = OnEditorPopupHidden;
			// Popups start inactive; their hidden and shown callbacks are set before they are
			// first opened.
			selectEnvironmentPopup.gameObject.SetActiveRecursively(false);
			assignButtonAction(selectEnvironmentPopup.okButton, OnEnvironmentSelected);
			assignButtonAction(selectEnvironmentPopup.cancelButton, OnCancelSelected);
		}
		else if(Debug.isDebugBuild && LogManager.AllowsLog())
		{
			Debug.LogWarning("Select environment popup not set in the Editor, or was set to null");
		}
		
		if(selectTerrainPopup)
		{
			selectTerrainPopup.OnPopupHidden = OnEditorPopupHidden;
			selectTerrainPopup.gameObject.SetActiveRecursively(false);
			assignButtonAction(selectTerrainPopup.okButton, OnTerrainSelected);
		}
		else if(Debug.isDebugBuild && LogManager.AllowsLog())
		{
			Debug.LogWarning("Select terrain popup not set in the Editor, or was set to null");
		}
		
		if(changeParametersPopup)
		{
			changeParametersPopup.OnPopupShown = OnParametersPopupShown;
			changeParametersPopup.OnPopupHidden = OnEditorPopupHidden;
			changeParametersPopup.gameObject.SetActiveRecursively(false);
		}
		else if(Debug.isDebugBuild && LogManager.AllowsLog())
		{
			Debug.LogWarning("Parameters Popup not set in the Editor, or was set to null");
		}

		if(changeCrateParametersPopup)
		{
			changeCrateParametersPopup.OnPopupShown = OnParametersPopupShown;
			changeCrateParametersPopup.OnPopupHidden = OnEditorPopupHidden;
			changeCrateParametersPopup.gameObject.SetActiveRecursively(false);
		}
		else if(Debug.isDebugBuild && LogManager.AllowsLog())
		{
			Debug.LogWarning("Parameters Popup not set in the Editor, or was set to null");
		}
        if (changeUploadPopup)
        {
            changeUploadPopup.OnPopupShown = OnParametersPopupShown;
            changeUploadPopup.OnPopupHidden = OnEditorPopupHidden;
            changeUploadPopup.gameObject.SetActiveRecursively(false);
            assignButtonAction(changeUploadPopup.okButton, OnUploadSelected);
            assignButtonAction(changeUploadPopup.cancelButton, OnCancelUploadSelected);
        }
        else if (Debug.isDebugBuild && LogManager.AllowsLog())
        {
            Debug.LogWarning("Upload Popup not set in the Editor, or was set to null");
        }
		if(changePinsPopup)
		{
			changePinsPopup.OnPopupShown = OnParametersPopupShown;
			changePinsPopup.OnPopupHidden = OnEditorPopupHidden;
			changePinsPopup.gameObject.SetActiveRecursively(false);
		}
		else if(Debug.isDebugBuild && LogManager.AllowsLog())
		{
			Debug.LogWarning("Pins Popup not set in the Editor, or was set to null");
		}
	}
	
	/// <summary>
	/// Maps parameter names to setter actions. Only "Blend Factor" is mapped; OnEditorPopupHidden
	/// passes each parameter value through ExecuteAction.
	/// </summary>
	public void InitializeParameterActions()
	{
		_actionMapper = new ParameterActionMapper();
		_actionMapper.Actions["Blend Factor"] = SetBlendingValue;
	}
	
	/// <summary>
	/// Replaces the button's single OnClick delegate rather than adding to it.
	/// </summary>
	public void assignButtonAction(FPLUIButton button, FPLUIButton.OnButtonDelegate callback)
	{
		if(button != null && callback != null)
		{
			button.OnClick = callback;
		}
		else if(LogManager.AllowsLog())
		{
			Debug.LogWarning("LevelEditor.assignButtonAction() -> Warning: The button and/or callback is null");
		}
	}
	
	/// <summary>
	/// Deactivates every direct child of the "panels" child object.
	/// </summary>
	private void HidePanels()
	{
		Transform parentPanels = gameObject.transform.FindChild("panels");
		foreach(Transform child in parentPanels)
		{
			child.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void OnPaintToolSelected()
	{
		paintController.SetTerrain(currentTerrain);
		paintController.Initialize();
	}
	
	/// <summary>
	/// Passes the selection to the delete, rotate, select and move tools. With pErase set, the
	/// object is deleted at once and the bear check is re-run.
	/// </summary>
	private void OnMapElementSelected(GameObject pObject, bool pErase)
	{
		_deleteTool.SetSelectedGameObject(pObject);
		_rotateTool.SetSelectedGameObject(pObject);
		_selectTool.SetSelectedGameObject(pObject);
		_moveTool.SetSelectedGameObject(pObject);
		if(pErase)
		{
			OnDeleteToolSelected(pObject);
			OnDeleteFinished();
		}
	}
	
	/// <summary>
	/// With two or more objects selected, all of them are deleted and pObject is ignored. Otherwise
	/// a MapElement is deleted only if it is selected, while an object without a MapElement, such
	/// as a group prefab, is deleted unconditionally.
	/// </summary>
	public void OnDeleteToolSelected(GameObject pObject)
	{
		if(groupGameObjects.Count > 1)
		{
			foreach(GameObject mObject in groupGameObjects)
			{
				mapGameObjects.Remove(mObject);
				DestroyObject(mObject);
			}
			groupGameObjects.Clear();
		}
		else if(pObject != null)
		{
			if(pObject.GetComponent<MapElement>() != null)
			{
				if(pObject.GetComponent<MapElement>().isSelected)
				{
					mapGameObjects.Remove(pObject);
					
					groupGameObjects.Remove(pObject);
					
					DestroyObject(pObject);				
				}
			}
			else
			{
				mapGameObjects.Remove(pObject);
				
				DestroyObject(pObject);
			}
		}
	}
	
	/// <summary>
	/// Toggles a MapElement in or out of the multi-selection. Any other object, except the
	/// temporary pivot itself, is treated as a saved group: it enables ungroup and is remembered
	/// for OnUnGroupButtonClick.
	/// </summary>
	public void OnGroupElementSelected(GameObject pObject)
	{
		if(pObject.GetComponent<MapElement>() != null)
		{
			if(!groupGameObjects.Contains(pObject))
			{
				DestroyObject(temporalParentGameObject);
				groupGameObjects.Add(pObject);
			}
			else
			{
				// Removing an object deselects it and detaches it from the pivot.
				groupGameObjects.Remove(pObject);
				
				pObject.GetComponent<MapElement>().SetSelected(false);
				
				pObject.transform.parent = null;
				
				if(temporalParentGameObject != null)
				{
					// With a single object left in the pivot, that object is detached and selected
					// alone, and the pivot is destroyed.
					if(temporalParentGameObject.transform.GetChildCount() == 1)
					{
						//Si nomas queda un elemento y se trata de un solo objeto, entonces regresar al pivote
						GameObject lastGameObject = temporalParentGameObject.transform.GetChild(0).gameObject;
						
						lastGameObject.transform.parent = null;
						
						OnMapElementSelected(lastGameObject, false);
						
						DestroyObject(temporalParentGameObject);
					}
				}
			}
			
			// The pivot is rebuilt only for two or more objects, so calculateCentroid never
			// divides by zero from here.
			if(groupGameObjects.Count > 1)
			{
				calculateCentroid(groupGameObjects);
			}
		}
		else if(pObject.tag != "TemporalGroup")
		{
			unGroupButton.IsDisable = false;
			_selectGroupPrefab = pObject;
		}

	}
	
	/// <summary>
	/// Replaces the pivot with a new one at the mean position and parents every selected object to
	/// it, so tools acting on the pivot move the whole selection.
	/// </summary>
	private void calculateCentroid(List<GameObject> pGroupObjects)
	{
		DestroyObject(temporalParentGameObject);
		temporalParentGameObject = new GameObject("TemporalGroup");
		temporalParentGameObject.tag = "TemporalGroup";
		
		Vector3 centroid = Vector3.zero;
		
		for(int i = 0; i < pGroupObjects.Count; i++)
		{
			Vector3 position = pGroupObjects[i].transform.position;
			centroid += position;
		}
		
		// For example, objects at (0,0,0) and (2,0,4) sum to (2,0,4) and give the centre (1,0,2).
		Vector3 center = centroid/pGroupObjects.Count;
		
		temporalParentGameObject.transform.position = center;
		
		
		for(int i = 0; i < pGroupObjects.Count; i++)
		{
			pGroupObjects[i].transform.parent = temporalParentGameObject.transform;
		}
	}
	
	/// <summary>
	/// For group prefabs only, meaning objects without a MapElement that sit on the
	/// "EditorGroupItem" layer, clears the selection flag of each child MapElement.
	/// </summary>
	private void DeselectOnlyGroups()
	{
		foreach(GameObject mObject in mapGameObjects)
		{
			if(mObject.GetComponent<MapElement>() == null
			 && mObject.layer == LayerMask.NameToLayer("EditorGroupItem"))
			{
				foreach(Transform transform in mObject.transform)
				{
					MapElement groupObject = transform.gameObject.GetComponent<MapElement>();
					if(groupObject != null)
					{
						transform.GetComponent<MapElement>().SetSelected(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the selection flag on every top-level map element and on the direct children of group
	/// objects, then empties the multi-selection and disables ungroup.
	/// </summary>
	private void OnDeselectAllObjectsSelected()
	{
		foreach(GameObject mObject in mapGameObjects)
		{
			if(mObject.GetComponent<MapElement>() != null)
			{
				mObject.GetComponent<MapElement>().SetSelected(false);
			}
			else
			{
				foreach(Transform transform in mObject.transform)
				{
					MapElement groupObject = transform.gameObject.GetComponent<MapElement>();
					if(groupObject != null)
					{
						transform.GetComponent<MapElement>().SetSelected(false);
					}
				}
			}
			
		}
		groupGameObjects.Clear();
		unGroupButton.IsDisable = true;
	}
	
	/// <summary>
	/// Detaches every child of the pivot and then destroys it, leaving the former children at the
	/// top level of the scene.
	/// </summary>
	private void UnAttachChildrenInTemporalGroup()
	{
		if(temporalParentGameObject != null)
		{
			// Children are first copied into a list, because reparenting while iterating the
			// transform changes the child collection being iterated.
			List<GameObject> mGameObjects = new List<GameObject>();
			
			foreach(Transform transform in temporalParentGameObject.transform)
			{			
				mGameObjects.Add(transform.gameObject);
			}
			
			for(int i = 0; i < mGameObjects.Count; i++)
			{
				mGameObjects[i].transform.parent = null;
			}
			
			mGameObjects.Clear();
			
			DestroyObject(temporalParentGameObject);
		}
	}
	
	/// <summary>
	/// Tells the move tool that the switch came from the select tool before switching to it.
	/// </summary>
	private void OnMovePreviewSelecteObject()
	{
		_moveTool.NeedChangeFromSelect = true;
		setToolByKey("move_item_button");
	}
	
	/// <summary>
	/// Tells the select tool that the switch came from the move tool before switching back to it.
	/// </summary>
	private void ReturnToSelectTool()
	{
		_selectTool.ComeFromMoveTool = true;
		setToolByKey("select_item_button");
	}
	
	/// <summary>
	/// Shared completion handler for delete, move, rotate and item creation. It only re-runs the
	/// bear check, which gates play and the bear camera.
	/// </summary>
	public void OnDeleteFinished()
	{
		CheckForBearInScene();
	}

	/// <summary>
	/// Stores the rotation and passes it to the items tool, so the next placed item snaps to it.
	/// </summary>
	public void OnSetRotationFinishedEvent(Quaternion rotation)
	{
		_lastRotation = rotation;
		itemsTool.SnapRotation = _lastRotation;
	}
	
	/// <summary>
	/// Text that does not parse as a float leaves the blending factor unchanged.
	/// </summary>
	private void SetBlendingValue(System.Object newValue)
	{
		float blendFactor = 1.0f;
		bool result = System.Single.TryParse(newValue.ToString(), out blendFactor);
		if(result)
		{
			paintController.SetBrushesBlendingFactor(blendFactor);
		}
	}
	
	/// <summary>
	/// The selection counts as pins only when every object is named "pb_pin_prefab_1_pf(Clone)"; an
	/// empty selection would also count. Pin groups go to the pin groups folder, all others to the
	/// groups folder.
	/// </summary>
	private void OnGroupButtonClick(FPLUIButton sender)
	{
		bool isPin = true;

		foreach(GameObject go in groupGameObjects)
		{
			if(go.name != "pb_pin_prefab_1_pf(Clone)")
			{
				isPin = false;
				break;
			}
		}
		
		string _path;

		if(!isPin)
		{
			_path = _groupsSavePath;
		}
		else
		{
			_path = _pinGroupsSavePath;
		}

		_browser.SaveGroup("",_path, groupGameObjects, this);
	}
	
	/// <summary>
	/// Deselects everything, moves each child of the chosen group prefab to the top level and into
	/// mapGameObjects, and then removes and destroys the group object.
	/// </summary>
	private void OnUnGroupButtonClick(FPLUIButton sender)
	{
		OnDeselectAllObjectsSelected();
		
		GameObject fatherObject = _selectGroupPrefab;
		
		if(fatherObject != null)
		{
			List<GameObject> childrenObjects = new List<GameObject>();
			
			foreach(Transform transform in fatherObject.transform)
			{			
				childrenObjects.Add(transform.gameObject);
			}
			
			for(int i = 0; i < childrenObjects.Count; i++)
			{
				childrenObjects[i].transform.parent = null;
				mapGameObjects.Add(childrenObjects[i]);
			}
			
			childrenObjects.Clear();
			
			mapGameObjects.Remove(_selectGroupPrefab);
			GameObject.DestroyObject(_selectGroupPrefab);
			GameObject.DestroyObject(fatherObject);
		}
	}
	
	/// <summary>
	/// Same toggle as the C key.
	/// </summary>
	private void OnShowCollidersButtonClick(FPLUIButton sender)
	{
		if(!_hideColliders)
		{
			ShowObjectsColliders(true);
			_hideColliders = true;
		}
		else
		{
			ShowObjectsColliders(false);
			_hideColliders = false;
		}
	}

	/// <summary>
	/// Each click flips the trail system on or off through setStateTrailBtn.
	/// </summary>
	private void OnDrawTrailsButtonClick(FPLUIButton sender)
	{
		setStateTrailBtn();
	}

	/// <summary>
	/// Delegates to the path manager's ManegeViews.
	/// </summary>
	private void OnTrailsViewerButtonClick(FPLUIButton sender)
	{
		_pathmanager.ManegeViews();
	}
	/// <summary>
	/// Flips _drawTrails and the manager's EnableTrailSystem together and updates the checkbox
	/// sprite. The trails viewer button is enabled only while at least one trail exists.
	/// </summary>
	private void setStateTrailBtn()
	{
		if(!_drawTrails)
		{
			_pathmanager.EnableTrailSystem = true;
			_drawTrails = true;
			
			drawTrailsSprite.GotoAndStop("checked");
		}
		else
		{
			_pathmanager.EnableTrailSystem = false;
			_drawTrails = false;
			
			drawTrailsSprite.GotoAndStop("unchecked");
		}
		
        if (trailsViewerButton)
        {
		
			if(_pathmanager.trailsList.Count > 0)
			{
				trailsViewerButton.IsDisable = false;
			}
			else
			{
				trailsViewerButton.IsDisable = true;
			}
        }
	}

	
	/// <summary>
	/// For each map object with the bear clone name, takes its "camera" child. If the bear camera
	/// is not yet shown, it enables that camera, hides the UI and shows the escape message.
	/// </summary>
	private void OnShowBearCameraButtonClick(FPLUIButton sender)
	{
		for (int i= 0; i < mapGameObjects.Count; i++)
		{
			if (mapGameObjects[i].name == "arctic_bear_editor_pf(Clone)")
			{
				GameObject model = mapGameObjects[i].gameObject;
				_bearCamera = model.transform.FindChild("camera").camera;
				if (!_showBearCamera)
				{
					_showBearCamera = true;
					_bearCamera.enabled = true;
					UIShowing(false);
					_hideUI = true;
					cameraEscapeMessage.enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Reverses OnShowBearCameraButtonClick, but only when a bear camera was found and is currently
	/// showing.
	/// </summary>
	private void HideBearCamera()
	{
		if(_bearCamera != null && _showBearCamera)
		{
			_showBearCamera = false;
			_bearCamera.enabled = false;
			UIShowing(true);
			_hideUI = false;
			cameraEscapeMessage.enabled = false;
		}
	}
	
	/// <summary>
	/// Removes the static tool subscriptions and resets trails before leaving the scene. It then
	/// stores the terrain colours, builds the map XML with parameters, scoring and fly path, and
	/// saves it under TEMPORAL_EDITOR_LEVEL_NAME.
	/// </summary>
	private void OnPlayButtonClick(FPLUIButton sender)
	{
		CleanDelegates();
		_pathmanager.ResetTrails();
		
		Color[] mapColors = paintController.GetTerrainColors();
		commandControler.MapColorsArray = mapColors;

		String fileName = "tempLevel";

		// The file name comes from the opened file if there is one, else from the pending save
		// name, else it is empty.
		if(_browser.NameOfFileOpened != string.Empty)
		{
			fileName = _browser.NameOfFileOpened + ".map";
		}else if(_browser.NameOfFileToSave != string.Empty)
		{
			fileName = _browser.NameOfFileToSave + ".map";
		}else
		{
			fileName = string.Empty;
		}

		FPLXML map = commandControler.BuildXML4(fileName, mapGameObjects, changeParametersPopup.ParameterValues, changePinsPopup.ScoringInfo, changePinsPopup.ScoringValues, splineRootController.cameraPath, splineRootController.FlyPathDuration);
		map.SavePreferences(TEMPORAL_EDITOR_LEVEL_NAME);
		// The default environment goes straight to the arcade loading screen, through the
		// MenuManager found on the "MenuController" tagged object.
		if(_currentEvironment.Equals(DEFAULT_EVIROMENT))
		{
			MenuManager.currentIngame = MenuManager.Ingames.ARCADE;
			MenuManager.saveScreen = MenuManager.Screens.ARCADE_LOADING_SCREEN;
			PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.EDITOR_LOAD;
			MenuManager.comeFromEditor = true;
			GameObject mm = GameObject.FindGameObjectWithTag("MenuController");
			mm.GetComponent<MenuManager>().Goto(MenuManager.Screens.ARCADE_LOADING_SCREEN, null);
		}
		else
		{
			// Other environments are looked up as a package whose id equals the environment name.
			// A missing package only logs a warning.
			DownloadablePackagesManager.Instance.LoadFakeData();
			PackageData assetBundle = DownloadablePackagesManager.Instance.GetDLCPackageWithId(_currentEvironment);
			if(assetBundle != null)
			{
				if(_activityIndicator == null)
				{
					_activityIndicator = new ActivityIndicatorScreenController(gameObject, true, true);
				}
				_activityIndicator.StartActivityIndicator();
				sender.IsDisable = true;
				Debug.LogError("NOT IMPLEMENTED");
			}
			else if(LogManager.AllowsLog())
			{
				Debug.LogWarning("The package could not be found using the id: " + _currentEvironment);
			}
		}
	}
	
	private void OnBundleDownloadComplete(AssetBundle bundle)
	{
		if(bundle != null)
		{
			PackageData assetBundle = DownloadablePackagesManager.Instance.GetDLCPackageWithId(_currentEvironment);
			LevelSelectProcessUtils.SelectPackage(assetBundle);
			PolarBowlerArcadeLoadingScreen.currentTypeOfLoading = PolarBowlerArcadeLoadingScreen.LoadType.EDITOR_LOAD;
			MenuManager.currentIngame = MenuManager.Ingames.ARCADE;
			MenuManager.saveScreen = MenuManager.Screens.ARCADE_LOADING_SCREEN;
			MenuManager.comeFromEditor = true;
			Application.LoadLevel("pb_arcade_loading_scene");
		}
		else if(LogManager.AllowsLog())
		{
			Debug.LogWarning("The download could not be completed correctly");
		}
		_activityIndicator.StopActivityIndicator(true);
	}
	
	/// <summary>
	/// Must mirror every static subscription made in Start. Otherwise the tools' events would keep
	/// invoking this editor's handlers after the scene changes.
	/// </summary>
	private void CleanDelegates()
	{
		SelectTool.objectSelectedEvent -= OnMapElementSelected;
		SelectTool.groupObjectSelectedEvent -= OnGroupElementSelected;
		SelectTool.deselectAllObjectsEvent -= OnDeselectAllObjectsSelected;
		SelectTool.unAttachChildrenEvent -= UnAttachChildrenInTemporalGroup;
		SelectTool.changeToMoveToolEvent -= OnMovePreviewSelecteObject;
		SelectTool.lookPointCameraActivatedEvent -= OnActivateLookCamera;
		SelectTool.deselectOnlyGroupsEvent -= DeselectOnlyGroups;
		SelectTool.crateSelectedEvent -= OnCrateDoubleClick;
		
		MoveTool.objectSelectedEvent -= OnMapElementSelected;
		MoveTool.deselectAllObjectsEvent -= OnDeselectAllObjectsSelected;
		MoveTool.OnDeselectAllObjectsSelectedEvent -= UnAttachChildrenInTemporalGroup;
		MoveTool.moveObjectFinished -= OnDeleteFinished;
		MoveTool.returnToSelectTool -= ReturnToSelectTool;
		MoveTool.groupObjectSelectedEvent -= OnGroupElementSelected;
		
		RotateTool.deselectAllObjectsEvent -= OnDeselectAllObjectsSelected;
		RotateTool.objectSelectedEvent -= OnMapElementSelected;
		RotateTool.unAttachChildrenEvent -= UnAttachChildrenInTemporalGroup;
		RotateTool.rotateFinishedEvent -= OnDeleteFinished;
		RotateTool.setRotationFinishedEvent -= OnSetRotationFinishedEvent;
		RotateTool.groupObjectSelectedEvent -= OnGroupElementSelected;
		
		ItemsTool.OnPrefabCreated -= OnNewPrefabCreated;
		
		DeleteTool.removeFromMapElements -= OnDeleteToolSelected;
		DeleteTool.endDelete -= OnDeleteFinished;
	}
	
	/// <summary>
	/// Closes the level parameters popup and opens the crate popup with null, which shows the
	/// global crate parameters.
	/// </summary>
	private void OnCratesButtonClick(FPLUIButton sender)
	{
		changeParametersPopup.OnCloseButtonClick(null);
		OnCrateDoubleClick(null);
	}
	/// <summary>
	/// Closes the level parameters popup before opening the pins window.
	/// </summary>
	private void OnPinsButtonClick(FPLUIButton sender)
	{
		changeParametersPopup.OnCloseButtonClick(null);
		OpenPinsWindow();
	}
	/// <summary>
	/// Marks the fly panel as open on the move, select and rotate tools before showing it.
	/// </summary>
	private void OnFlyOverButtonClick(FPLUIButton sender)
	{		
		_moveTool.FlyPanelOpen = true;
		_selectTool.FlyPanelOpen = true;
		_rotateTool.FlyPanelOpen = true;
		
		OpenFlyPanel();
	}
	
	private void OnDebugButtonClick(FPLUIButton sender)
	{
		OpenDebugWindow();
	}
	
	private void OpenDebugWindow()
	{
		debugWindow.SetActiveRecursively(true);
		HandleButtonsStateManually(true);
		ManageToolAvailability(true);
		CleanObjectGuide();
		CleanAndResetTools();
	}
	
	public void CloseDebugWindow()
	{
		debugWindow.SetActiveRecursively(false);
		HandleButtonsStateManually(false);
		ManageToolAvailability(false);
	}
	
	/// <summary>
	/// Disables or enables the toolbar and the main buttons together. On re-enable, play and bear
	/// camera follow bear presence and the trails viewer follows the trail count, rather than all
	/// being switched on. Quick save, ungroup and upload are left as they are.
	/// </summary>
	private void HandleButtonsStateManually(bool pValue)
	{
		_buttonsOff = pValue;
		foreach(FPLUICheckBox chk in toolBar._checkBoxes)
		{
			 chk.IsDisable = pValue;
		}
		fileButton.IsDisable = pValue;
		newMapButton.IsDisable = pValue;
		saveMapButton.IsDisable = pValue;
		openMapButton.IsDisable = pValue;
		paramsButton.IsDisable = pValue;
		flyButton.IsDisable = pValue;
		debugButton.IsDisable = pValue;
		playButton.IsDisable = pValue;
		groupButton.IsDisable = pValue;
		showCollidersButton.IsDisable = pValue;
		showBearCameraButton.IsDisable = pValue;
		drawTrailsButton.IsDisable = pValue;
		trailsViewerButton.IsDisable = pValue;
		if(!pValue)
		{
			CheckForBearInScene();
			trailsViewerButton.IsDisable = _pathmanager.trailsList.Count == 0;
		}
	}
	
	/// <summary>
	/// Switches to the select tool, parks the object guide, hides panels, clears the selection and
	/// the pivot, then shows the fly panel and the camera path.
	/// </summary>
	private void OpenFlyPanel()
	{
		setToolByKey("select_item_button");
		
		CleanObjectGuide();
		
		HidePanels();
		OnDeselectAllObjectsSelected();
		UnAttachChildrenInTemporalGroup();
		
		flyOverPanel.SetActiveRecursively(true);	

		splineRootController.managePathShowing(true);
        _inFlyPanel = true;
	}
	
	private void OnParamsButtonClick(FPLUIButton sender)
	{
		OpenParamsButton();
	}

	/// <summary>
	/// Opens the parameters popup and closes it again at once.
	/// </summary>
	private void SetParamsAtOnce()
	{
		OpenParamsButton();
		changeParametersPopup.CloseWindow();
	}

	/// <summary>
	/// Opens the pins window and closes it again at once.
	/// </summary>
	private void SetScoringAtOnce()
	{
		OpenPinsWindow();
		changePinsPopup.CloseWindow();
	}
	
	/// <summary>
	/// The popup's hidden and shown handlers are set again on every open before it is activated and
	/// shown.
	/// </summary>
	private void OpenParamsButton()
	{
		CleanObjectGuide();
		
		changeParametersPopup.OnPopupHidden = OnEditorPopupHidden;
		changeParametersPopup.OnPopupShown = OnParametersPopupShown; 
		changeParametersPopup.gameObject.SetActiveRecursively(true);
		changeParametersPopup.Show();
		
		CleanAndResetTools();
	}
	
	/// <summary>
	/// With obj set, the crate popup edits that crate; with null, it edits the global crate
	/// settings held by this editor.
	/// </summary>
	public void OnCrateDoubleClick(GameObject obj)
	{
		CleanObjectGuide();
		
		changeCrateParametersPopup.OnPopupHidden = OnEditorPopupHidden;
		changeCrateParametersPopup.OnPopupShown = OnParametersPopupShown;
		changeCrateParametersPopup.gameObject.SetActiveRecursively(true);
		changeCrateParametersPopup.Show();
		if(obj != null)
		{
			changeCrateParametersPopup.SetParameters(obj);
		}
		else
		{
			changeCrateParametersPopup.SetGlobalParameters(this);
		}
		
		CleanAndResetTools();
	}
	
	/// <summary>
	/// Raises _hideUI, which keeps tools and UI disabled until OnEditorPopupHidden clears it for
	/// this popup.
	/// </summary>
	public void OpenPinsWindow()
	{
		CleanObjectGuide();
		
		changePinsPopup.OnPopupHidden = OnEditorPopupHidden;
		changePinsPopup.gameObject.SetActiveRecursively(true);
		changePinsPopup.Show();
		
		_hideUI = true;
		
		CleanAndResetTools();
	}
	
	/// <summary>
	/// Hides the fly path, clears the fly-panel flags on the three tools, switches to the select
	/// tool and hides every panel.
	/// </summary>
	public void CleanAndResetTools()
	{
		splineRootController.managePathShowing(false);
		
		_moveTool.FlyPanelOpen = false; 
		_selectTool.FlyPanelOpen = false; 
		_rotateTool.FlyPanelOpen = false; 
		
		setToolByKey("select_item_button");
		CleanObjectGuide();
		HidePanels();
	}
	
	/// <summary>
	/// Closes the environment popup, shows the file menu, and leaves fly mode the same way as
	/// CleanAndResetTools.
	/// </summary>
	private void OnFileButtonClick(FPLUIButton sender)
	{
		CleanObjectGuide();
		
		HidePanels();
		
		setToolByKey("select_item_button");
		
		if(selectEnvironmentPopup != null)
		{
			selectEnvironmentPopup.Hide(true);
		}
		
		if(fileMenuPanel)
		{			
			fileMenuPanel.gameObject.SetActiveRecursively(true);
		}
		splineRootController.managePathShowing(false);
		_moveTool.FlyPanelOpen = false;
		_selectTool.FlyPanelOpen = false;
		_rotateTool.FlyPanelOpen = false;
	}
	
	/// <summary>
	/// Runs when the toolbar's selected checkbox changes. drag_button is kept out of _lastTool, so
	/// releasing Space returns to the tool used before panning. Only a checkbox whose customTag is
	/// a Tool gets selectTool and becomes current.
	/// </summary>
	private void OnSelectedToolChanged(FPLUICheckBoxGroup toolBar)
	{
		if(toolBar.SelectedCheckBox.gameObject.name != "item_category_button")
		{
			saveItemAndCategory();
		}
		if(toolBar.SelectedCheckBox.gameObject.name != "drag_button")
		{
			_lastTool = toolBar.SelectedCheckBox.gameObject.name;
		}
		FPLUICheckBox aToolBarItem = toolBar.SelectedCheckBox;
		
		ManagePanelsShowing(false);
		
		CleanObjectGuide();
		
		if(aToolBarItem.customTag != null)
		{
			Tool t = aToolBarItem.customTag as Tool;
			
			if(t != null)
			{
				t.selectTool();
				_currentTool = t;
			}
			if(toolBar.SelectedCheckBox.gameObject.name == "item_category_button")
			{
				loadItemAndCategory();
			}
		}
	}
	
	/// <summary>
	/// Runs before _currentTool is replaced, so _currentTool is still the previous tool here. A
	/// click on an item, eraser or paint checkbox leaves fly mode and hides panels. Otherwise
	/// panels are hidden only when leaving the paint or eraser tool.
	/// </summary>
	private void ManagePanelsShowing(bool hotKey)
	{
		if(!hotKey)
		{
			if(toolBar.SelectedCheckBox.gameObject.name == "item_category_button" 
			|| toolBar.SelectedCheckBox.gameObject.name == "eraser_button" 
			|| toolBar.SelectedCheckBox.gameObject.name == "paint_button"
			|| toolBar.SelectedCheckBox.gameObject.name == "EraserTool")
			{
				splineRootController.managePathShowing(false);
				_moveTool.FlyPanelOpen = false; 
				_selectTool.FlyPanelOpen = false; 
				_rotateTool.FlyPanelOpen = false; 
				HidePanels();
				_inFlyPanel = false;
			}
			else
			{			
				if(_currentTool != null)
				{
					if(_currentTool.ToString() == "PaintTool" || _currentTool.ToString() == "EraserTool")
					{
						HidePanels();
					}
				}
			}
		}
		else
		{
			if(_currentTool != null)
			{
				if(_currentTool.ToString() == "PaintTool" || _currentTool.ToString() == "EraserTool")
				{
					HidePanels();
				}
			}
		}
	}
	
	/// <summary>
	/// Parks the placement guide at (1000,1000,1000), out of view, instead of destroying it.
	/// </summary>
	private void CleanObjectGuide()
	{
		if(itemsTool._objectGuide != null)
		{
			itemsTool._objectGuide.transform.position = new Vector3(1000.0f, 1000.0f, 1000.0f);
		}
	}
	
	/// <summary>
	/// "quick_save_button" requests a quick save; "save_button" or any other name requests a full
	/// save.
	/// </summary>
	private void OnSaveMapClick(FPLUIButton sender)
	{
		bool isQuickSave = false;
		if(sender.gameObject.name.Equals("save_button"))
		{
			isQuickSave = false;
		}
		else if(sender.gameObject.name.Equals("quick_save_button"))
		{
			isQuickSave = true;
		}
		
		Color[] mapColors = paintController.GetTerrainColors();

		_browser.SaveFile("",_mapsSavePath, mapGameObjects, mapColors, this, splineRootController.cameraPath, splineRootController.FlyPathDuration, isQuickSave, commandControler.CurrentMapName);
	}
	
	private void OnOpenMapClick(FPLUIButton sender)
	{
		_browser.OpenFile(_mapsSavePath, itemsController, this, paintController, splineRootController);
	}
	
	private void OnUploadMapClick(FPLUIButton sender)
	{
		CleanObjectGuide();
		
		changeUploadPopup.OnPopupHidden = OnEditorPopupHidden;
		changeUploadPopup.OnPopupShown = OnParametersPopupShown;
		changeUploadPopup.gameObject.SetActiveRecursively(true);
		changeUploadPopup.Show();

		CleanAndResetTools();
	}
	
	/// <summary>
	/// The toolbar and main buttons stay disabled until a terrain is picked or the popup is
	/// cancelled.
	/// </summary>
	private void OnNewMapClick(FPLUIButton sender)
	{
		selectEnvironmentPopup.gameObject.SetActiveRecursively(true);
		selectEnvironmentPopup.Show();
		HandleButtonsStateManually(true);
	}
	// Clase FPLUIPopup avisa cuando se ha puesto visible con:
	private void OnParametersPopupShown(FPLUIPopup sender)
	{
		_hideUI = true;
	}
	
	// Avisa cuando no es visible 
	private void OnEditorPopupHidden(FPLUIPopup sender)
	{		
		// Parameter actions are applied only when the level parameters popup closes. Each of the
		// four popups handled here clears _hideUI.
		if(sender == changeParametersPopup)
		{
			foreach(var parameter in changeParametersPopup.ParameterValues)
			{
				_actionMapper.ExecuteAction(parameter.Key, parameter.Value);
			}
			_hideUI = false;
		}
		if(sender == changeCrateParametersPopup)
		{
			_hideUI = false;
		}
		if(sender == changeUploadPopup)
		{
			_hideUI = false;
		}
		if (sender == changePinsPopup)
		{
			_hideUI = false;
		}
	}
	
	private void OnEnvironmentSelected(FPLUIButton sender)
	{
		SetEvironment(false);
	}

	/// <summary>
	/// With isLoadingMap set, only reloads the items for the stored environment. Otherwise it takes
	/// the chosen environment from the popup, builds a display-name-to-prefab-id terrain list,
	/// reloads the items, shows the terrain popup with cancel disabled, and resets the level state.
	/// </summary>
	public void SetEvironment(bool isLoadingMap)
	{
		if(!isLoadingMap)
		{
			selectEnvironmentPopup.Hide(true);
			if(selectTerrainPopup)
			{
				String enviromentName = selectEnvironmentPopup.options.SelectedCheckBox.customTag as String;
				_currentEvironment = enviromentName;
				FPLXML setupXML = new FPLXML(levelEditorResources);
				BELVONIATag environments = setupXML.Children["properties"].Children["eviroments"];

				Dictionary<string, string>terrain = new Dictionary<string, string>();
				
				if(environments.Children.ContainsKey(enviromentName))
				{
					BELVONIATag enviroment = environments.Children[enviromentName];
					List<BELVONIATag> terrains = enviroment.Children["terrains"].ChildrenList["terrain"];
					
					foreach(BELVONIATag element in terrains)
					{
						terrain.Add(element.GetStringAttribute("displayName"), element.GetStringAttribute("prefabId"));
					}    
				}
				LoadEditorItems(enviromentName);
				selectTerrainPopup.gameObject.SetActiveRecursively(true);
				selectTerrainPopup.DisplayScrollItems(terrain);
				selectTerrainPopup.Show();
				selectTerrainPopup.cancelButton.IsDisable = true;

				ResetOthers();
			}
		}
		else
		{
			LoadEditorItems(_currentEvironment);
		}
	}
	
	/// <summary>
	/// Discards the temporary level, the opened file name, trails, parameter values and pins, and
	/// reloads the global crate defaults.
	/// </summary>
	private void ResetOthers()
	{
		PlayerPrefs.DeleteKey(TEMPORAL_EDITOR_LEVEL_NAME);
		_browser.NameOfFileOpened = string.Empty;

		
		_pathmanager.ResetTrails();
		changeParametersPopup.ParameterValues.Clear();
		
		GetCrateGlobalPreferences();
		
		changePinsPopup.ClearAll();

		// Flips the trail drawing state through setStateTrailBtn.
		setStateTrailBtn();
	}
	/// <summary>
	/// Applies the chosen terrain for the chosen environment, re-enables the buttons, and resets
	/// the zoom and pan.
	/// </summary>
	private void OnTerrainSelected(FPLUIButton sender)
	{
		selectTerrainPopup.Hide(true);
		String enviromentName = selectEnvironmentPopup.options.SelectedCheckBox.customTag as String;
		_currentEvironment = enviromentName;
		String terrainName = selectTerrainPopup.options.SelectedCheckBox.customTag as String;
		SetTerrain(terrainName, enviromentName);
		HandleButtonsStateManually(false);	
		CheckForBearInScene();
		setDefaulZoom();
		setDefaulPan();
	}
	public void setDefaulZoom()
	{
		_camera3d.orthographicSize = DEFAULT_INITIAL_ZOOM;
	}

	public void setDefaulPan()
	{
		_camera3d.transform.position = DEFAULT_INITIAL_PAN_POSITION;
	}
	private void OnUploadSelected(FPLUIButton sender)
	{
	}
	
	private void OnCancelUploadSelected(FPLUIButton sender)
	{
		changeUploadPopup.mapName.Text = String.Empty;
		changeUploadPopup.gameObject.SetActiveRecursively(false);
		changeUploadPopup.Hide(true);
	}
	
	private void OnCancelSelected(FPLUIButton sender)
	{
		if(selectTerrainPopup)
		{
			selectTerrainPopup.gameObject.SetActiveRecursively(false);
			selectTerrainPopup.Hide(true);
		}
		if(selectEnvironmentPopup)
		{
			selectEnvironmentPopup.gameObject.SetActiveRecursively(false);
			selectEnvironmentPopup.Hide(true);
		}
		
		HandleButtonsStateManually(false);
		ManageToolAvailability(true);
	}
	
	/// <summary>
	/// Uses the last terrain type whose name equals pName, and falls back to the first entry when
	/// none matches. The old terrain is destroyed, the world is cleaned, and the new one is built.
	/// With an empty list, only the old terrain is destroyed and warnings are logged.
	/// </summary>
	public void SetTerrain(String pName, String pEnviroment)
	{
		GameObject mEnviroment = terrainTypes.Count > 0 ? terrainTypes[0] : null;
		if(mEnviroment != null)
		{
			foreach(GameObject environment in terrainTypes)
			{
				if(environment.name.Equals(pName))
				{				
					mEnviroment = environment;
				}
			}
		}
		else if(LogManager.AllowsLog())
		{
			Debug.LogWarning("The terrain type list is empty. Plase check assignations in the Unity Editor");
		}
		if(currentTerrain != null)
		{
			UnityEngine.Object.Destroy(currentTerrain);
		}
		
		if(mEnviroment != null)
		{
			commandControler.CleanWorld();
		
			String myEnviroment = pName;
			_terrainName = myEnviroment;
			
			changeTerrain(mEnviroment, myEnviroment);
		
			paintController.ResetTerrain();
			
			if(quickSaveMapButton)
			{
				quickSaveMapButton.IsDisable = true;
			}
			
			if(_browser.mapName)
			{
				_browser.mapName.Text = string.Empty;
				_browser.NameOfFileToSave = string.Empty;
			}
		}
		else
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("Terrain not found on the terrain list. Check terrain ids");
			}
		}
	}
	
	/// <summary>
	/// Instantiates the terrain prefab under the given name and points the grid and the paint
	/// controller at the new instance.
	/// </summary>
	public void changeTerrain(GameObject terrainPrefab, string terrainObjectName)
	{
		if(currentTerrain != null)
		{
			UnityEngine.Object.Destroy(currentTerrain);
		}
		
		currentTerrain = Instantiate(terrainPrefab) as GameObject;
		currentTerrain.name = terrainObjectName;
		gridController.terrain = currentTerrain.GetComponent<TerrainProperties>();
		paintController.SetTerrain(currentTerrain);
	}
	
	/// <summary>
	/// Per-frame order: tools first, then the group button state, then the decision that enables or
	/// disables UI and tools, and last the Escape and H/C handling.
	/// </summary>
	void Update ()
	{
		//Tools Update
		if(_currentTool != null)
		{	
			_currentTool.Update();
		}
		
		if(_zoomTool != null)
		{
			_zoomTool.Update();
		}
		
		if(_deleteTool != null)
		{
			_deleteTool.Update();
		}
		
		if(groupGameObjects != null)
		{
			// Grouping needs at least two selected objects.
			if(groupGameObjects.Count > 1)
			{
				if (groupButton)
				{
					groupButton.IsDisable = false;
				}
			}
			else
			{
				if (groupButton)
				{
					groupButton.IsDisable = true;
				}
			}
		}
		
		// While the browser window is open or the UI is hidden, all UI components and tools are
		// disabled and hotkeys are skipped. Otherwise tools are re-enabled and hotkeys read,
		// unless _buttonsOff is set.
		if(_browser.windowOpen || _hideUI)
		{
			FPLUIComponent.AreAllComponentsDisabled = true;
			ManageToolAvailability(true);
		}
		else
		{
			FPLUIComponent.AreAllComponentsDisabled = false;
			if(!_buttonsOff)
			{
				ManageToolAvailability(false);
				selectToolByKey();
			}
		}
		
		ManageBearCamera();
		ManageUIShowing();
	}
	
	/// <summary>
	/// true disables, false enables; the call is forwarded to each tool that exists.
	/// </summary>
	private void ManageToolAvailability(bool pValue)
	{
		if (_selectTool != null)
		{
			_selectTool.DisableTool(pValue);
		}
		if (_moveTool != null)
		{
			_moveTool.DisableTool(pValue);
		}
		if (_rotateTool != null)
		{
			_rotateTool.DisableTool(pValue);
		}
		if (_zoomTool != null)
		{
			_zoomTool.DisableTool(pValue);
		}
		if (_deleteTool != null)
		{
			_deleteTool.DisableTool(pValue);
		}
		if (_panTool != null)
		{
			_panTool.DisableTool(pValue);
		}
		if (itemsTool != null)
		{
			itemsTool.DisableTool(pValue);
		}
	}
	
	/// <summary>
	/// Play and the bear camera button are enabled exactly when mapGameObjects contains an object
	/// named "arctic_bear_editor_pf(Clone)". Null entries are skipped.
	/// </summary>
	public void CheckForBearInScene()
	{
		bool foundBear = false;
		foreach(GameObject obj in mapGameObjects)
		{
			if (obj != null)
			{
				if (obj.name == "arctic_bear_editor_pf(Clone)")
				{
					foundBear = true;
				}
			}
		}
		if (foundBear)
		{
			if(showBearCameraButton)
			{
				showBearCameraButton.IsDisable = false;
			}
			if(playButton)
			{
				playButton.IsDisable = false;
			}
		}
		else
		{
			if(playButton)
			{
				playButton.IsDisable = true;
			}
			if(showBearCameraButton)
			{
				showBearCameraButton.IsDisable = true;
			}
		}
	}

    /// <summary>
    /// Registers an object placed by the items tool as part of the map, then re-runs the bear
    /// check.
    /// </summary>
    private void OnNewPrefabCreated( GameObject mapObject ) 
    {
        mapGameObjects.Add( mapObject );

        OnDeleteFinished();
    }
	
	/// <summary>
	/// Reads the global crate settings, checkbox definitions and parameter names from
	/// parametersDescription. Boolean.Parse throws if an attribute is not "True" or "False".
	/// </summary>
	private void GetCrateGlobalPreferences()
	{
		ParametersParser pp = new ParametersParser();
			
		BELVONIATag tgLobalParameters = pp.extractGlobalParameters(parametersDescription);
		_useApareanceProb = Boolean.Parse(tgLobalParameters.Attributes["useApareanceProb"]);
		_useBoostPreferences = Boolean.Parse(tgLobalParameters.Attributes["useBoostPreferences"]);
		_apareanceProbability = tgLobalParameters.Attributes["apareanceProb"];
	
		_globalCheckboxes = pp.extractGlobalCheckboxes(parametersDescription);
		_crateParameters = pp.extractParameterNames(parametersDescription);
	}
	
	private void setCrateGlobalPreferences(GameObject mapObject)
	{
		if(mapObject.GetComponent<CrateProperties>() != null)
		{
			CrateProperties  aCrateInfo = mapObject.GetComponent<CrateProperties>();
			aCrateInfo.UseBoostPreferences = _useBoostPreferences;
			aCrateInfo.UseProbability = _useApareanceProb;
			aCrateInfo.probability = _apareanceProbability;
			
			int i = 0;
			foreach(String parameter in _crateParameters)
			{
				aCrateInfo.ParameterValues.Add(parameter, Boolean.Parse(_globalCheckboxes[i].Attributes["defaultValue"]));
				i++;
			}
		}
	}
	
	/// <summary>
	/// Runs before painting. The text must parse to a value from 0 to 1: "0.5" applies 0.5. In a
	/// debug build, "1.5" or "abc" resets the field and the factor to 0.2; in other builds invalid
	/// text leaves the factor unchanged.
	/// </summary>
	private void BeforePaint()
	{
		if(paintController.blendFactorText)
		{
			String value = paintController.blendFactorText.Text;
			float result = 1.0f;
			bool validate = float.TryParse(value, out result);
			if(validate && (result >= 0.0f && result <= 1.0f))
			{
				paintController.SetBrushesBlendingFactor(result);
			}
			else if(Debug.isDebugBuild)
			{
				if(LogManager.AllowsLog())
				{
					Debug.LogWarning("Not a valid blend factor");
				}
				paintController.blendFactorText.Text = "0.2";
				paintController.SetBrushesBlendingFactor(0.2f);
			}
		}
		else if(Debug.isDebugBuild && LogManager.AllowsLog())
		{
			Debug.LogWarning("The blend factor text field is not assigned on the Editor or was set to null");
		}
	}
	
	/// <summary>
	/// Each MapElement object, and each child of a group object, must have a child named
	/// "collider". Its renderer is switched on or off.
	/// </summary>
	private void ShowObjectsColliders(bool pShow)
	{
		for(int i = 0; i < mapGameObjects.Count; i++)
		{
			if (mapGameObjects[i].GetComponent<MapElement>() != null)
			{
				GameObject collischild = mapGameObjects[i].transform.Find("collider").gameObject;
				if(collischild.renderer != null)
					collischild.renderer.enabled = pShow;
			}
			else
			{
				foreach(Transform transform in mapGameObjects[i].transform)
				{
					GameObject collischild = transform.transform.Find("collider").gameObject;
					if(collischild.renderer != null)
						collischild.renderer.enabled = pShow;
				}
			}
		}
	}
	
	/// <summary>
	/// Enables the given camera and its parent's ExtendedFlycam, locks the cursor, shows the
	/// escape, instructions and height messages, and hides the UI.
	/// </summary>
	private void OnActivateLookCamera(Camera camera)
	{
		_lookPointCamera = camera;
		
		_showLookPointCamera = true;
		_lookPointCamera.enabled = true;
		
		if(_lookPointCamera.transform.parent.GetComponent<ExtendedFlycam>() != null)
		{
			_lookPointCamera.transform.parent.GetComponent<ExtendedFlycam>().enabled = true;
		}
		
		Screen.lockCursor = true;
		cameraEscapeMessage.enabled = true;
		instructionsMessage.enabled = true;
		lookPointHeightInfoMessage.enabled = true;
		UIShowing(false);
	}
	
	/// <summary>
	/// Reverses OnActivateLookCamera, then moves the 3D camera over the look camera's x and z while
	/// keeping its own height.
	/// </summary>
	private void DesactivateLookCamera()
	{
		_showLookPointCamera = false;
		_lookPointCamera.enabled = false;
		
		if(_lookPointCamera.transform.parent.GetComponent<ExtendedFlycam>() != null)
		{
			_lookPointCamera.transform.parent.GetComponent<ExtendedFlycam>().enabled = false;
		}
		
		Screen.lockCursor = false;
		cameraEscapeMessage.enabled = false;
		instructionsMessage.enabled = false;
		lookPointHeightInfoMessage.enabled = false;
		UIShowing(true);
		
		_camera3d.transform.position = new Vector3(_lookPointCamera.transform.position.x, _camera3d.transform.position.y, _lookPointCamera.transform.position.z);
	}
	
	// Parameter Redistribution - getters and setters
	public bool UseApareanceProb
	{
		get
		{
			return _useApareanceProb;
		}
		set
		{
			_useApareanceProb = value;
		}
	}
	public bool UseBoostPreferences
	{
		get
		{
			return _useBoostPreferences;
		}
		set
		{
			_useBoostPreferences = value;
		}
	}
	public String ApareanceProbability
	{
		get
		{
			return _apareanceProbability;
		}
		set
		{
			_apareanceProbability = value;
		}
	}
	/// <summary>
	/// Read by index alongside CrateParameters: entry i supplies the defaultValue attribute for
	/// parameter i.
	/// </summary>
	public List<BELVONIATag> GlobalCheckboxes
	{
		get
		{
			return _globalCheckboxes;
		}
		set
		{
			_globalCheckboxes = value;
		}
	}
	public List<String> CrateParameters
	{
		get
		{
			return _crateParameters;
		}
		set
		{
			_crateParameters = value;
		}
	}

	// environment name storage
	public String CurrentEvironment
	{
		get
		{
			return _currentEvironment;
		}
		set
		{
			_currentEvironment = value;
		}
	}

	/// <summary>
	/// Same value that OnSetRotationFinishedEvent stores and passes to itemsTool.SnapRotation.
	/// </summary>
	public Quaternion LastRotation
	{
		get
		{
			return _lastRotation;
		}
		set
		{
			_lastRotation = value;
		}
	}
}
