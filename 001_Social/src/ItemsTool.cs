/*
 * Places editor items on the map. On each Update, while the controller has a selected prefab and
 * no window is open, it places a clone on click (CreatePrefab), moves a preview guide under the
 * cursor (PinPrefab) and counts down the placement cooldown. Both steps cast a ray from the 3D
 * camera against Terrain, and against Structures first for guides tagged PinPrefabs. The hit is
 * snapped to the prop grid in the "Props" category and to the pin grid otherwise. A placement is
 * refused while the guide overlaps map elements or the cursor is over the UI layer. Controller and
 * EditorController must be assigned first, since Update, selectTool and validateMapElementQuantity
 * dereference them, and every placed clone is reported through the static OnPrefabCreated event.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsTool : Tool
{
	// Used to generate a unique group id for each object
	int _currentGroupId = 1;

	/// <summary>
	/// Preview instance of the selected prefab. It is rebuilt when the controller reports a new
	/// selection and parked at (1000,1000,1000) when there is no ground under the cursor or the
	/// cursor is over the UI.
	/// </summary>
	public GameObject _objectGuide;

	private bool _canCreatePrefab;

	private bool _canSnapObjects; //it is out of use, but I'am not sure how to remove without destroying the sense.
	private bool _polarBearAdded = false;
	/// <summary>
	/// Set through DisableTool. While true, Update neither places items nor moves the guide.
	/// </summary>
	private bool _windowOpen;
	private Color _originalColor;
	
	/* controller & UI */
	private ItemsController _controller; 
	private LevelEditor _editorController;
	private List<BELVONIASprite> _uiCollisions;
	
	
	/// <summary>
	/// Yaw given to the guide and to every clone that is not in SPECIAL_PREFABS. Pressing R adds
	/// ROTATION_FACTOR degrees.
	/// </summary>
	private Quaternion _snapRotation;
	private int _timer;
	
	private const int ROTATION_FACTOR = 45; 
	/// <summary>
	/// Cooldown counted in Update calls. After a placement, the next one waits until the mouse
	/// button is released or 20 ticks have passed.
	/// </summary>
	private const int TIME = 20;
	
	
	private bool _canPlaceAnotherObject = true;

	/// <summary>
	/// Static, so it is shared by all tools. Handlers get the clone after its position, rotation
	/// and any group id are set.
	/// </summary>
	public static event System.Action<GameObject> OnPrefabCreated;

	public List<BELVONIASprite> UiCollisions {
		get{ return _uiCollisions; }
		set{ _uiCollisions = value; }
	}
	
	public ItemsController Controller {
		get{ return _controller; }
		set{ _controller = value; }
	}
	
	public LevelEditor EditorController {
		get{ return _editorController; }
		set{ _editorController = value; }
	}
	
	public int CurrentGroupId {
		get { return _currentGroupId; }
		set { _currentGroupId = value; }
	}
	
	public Quaternion SnapRotation{
		get{ return _snapRotation; }
		set { _snapRotation = value; }
	}

	public override void Update ()
	{			
		if(_controller.SelectedPrefab != null  && !_windowOpen)
		{		
			// CreatePrefab runs before PinPrefab, so a click is judged against the guide as it
			// stood after the previous Update.
			CreatePrefab();
			PinPrefab();
			ManagePrefabPlacingTime();
		}
		
		
		if(_objectGuide && Input.GetKeyDown(KeyCode.R)){			
		 	// Keeps only the yaw. For example, a yaw of 90 becomes 135, and pitch and roll are
		 	// reset to 0.
		 	_snapRotation = _objectGuide.transform.rotation = Quaternion.Euler(new Vector3(0, _objectGuide.transform.rotation.eulerAngles.y + ROTATION_FACTOR, 0));				
		}
		
		if(Input.GetMouseButtonUp(0)){
			// Releasing the button ends the cooldown at once.
			_canPlaceAnotherObject = true;
			_timer = 0;
		}
	}
	
	public bool validateMapElementQuantity(string pMapElement){
		bool remove = false;		
		int quantity = 0;
		int maxQuartity = 1;
		List<GameObject> objects = _editorController.GetCurrentMapElements;
		// Only the two single-instance names are counted. Any other name keeps quantity 0 against
		// a maximum of 1, so nothing is removed and false is returned.
		switch(pMapElement){			
		case "arctic_bear_editor_pf(Clone)":
			maxQuartity = 1;
			foreach(GameObject go in objects){
				if(go.name == pMapElement)
					quantity++;
			}	
			break;
		case "pb_return_path_editor(Clone)":
			maxQuartity = 1;
			foreach(GameObject go in objects){
				if(go.name == pMapElement)
					quantity++;
			}	
			break;
		
		default: break;
		}
		
			// When one instance already exists, it is removed and destroyed so that the new
			// placement replaces it.
			if(quantity == maxQuartity){
				remove = true;
				foreach(GameObject go in objects){
						if(go.name == pMapElement){
							objects.Remove(go);
							Object.DestroyObject(go);
							// The loop stops right after Remove, because continuing to enumerate a
							// modified List would throw.
							break;
						}					
				}
			}else{
				remove = false;
			}
		
		return remove;
	}
	
	
	public void ManagePrefabPlacingTime(){
		if(!_canPlaceAnotherObject){
			_timer++;
			// For example, after a placement the 20th tick re-enables placing while the button is
			// still held.
			if(_timer == TIME){
				_canPlaceAnotherObject = true;
				_timer = 0;
			}
		}
	}
	
	public void CreatePrefab ()
	{				
		bool createObject = false;
		bool rotate = false;
		
		if(_objectGuide != null){ 													
            // Both branches fire on mouse-down. Special prefabs only differ in getting a random
            // yaw instead of _snapRotation.
            if (Definitions.SPECIAL_PREFABS.Contains(_objectGuide.name)){                
                    createObject = Input.GetMouseButtonDown(0);                 
					rotate = true;
            }
            else{
                createObject = Input.GetMouseButtonDown(0);
				rotate = false;
            }
		}
		
		
		if(createObject)
		{
			Ray ray = LevelEditor._camera3d.ScreenPointToRay(Input.mousePosition);
			Debug.DrawRay(ray.origin, ray.direction * 1000, Color.green);
			RaycastHit hit;
			
			bool colision;
			
			// Structures is tried first, and Terrain is cast only when Structures is missed.
			if(_objectGuide && _objectGuide.tag.Equals("PinPrefabs"))			
				colision = Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("Structures") ) || Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("Terrain") ) ;
			
			else
				colision = Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("Terrain") );
			
			if(colision)
			{				
				Vector3 snapPosition;
				if(_controller.CurrentCategory.Equals("Props"))
				{
					snapPosition	= GridPositionCalculator.GetPropSnapPosition(hit.point);					
				}
				else
				{
					snapPosition	= GridPositionCalculator.GetPinSnapPosition(hit.point);
				}
								
				if(hit.collider != null && !CollidingWithUI() && !MapElementCollisionDetected(_objectGuide) && _canPlaceAnotherObject){		
										
					_canPlaceAnotherObject = false;
					_timer = 0;
					// The guide's name carries "(Clone)", which is why it can match instances
					// already on the map.
					validateMapElementQuantity(_objectGuide.name);
									
						// The clone comes from the selected prefab itself, not from the guide.
						GameObject clone = CheckForSpecialObject(_controller.SelectedPrefab.name);					
									
						if(!rotate)
							clone.transform.rotation = _snapRotation;
						else
							clone.transform.rotation = Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0));

					
					    // Only x and z come from the grid. The height is that of the surface that
					    // was hit.
					    snapPosition.y = hit.point.y;
		      		    clone.transform.position = snapPosition;
				
					
						// Items on the EditorGroupItem layer each get a new group id, so two
						// placements of the same group stay distinct.
						if(_controller.SelectedPrefab.layer == LayerMask.NameToLayer("EditorGroupItem"))
						{							
							var group = clone.AddComponent<GroupProperties>();
							group.GroupId = _currentGroupId;
							// Add a unique id for each object.
							_currentGroupId++;
						}
					
						if(ItemsTool.OnPrefabCreated != null)
						{
							ItemsTool.OnPrefabCreated(clone);
						}
					
				}

			}	
			
		}

	}
	
	private GameObject CheckForSpecialObject(string elementName){
		GameObject element = null;
		
		// For random prefabs, one child is picked with an integer range whose upper bound is
		// exclusive, so any index from 0 to childCount-1 can be chosen.
		if(Definitions.SPECIAL_RANDOM_PREFABS.Contains(elementName)){
			Transform selectedTransform = _controller.SelectedPrefab.transform;
			element = (GameObject)Object.Instantiate(selectedTransform.GetChild(Random.Range(0, selectedTransform.childCount)).gameObject);
		}else{
			element = (GameObject)Object.Instantiate(_controller.SelectedPrefab);
		}
		
		return element;
	}
	
	public void PinPrefab(){		
		Ray ray = LevelEditor._camera3d.ScreenPointToRay(Input.mousePosition);
		Debug.DrawRay(ray.origin, ray.direction * 1000, Color.green);
		RaycastHit hit;
		
		bool colision;
		
		if(_objectGuide && _objectGuide.tag.Equals("PinPrefabs"))			
			colision = Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("Structures") ) || Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("Terrain") ) ;
		else
			colision = Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("Terrain") );
		
	if(colision)
		{							
			// The old guide is destroyed before the new one is built, so only one guide exists at
			// a time.
			if(_controller.DidChangeSelection())
			{
				if(_objectGuide){
					Object.Destroy(_objectGuide.gameObject);
				}
				
				_objectGuide = CheckForSpecialObject(_controller.SelectedPrefab.name);
				
				// The guide's yaw is taken over only while _snapRotation is still the identity, so
				// a rotation chosen with R survives later selection changes.
				if(_snapRotation == Quaternion.Euler(0, 0, 0)){
					
				 	_snapRotation = _objectGuide.transform.rotation = Quaternion.Euler(new Vector3(0, _objectGuide.transform.rotation.eulerAngles.y, 0));				
				}		
				_controller.SetChangeSelection(false);
				
			}
			
			if(_objectGuide != null){
				Vector3 snapPosition;
				if(_controller.CurrentCategory.Equals("Props"))
				{
					snapPosition	= GridPositionCalculator.GetPropSnapPosition(hit.point);
				}
				else
				{
					snapPosition	= GridPositionCalculator.GetPinSnapPosition(hit.point);
				}
			
				if(hit.collider != null){
					snapPosition.y = hit.point.y;									
				}else
				snapPosition.y = _objectGuide.transform.position.y;
				
				
				// The guide is flagged as invalid while it overlaps another map element, and
				// cleared otherwise.
				if(MapElementCollisionDetected(_objectGuide)){
					SetInvalidPositioning(_objectGuide, true);
				}else{	
					SetInvalidPositioning(_objectGuide, false);
				}
				
				if(!CollidingWithUI())
				{
					_objectGuide.transform.position = snapPosition;
					_objectGuide.transform.rotation = _snapRotation;
				}		
				else
				{
					// Over the UI, the guide is parked far away instead of drawn under the panel.
					_objectGuide.transform.position = new Vector3(1000, 1000, 1000);					
				}
			}	
		}
		else{
			if(_objectGuide != null){
				_objectGuide.transform.position = new Vector3(1000, 1000, 1000);
			}
		}
		
	}
	
	
	public bool MapElementCollisionDetected(GameObject parent){
		bool isCollisioning = false;
		
		// A MapElement on the parent decides on its own. Otherwise the first colliding direct
		// child decides, and deeper descendants are not checked. A null parent counts as not
		// colliding.
		if(parent != null){
			//Verify in the parent element
			if(parent.GetComponent<MapElement>() != null){
				isCollisioning = parent.GetComponent<MapElement>().iscollisioning;
			}else{
				//Verify in the parent children
				foreach(Transform objectMap in parent.transform){
					MapElement me = objectMap.gameObject.GetComponent<MapElement>();				
					if(me != null){
						isCollisioning = me.iscollisioning;
						if(isCollisioning){
							break;
						}
					}				
				}			
			}
		}
		
		return isCollisioning;
	}
	
	public void SetInvalidPositioning(GameObject parent, bool invalid){
		
		// Uses the same parent-or-direct-children lookup as MapElementCollisionDetected, but
		// updates every child that has a MapElement.
		if(parent != null){
			//Verify in the parent element
			if(parent.GetComponent<MapElement>() != null){
				parent.GetComponent<MapElement>().SetInvalidPositioning(invalid);
			}else{
				//Verify in the parent children
				foreach(Transform objectMap in parent.transform){
					MapElement me = objectMap.gameObject.GetComponent<MapElement>();				
					if(me != null){
						me.SetInvalidPositioning(invalid);
					}				
				}			
			}
		}
	}
		
	
	private bool CollidingWithUI(){
		bool UIColiiding = false;
		
		
		Ray ray = LevelEditor._cameraUI.ScreenPointToRay( Input.mousePosition );
		Debug.DrawRay(ray.origin, ray.direction * 1000, Color.white);
		RaycastHit hit;
		
		// Uses the UI camera and only the UI layer, so 3D scene geometry never counts as UI.
		if( Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("UI")) )			
			UIColiiding = true;			
		else
			UIColiiding = false;
		
		return UIColiiding;
	}

	 
	public override void selectTool(){
		base.selectTool();
		// Reloads the first category each time the tool is chosen.
		_controller.loadDefaultItems();
	}
	
	public void DisableTool(bool pOpen){
		_windowOpen = pOpen;
	}
}
