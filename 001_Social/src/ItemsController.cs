/*
 * Runs the item palette of the level editor. It holds a category-to-items dictionary (ItemInfo,
 * set from outside or through AddCategoryAndItems) and fills the scroll panel with one checkbox
 * item for each EditorItem of the chosen category. The left and right buttons step an index
 * through Categories and reload the panel. When a checkbox is picked, the item's prefab is
 * resolved, and groups are built once by GroupCreator and cached by PrefabId. The prefab is then
 * exposed as SelectedPrefab, the change flag is raised and the editor is switched to the items
 * tool. ItemInfo must be set before any category is loaded, because every loading path and
 * Categories read it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemsController : MonoBehaviour
{
	/* Unity components*/
	public FPLUICheckBoxGroup itemsCheckboxes;
	public FPLUIScrollPanel itemsScrollPanel;
	public FPLUISlider itemsSlider;
	public FPLUIButton leftButton;
	public FPLUIButton rightButton;
	public BELVONIAText currentCategoryText;	
	
	/* C# objects */	
	public TextAsset pathXMLProperties;
	
	public GameObject[] editorPrefabs;
	public GameObject[] pinsPrefabs;
	public GameObject[] treesPrefabs;
	public GameObject[] rocksPrefabs;
	
	public GameObject cameraModel;
	
	public Camera _camera3d;
	public MapElement _selectedElement;
	public List<GameObject> _mapGameObjects;
	
	public LevelEditor editorController;
	
	/// <summary>
	/// Keys are category names. Categories copies them in the dictionary's enumeration order, and
	/// the left/right index steps through that same order.
	/// </summary>
	private Dictionary<string, List<EditorItem>> _itemInfo;
	private string _currentCategory = "Props";
	private FPLXML _data;
	private BELVONIATag _snowProps;
	private BELVONIATag _tropicalProps;
	private BELVONIATag _desertProps;
	private BELVONIATag _pins;
	
	/// <summary>
	/// Starts true. ItemsTool reads it through DidChangeSelection to rebuild its placement guide,
	/// then clears it with SetChangeSelection(false).
	/// </summary>
	private bool _didChangeSelection = true;
	
	private GameObject _scrollItemPrefab;
	private GameObject _selectedPrefab;
	private GameObject _objectGuide;
	/// <summary>
	/// Position in Categories. Starts at 0, which matches the first category that loadDefaultItems
	/// shows.
	/// </summary>
	private int _selectedCategoryIndex;	
	
	private bool _xmlLoaded;
	private bool _canDrawPointerGuide;
	/// <summary>
	/// The first OnSelectedItemChanged call after creation only clears this flag and changes
	/// nothing else.
	/// </summary>
	bool _firstSelection = true;
	
	private FPLUICheckBox _savedItem;
	private bool _canSave;
	
	private FPLUICheckBox _selected;

	/// <summary>
	/// Group prefabs built by GroupCreator, keyed by PrefabId, so each group is read once and
	/// reused on later selections.
	/// </summary>
	private Dictionary<string, GameObject> _groupItems = new Dictionary<string, GameObject>();


	// Start is called once before the first execution of Update after the MonoBehaviour is created
	private void Start ()
	{
		if(leftButton != null)
			leftButton.OnClick = OnGoLeftButtonClick;
		else if (Debug.isDebugBuild  && LogManager.AllowsLog())
			Debug.LogWarning("The left button is not assigned");

		if(rightButton != null)
			rightButton.OnClick = OnGoRightButtonClick;
		else if (Debug.isDebugBuild && LogManager.AllowsLog())
			Debug.LogWarning("The right button is not assigned");
		
		if (itemsSlider) {
			itemsSlider.VerticalScrollable = itemsScrollPanel;
		}
	}
	
	/// <summary>
	/// Selects the box of the bear item, by name.
	/// </summary>
	private void MakeDefaultItem(){
		// Checks every box without stopping. If no box has that name, _selected keeps whatever it
		// held before.
		foreach (FPLUICheckBox box in itemsCheckboxes._checkBoxes){
				if(box.gameObject.name.Equals("arctic_bear_editor_pf"))
					_selected = box;
				
			}
	}
	
	
	public bool IsPinName (string name){
		// Exact, case-sensitive match against the pin prefab names only.
		bool isPinName = false;
		foreach(GameObject pin in pinsPrefabs){
			if(pin.name.Equals(name)){
				isPinName = true;
				break;
			}
		}
		
		return isPinName;
	}
	
	//check in pinPrefabs 
	public GameObject GetPrefabByName(string name){
		// Editor prefabs are searched first, so a name in both arrays resolves to the editor
		// prefab. Returns null when neither array matches.
		GameObject prefab = null;
		
		foreach (GameObject pf in editorPrefabs)
			if(pf.name.Equals(name)){
				prefab = pf;
				break;
			}
		
		
		if(prefab == null){
			foreach (GameObject pin in pinsPrefabs)
				if(pin.name.Equals(name)){
					prefab = pin;
					break;
				}
		}
		
		return prefab;
	}
	
	public GameObject GetEditorPrefabByName(string name){
		// Searches editorPrefabs only and returns null if nothing matches.
		GameObject prefab = null;
		
		foreach (GameObject pf in editorPrefabs)
			if(pf.name.Equals(name)){
				prefab = pf;
				break;
			}
		
		return prefab;
	}
	
	public void AddCategoryAndItems(string category, List<EditorItem> items)
	{
		// The first list registered for a category wins, and a later list for the same key is
		// dropped with only a warning. _itemInfo must already be non-null, or ContainsKey throws.
		if(!_itemInfo.ContainsKey(category))
			_itemInfo.Add(category, items);
		else if (Debug.isDebugBuild && LogManager.AllowsLog())
			Debug.LogWarning("Warning: The category " + category + " is already on the item info");
	}

	
	/// <summary>
	/// Fills in only items whose Prefab is still null, by PrefabIndex: editorPrefabs for Props,
	/// Misc and Signs, pinsPrefabs for Pin. An out-of-range index or any other category leaves
	/// Prefab null. For example, index 3 in "Pin" with two pin prefabs stays null, and
	/// OnSelectedItemChanged then treats that item as a group.
	/// </summary>
	private void LoadItemPrefabs()
	{
		foreach (var pair in _itemInfo) {
			
			foreach(EditorItem item in pair.Value)
			{
				if(item.Prefab == null)
				{										
					switch(pair.Key)
					{
						case "Props":							
							if(item.PrefabIndex >= 0 && item.PrefabIndex < editorPrefabs.Length)
								item.Prefab = editorPrefabs[item.PrefabIndex];
							break;
						case "Misc":
							if(item.PrefabIndex >= 0 && item.PrefabIndex < editorPrefabs.Length)
								item.Prefab = editorPrefabs[item.PrefabIndex];
							break;
						case "Signs":
							if(item.PrefabIndex >= 0 && item.PrefabIndex < editorPrefabs.Length)
								item.Prefab = editorPrefabs[item.PrefabIndex];							
							break;
						case "Pin":
							if(item.PrefabIndex >= 0 && item.PrefabIndex < pinsPrefabs.Length)
								item.Prefab = pinsPrefabs[item.PrefabIndex];							
							break;
						default:
							break;
					}
					
					
				}
			}
		}		
	}	
	
	public void loadScrollItemsForCategory(string category)
	{		
		FPLUICheckBox firstCheckBox = null;
		if(itemsScrollPanel != null && itemsCheckboxes != null)
		{
			// Empties the panel before building the new items, so only one category is shown at a
			// time.
			itemsScrollPanel.ClearAll();
			itemsScrollPanel.Reset();
			var items = new List<FPLUIScrollItem>();
			var checkBoxes = new List<FPLUICheckBox>();
			
			//load the category items
			if(_itemInfo != null && _itemInfo.ContainsKey(category))
			{
				List<EditorItem> categoryItems = _itemInfo[category];
				// Resolves prefabs for every category, not just this one. Items already resolved
				// are skipped.
				LoadItemPrefabs();
				foreach(EditorItem item in categoryItems)
				{	
					FPLUIScrollItem scrollItem = CreateScrollItem();
					// The object name becomes the PrefabId. SetLastItem and MakeDefaultItem later
					// find boxes by this name.
					scrollItem.gameObject.name = item.PrefabId;
					items.Add(scrollItem);
					scrollItem.transform.parent = gameObject.transform;
					// Setting transform.parent keeps world scale, which can change localScale, so
					// it is forced back to 1.
					scrollItem.transform.localScale = new Vector3(1, 1, 1);
																	
					FPLUICheckBox itemCheckBox = scrollItem.gameObject.GetComponent<FPLUICheckBox>();
					checkBoxes.Add(itemCheckBox);
					// The EditorItem travels with its checkbox. OnSelectedItemChanged and
					// SetLastItem read it back from customTag.
					itemCheckBox.customTag = item;	
					
					if(firstCheckBox == null)
						firstCheckBox = itemCheckBox;
					
					// The scroll item prefab must contain text_guide/itemText and thumbnail
					// children, or this lookup fails.
					BELVONIAText itemText = scrollItem.gameObject.transform.FindChild("text_guide").FindChild("itemText").gameObject.GetComponent<BELVONIAText>();
					itemText.Text = item.Name;
					
					BELVONIAAnimatedSprite itemThumbnail = scrollItem.gameObject.transform.FindChild("thumbnail").GetComponent<BELVONIAAnimatedSprite>();
					// Items without a thumbnail id have their thumbnail stopped and hidden instead
					// of left showing.
					if(item.ThumbnailId != string.Empty)
					{
						itemThumbnail.GotoAndStop(item.ThumbnailId);						
						itemThumbnail.ResetWhenBecameVisible = false;
					}
					else
					{
						itemThumbnail.IsTimelineUpdateDisabled = true;
						itemThumbnail.gameObject.SetActiveRecursively(false);						
					}
				}
				
				if(currentCategoryText)
					currentCategoryText.Text = category;
					
				_currentCategory = category;
				// The group's box list is replaced, its delegates are rewired, and only then is
				// the change handler attached.
				itemsCheckboxes._checkBoxes = checkBoxes;
				itemsCheckboxes.AssignCheckBoxesDelegates();
				itemsCheckboxes.OnSelectedCheckBoxChanged = OnSelectedItemChanged;			
				itemsScrollPanel.ScrollItems = items;
				// Every category opens scrolled back to the start.
				itemsScrollPanel.ScrollPercentage = 0;
			}
			else if (Debug.isDebugBuild && LogManager.AllowsLog())
				Debug.LogWarning("The items are not set, or the category " + category + " could not be found");
	
		}
		else if (Debug.isDebugBuild && LogManager.AllowsLog())
			Debug.LogWarning("The scroll panel or check box group has not been assigned");
	}
	
	public void loadDefaultItems()
	{
		if (!_xmlLoaded){			
			_xmlLoaded = true;
		}			
			
		// Categories is null while ItemInfo is unset, so nothing is loaded until it is assigned.
		if(Categories != null && Categories.Length > 0)
		{
			loadScrollItemsForCategory(Categories[0]);
			_currentCategory = Categories[0];
		}
	}
	
	public void loadScrollItemsForKeyWithIndex(int keyIndex)
	{
		string[] categories = Categories;
		// Only the entry equal to keyIndex loads. An index outside the range loads nothing.
		for(int i = 0; i < categories.Length; i++)
			if(i == keyIndex)
			{
				loadScrollItemsForCategory(categories[i]);				
				_currentCategory = categories[i];
			}
	}
	
	public FPLUIScrollItem CreateScrollItem()
	{
		// The scroll item prefab is loaded from Resources once and cached. Each call still
		// instantiates a fresh copy.
		if(_scrollItemPrefab == null)
			_scrollItemPrefab = Resources.Load(SCROLL_ITEM_PREFAB_PATH) as GameObject;
		
		GameObject newScrollItem = GameObject.Instantiate(_scrollItemPrefab) as GameObject;
		return newScrollItem.GetComponent<FPLUIScrollItem>();
	}
	
	private static string SCROLL_ITEM_PREFAB_PATH = "prefabs/editor/scroll_item";
	
	private void OnGoLeftButtonClick(FPLUIButton sender)
	{
		if(_itemInfo != null)
		{
			_selectedCategoryIndex--;
			// Wraps backwards. With 4 categories, index 0 becomes -1 and then 3.
			if(_selectedCategoryIndex < 0)
				_selectedCategoryIndex = _itemInfo.Keys.Count - 1;
			
			loadScrollItemsForKeyWithIndex(_selectedCategoryIndex);
		}
	}
	
	private void OnGoRightButtonClick(FPLUIButton sender)
	{
		if(_itemInfo != null)
		{	
			_selectedCategoryIndex++;
			// Wraps forwards. With 4 categories, index 3 becomes 4 and then 0. An empty dictionary
			// makes this modulo divide by zero.
			_selectedCategoryIndex %= _itemInfo.Keys.Count;
			
			loadScrollItemsForKeyWithIndex(_selectedCategoryIndex);
		}
	}
	
	private void OnSelectedItemChanged(FPLUICheckBoxGroup sender)
	{
		if(!_firstSelection)
		{
			_didChangeSelection = true;
			// regular path
			_selected = sender.SelectedCheckBox;
			EditorItem item = (_selected.customTag as EditorItem);
			
			
			// group path
			if(item.Prefab == null)
            {
                if (_groupItems.ContainsKey(item.PrefabId))
                {
                    item.Prefab = _groupItems[item.PrefabId];
                }
                else
                {
                    GroupCreator creator = new GroupCreator();
                    creator.EditorPrefabs = new List<GameObject>(editorPrefabs);
                    creator.PinPrefabs = new List<GameObject>(pinsPrefabs);
                    GameObject group = creator.ReadGroupXml(item.PrefabId);
                    item.Prefab = group;
                    _groupItems.Add(item.PrefabId, group);
                }
            }
			
			// because groups have null prefabs
			_selectedPrefab = item.Prefab;
			// The tool is compared by its ToString name, and the editor only switches tools when
			// the items tool is not already active.
			if(editorController.GetCurrentTool.ToString() != "ItemsTool")
				editorController.setToolByKey("item_category_button");
		}
		_firstSelection = false;
        
        
	}
	
	public void SaveItem()
	{
		_savedItem = _selected;
	}
	
	public void SetLastItem ()
	{
		// Restores the box stored by SaveItem. With none saved, the box named
		// arctic_bear_editor_pf in the current list must exist, or _selected stays null.
		_selected = _savedItem;
		EditorItem item;
		if(_selected != null)
		 	item = (_selected.customTag as EditorItem);
		else
		{
			// Falls back to the bear item.
			MakeDefaultItem();
			item = (_selected.customTag as EditorItem);
		}
		
		_selectedPrefab = item.Prefab;
		
		
		// Marks as selected the box in the current list whose object name matches the restored
		// box.
		foreach (FPLUICheckBox box in itemsCheckboxes._checkBoxes){	
			if(box.gameObject.name.Equals(_selected.name))
				itemsCheckboxes.SelectedCheckBox = box;
			
		}
	}

	public void SetChangeSelection(bool pValue){
		_didChangeSelection = pValue;
	}

	public bool DidChangeSelection(){
		return _didChangeSelection;
	}
	
	public GameObject SelectedPrefab{
		get { return _selectedPrefab; }
	}
	
	public bool CanSaveItem{
		get { return _canSave; }
		set { _canSave = value; }
	}
	
	
	public string CurrentCategory {
		get{ return _currentCategory; }
	}
	
	public Dictionary<string, List<EditorItem>> ItemInfo {
		get{ return _itemInfo; }
		set{ _itemInfo = value; }
	}
	
	public string[] Categories {
		// Builds a new array on every call and returns null while ItemInfo is unset.
		get {
			if(_itemInfo != null)
			{
				var categories = new string[_itemInfo.Keys.Count];
				_itemInfo.Keys.CopyTo(categories, 0);
				return categories;
			}
			return null;
		}
	}
}
