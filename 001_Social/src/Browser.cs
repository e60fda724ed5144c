using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The level editor's file window. It opens and saves maps (.map) and saves groups (.grp) in the
/// folders LevelEditor names, through the editor's CommandController. While a window is open the
/// editor turns its tools and hotkeys off. Return confirms the name in the window, Escape cancels,
/// and the up and down arrows step through the maps listed when opening.
/// </summary>
public class Browser : MonoBehaviour
{
	private enum WindowType
	{
		None,
		OpenMap,
		SaveMap,
		SaveGroup
	}
	
	#region Public fields
	public FPLUITextInput mapName;
	public bool windowOpen;
	#endregion
	
	#region Private fields
	private const string MAP_EXTENSION = ".map";
	private const string GROUP_EXTENSION = ".grp";
	
	private WindowType _window = WindowType.None;
	private string _fileName = string.Empty;
	private string _path;
	private string _savePath;
	private string _nameOfFileOpened = string.Empty;
	private string _nameOfFileToSave = string.Empty;
	private List<string> _files = new List<string>();
	private GUIStyle _style = new GUIStyle();
	
	private LevelEditor _levelEditor;
	private ItemsController _itemsController;
	private PaintController _paintController;
	private SplineRootController _splineRootController;
	private List<GameObject> _gameObjects;
	private Color[] _mapColors;
	private GameObject _cameraPath;
	private float _flyPathDuration;
	#endregion
	
	/// <summary>
	/// Name, without extension, of the map last opened, or empty.
	/// </summary>
	public string NameOfFileOpened
	{
		get{return _nameOfFileOpened;}
		set{_nameOfFileOpened = value;}
	}
	
	/// <summary>
	/// Name, without extension, that quick save writes to, or empty.
	/// </summary>
	public string NameOfFileToSave
	{
		get{return _nameOfFileToSave;}
		set{_nameOfFileToSave = value;}
	}
	
	#region Commands
	/// <summary>
	/// Opens the window listing the maps in pPath; the one confirmed is built by the editor.
	/// </summary>
	public void OpenFile(string pPath, ItemsController pItemsController, LevelEditor pLevelEditor, PaintController pPaintController, SplineRootController pSplineRootController)
	{
		_itemsController = pItemsController;
		_levelEditor = pLevelEditor;
		_paintController = pPaintController;
		_splineRootController = pSplineRootController;
		
		_files.Clear();
		if(Directory.Exists(pPath))
		{
			foreach(string file in Directory.GetFiles(pPath, "*" + MAP_EXTENSION))
			{
				_files.Add(System.IO.Path.GetFileNameWithoutExtension(file));
			}
		}
		_files.Sort();
		OpenWindow(WindowType.OpenMap, pPath, _files.Count > 0 ? _files[0] : string.Empty);
	}
	
	/// <summary>
	/// Saves the map under pFileName, or on a quick save under the name it was last saved or opened
	/// with; with no name to use, a window asks for one, offering the current map name or the first
	/// free "mapN".
	/// </summary>
	public void SaveFile(string pFileName, string pPath, List<GameObject> pGameObjects, Color[] pMapColors, LevelEditor pLevelEditor, GameObject pCameraPath, float pFlyPathDuration, bool pIsQuickSave, string pCurrentMapName)
	{
		_gameObjects = pGameObjects;
		_mapColors = pMapColors;
		_levelEditor = pLevelEditor;
		_cameraPath = pCameraPath;
		_flyPathDuration = pFlyPathDuration;
		
		string currentName = _nameOfFileToSave != string.Empty ? _nameOfFileToSave : PlainName(pCurrentMapName);
		if(!string.IsNullOrEmpty(pFileName) || (pIsQuickSave && currentName != string.Empty))
		{
			// A quick save goes back to the folder the map was saved to or opened from.
			_path = pIsQuickSave && _savePath != null ? _savePath : pPath;
			Run(WindowType.SaveMap, string.IsNullOrEmpty(pFileName) ? currentName : PlainName(pFileName));
		}
		else
		{
			OpenWindow(WindowType.SaveMap, pPath, currentName != string.Empty ? currentName : FreeName(pPath, "map", MAP_EXTENSION));
		}
	}
	
	/// <summary>
	/// Saves pGameObjects as a group under pGroupName, or asks for a name, offering the first free
	/// "groupN".
	/// </summary>
	public void SaveGroup(string pGroupName, string pPath, List<GameObject> pGameObjects, LevelEditor pLevelEditor)
	{
		_gameObjects = pGameObjects;
		_levelEditor = pLevelEditor;
		if(!string.IsNullOrEmpty(pGroupName))
		{
			_path = pPath;
			Run(WindowType.SaveGroup, PlainName(pGroupName));
		}
		else
		{
			OpenWindow(WindowType.SaveGroup, pPath, FreeName(pPath, "group", GROUP_EXTENSION));
		}
	}
	
	/// <summary>
	/// Points quick save at the map pMapName (with or without its extension) in pPath.
	/// </summary>
	public void RestoreSaveSystem(string pMapName, string pPath)
	{
		_nameOfFileToSave = PlainName(pMapName);
		_savePath = pPath;
	}
	#endregion
	
	#region Window
	private void OpenWindow(WindowType pWindow, string pPath, string pFileName)
	{
		_window = pWindow;
		_path = pPath;
		_fileName = pFileName;
		windowOpen = true;
	}
	
	private void CloseWindow()
	{
		_window = WindowType.None;
		windowOpen = false;
	}
	
	private void Confirm()
	{
		WindowType window = _window;
		string name = PlainName(_fileName.Trim());
		// An empty name keeps the window open.
		if(name != string.Empty)
		{
			CloseWindow();
			Run(window, name);
		}
	}
	
	void Update()
	{
		if(!windowOpen)
		{
			return;
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			CloseWindow();
		}
		else if(Input.GetKeyDown(KeyCode.Return))
		{
			Confirm();
		}
		else if(_window == WindowType.OpenMap && _files.Count > 0 && (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.UpArrow)))
		{
			int step = Input.GetKeyDown(KeyCode.DownArrow) ? 1 : _files.Count - 1;
			_fileName = _files[(_files.IndexOf(_fileName) + step + _files.Count) % _files.Count];
		}
	}
	
	void OnGUI()
	{
		if(!windowOpen)
		{
			return;
		}
		float x = Screen.width * 0.5f - 150.0f;
		float y = Screen.height * 0.5f - 100.0f;
		_fileName = GUI.TextField(new Rect(x, y, 300.0f, 24.0f), _fileName, 64, _style);
		if(GUI.Button(new Rect(x, y + 28.0f, 146.0f, 24.0f), _window == WindowType.OpenMap ? "Open" : "Save"))
		{
			Confirm();
		}
		else if(GUI.Button(new Rect(x + 154.0f, y + 28.0f, 146.0f, 24.0f), "Cancel"))
		{
			CloseWindow();
		}
		for(int i = 0; _window == WindowType.OpenMap && i < _files.Count; i++)
		{
			if(GUI.Button(new Rect(x, y + 28.0f * (i + 2), 300.0f, 24.0f), _files[i]))
			{
				_fileName = _files[i];
			}
		}
	}
	#endregion
	
	#region File work
	/// <summary>
	/// Opens or saves pName in the window's folder. Failures are logged and leave the map as it was.
	/// </summary>
	private void Run(WindowType pWindow, string pName)
	{
		try
		{
			switch(pWindow)
			{
			case WindowType.OpenMap:
				LoadMap(pName);
				break;
			case WindowType.SaveMap:
				SaveMap(pName);
				break;
			case WindowType.SaveGroup:
				Directory.CreateDirectory(_path);
				_levelEditor.commandControler.SaveGroup(_gameObjects, System.IO.Path.Combine(_path, pName + GROUP_EXTENSION), pName);
				break;
			}
		}
		catch(Exception e)
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("Browser: " + pWindow + " " + pName + " failed: " + e.Message);
			}
		}
	}
	
	private void LoadMap(string pName)
	{
		string file = System.IO.Path.Combine(_path, pName + MAP_EXTENSION);
		if(!File.Exists(file))
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("Browser: there is no map " + file);
			}
			return;
		}
		_levelEditor.commandControler.LoadFile(_itemsController, _levelEditor, file, _paintController, _splineRootController);
		_nameOfFileOpened = pName;
		_levelEditor.RestoreSaveSystem(pName);
		_savePath = _path;
	}
	
	/// <summary>
	/// The level is named after its file, extension included, as the editor names it for play.
	/// </summary>
	private void SaveMap(string pName)
	{
		string fileName = pName + MAP_EXTENSION;
		Directory.CreateDirectory(_path);
		_levelEditor.commandControler.SaveFile(_gameObjects, System.IO.Path.Combine(_path, fileName), fileName, _mapColors,
			_levelEditor.changeParametersPopup.ParameterValues, _levelEditor.changePinsPopup.ScoringInfo,
			_levelEditor.changePinsPopup.ScoringValues, _cameraPath, _flyPathDuration);
		_levelEditor.commandControler.CurrentMapName = fileName;
		// A map saved under another name is from now on that file.
		if(_nameOfFileOpened != string.Empty)
		{
			_nameOfFileOpened = pName;
		}
		_levelEditor.RestoreSaveSystem(pName);
		_savePath = _path;
	}
	
	/// <summary>
	/// The first pPrefix + number with no file of that name in pPath.
	/// </summary>
	private static string FreeName(string pPath, string pPrefix, string pExtension)
	{
		int number = 1;
		while(File.Exists(System.IO.Path.Combine(pPath, pPrefix + number + pExtension)))
		{
			number++;
		}
		return pPrefix + number;
	}
	
	/// <summary>
	/// The bare file name, so that nothing is read or written outside the folder.
	/// </summary>
	private static string PlainName(string pName)
	{
		return System.IO.Path.GetFileNameWithoutExtension(pName ?? string.Empty);
	}
	#endregion
}
