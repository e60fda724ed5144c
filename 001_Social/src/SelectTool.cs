/*
 * Per-frame input handler that picks editor map elements with raycasts from the 3D camera and
 * broadcasts the result through static events. A left or right press tests the LookPoint layer or
 * the EditorMapElement layer, depending on FlyPanelOpen. It then selects the collider's parent, or
 * the whole group above it, and marks each MapElement selected. _condition keeps the last press's
 * hit result, which the drag check and the double-click check on release reuse. Pressing R rotates
 * the selection and reverts it on release if it collides, and DisableTool(true) suspends press
 * handling.
 */
using UnityEngine;

public class SelectTool : Tool   {
	
	
	/// <summary>
	/// Degrees added about Y on each R press.
	/// </summary>
	private const int ROTATION_FACTOR = 45;
	private const float DOUBLE_CLICK_TIME_THRESHOLD = 0.3f;
	
	GameObject _selectedPrefab;
	GameObject _selectedPrefabChild;
	Vector3 _inputLastPostion;
	private float _doubleClickStart;
	private bool _windowOpen;
	private bool changeToolNedded;
	private bool _comeFromMoveTool;
	private bool _flyPanelOpen;
	private bool _condition;
	private bool _doubleClick;
	private Quaternion currentGoodRotation;
	
	public static event System.Action<GameObject, bool> objectSelectedEvent;
	public static event System.Action<GameObject> groupObjectSelectedEvent;
	public static event System.Action deselectAllObjectsEvent;
	public static event System.Action unAttachChildrenEvent;
	public static event System.Action changeToMoveToolEvent;
	public static event System.Action deselectOnlyGroupsEvent;
	public static event System.Action<Camera> lookPointCameraActivatedEvent;
	public static event System.Action<GameObject> crateSelectedEvent;
	
	public bool ComeFromMoveTool 
	{
		
		get { return _comeFromMoveTool; }
		set { _comeFromMoveTool = value; }
	
	}
	
	public bool FlyPanelOpen 
	{
		
		get { return _flyPanelOpen; }
		set { _flyPanelOpen = value; }
	
	}
	
	public override void Update ()
	{
		if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) 
		{
			if(!_windowOpen) 
			{
				
				if(_comeFromMoveTool)
					_comeFromMoveTool = false;
				
				Ray ray = LevelEditor._camera3d.ScreenPointToRay(Input.mousePosition);
				Debug.DrawRay(ray.origin, ray.direction * 1000, Color.white);
				
				RaycastHit hit;
				
				if(_flyPanelOpen)
				{
					// Shifting 1 by the layer index builds a mask holding only that layer, so with
					// the fly panel open only look points can be hit.
					_condition = Physics.Raycast(ray, out hit, 10000.0f,  1 << LayerMask.NameToLayer("LookPoint"));
				}
				else
				{	
					
					_condition = Physics.Raycast(ray, out hit, 10000.0f,  1 << LayerMask.NameToLayer("EditorMapElement"));
				}
				if(_condition)
				{
					// Presses over a UI collider select nothing, but the group event below still
					// fires for whatever _selectedPrefab already holds.
					if(!CollidingWithUI())
					{
						if(Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift))
						{
							// Shift adds to the selection and drops only group selections. The
							// hit's parent is added when it is top level or not inside a group
							// item; otherwise _selectedPrefab is cleared.
							if(hit.collider.transform.parent.gameObject.transform.parent == null){
							
							deselectOnlyGroupsEvent();
							
							_selectedPrefab = hit.collider.transform.parent.gameObject;

							_selectedPrefab.GetComponent<MapElement>().SetSelected(true);
							}
							else if(hit.collider.transform.parent.gameObject.transform.parent.gameObject.layer != LayerMask.NameToLayer ("EditorGroupItem"))
							{
								deselectOnlyGroupsEvent();
							
								_selectedPrefab = hit.collider.transform.parent.gameObject;

								_selectedPrefab.GetComponent<MapElement>().SetSelected(true);		
							}
							else
							{
								_selectedPrefab = null;	
							}
							
						}
						else
						{
							// Without shift, the previous selection is cleared only when the hit's
							// parent is top level or sits under a group item.
							if(hit.collider.transform.parent.gameObject.transform.parent == null)
							{
								deselectAllObjectsEvent();
								unAttachChildrenEvent();
							}
							else if(hit.collider.transform.parent.gameObject.transform.parent.gameObject.layer == LayerMask.NameToLayer ("EditorGroupItem"))
							{
								deselectAllObjectsEvent();
								unAttachChildrenEvent();
							}
							
							//Select a group - get all the kids
							if(hit.collider.transform.parent.gameObject.transform.parent != null && _flyPanelOpen == false)
							{
								//Assign _selected prefab to the parent
								_selectedPrefab = hit.collider.transform.parent.gameObject.transform.parent.gameObject;
								
								_selectedPrefabChild = hit.collider.transform.parent.gameObject;//the movement panel will attach to this gameobject
								
								// Every direct child of the group root that carries a MapElement
								// is marked selected. _selectedPrefabChild keeps the clicked
								// member, which OnDoubleClick inspects.
								foreach(Transform child in _selectedPrefab.transform)
								{

									if(child.GetComponent<MapElement>() != null)
									child.GetComponent<MapElement>().SetSelected(true);
								}
							}
							else //standard single items
							{
								_selectedPrefab = hit.collider.transform.parent.gameObject;
								_selectedPrefabChild = _selectedPrefab;
								//MapElement contains all items from joints, parts and flags
								if(_selectedPrefab.GetComponent<MapElement>() != null)
								_selectedPrefab.GetComponent<MapElement>().SetSelected(true);
			
							}
						}
						
						// The press position and changeToolNedded arm DetectChangeToMoveTool,
						// which switches tools once the mouse moves while still held.
						_inputLastPostion = Input.mousePosition;
						changeToolNedded = true;
					}
					//Because we want to allow the decoration group to open and close on mouse up - force event to fire whenever a child is selected
					if(groupObjectSelectedEvent != null && _selectedPrefab != null)
					{
						groupObjectSelectedEvent(_selectedPrefab);
					}
				}
				else
				{
						if(Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift))
						{
								//not deseleting when a shift key is pressed
						}
						else
						{
							// A miss off the UI clears every selection; _selectedPrefab is dropped
							// even when the miss was over UI.
							if(deselectAllObjectsEvent != null && !CollidingWithUI())
							{
								deselectAllObjectsEvent();
								unAttachChildrenEvent();
							}
							_selectedPrefab = null;
						}
					
				}
				

				//Used for the movement boxes
				if(objectSelectedEvent != null && _selectedPrefab != null)
				{
					
					//on mouse down
					if(Input.GetMouseButtonDown(0)) objectSelectedEvent(_selectedPrefab, false);
					else objectSelectedEvent(_selectedPrefab, true);
					
				}
			}
		}
		//if speed up time to move tool 
		DetectChangeToMoveTool();
		
		// _condition still holds the last press's raycast result, so only releases after a press
		// that hit an element count toward a double click.
		if(Input.GetMouseButtonUp(0))
		{
			if(_condition)
			{
				detectDoubleClick();	
			}
		}
		
		if(_selectedPrefab)
		{
		  if(Input.GetKeyDown (KeyCode.R))
			{
				// The rotation before the turn is saved for the release revert. X and Z are zeroed
				// and Y grows by 45, so 30 becomes 75.
				currentGoodRotation = _selectedPrefab.transform.rotation;
				_selectedPrefab.transform.rotation = Quaternion.Euler (new Vector3(0, _selectedPrefab.transform.rotation.eulerAngles.y + ROTATION_FACTOR,0));
			}
			
		  // While R is held, colliding elements are flagged as invalid; a group root without its
		  // own MapElement checks each child.
		  if(Input.GetKey (KeyCode.R))
			{
				
				if(_selectedPrefab.GetComponent<MapElement>() != null)
				{
					if(_selectedPrefab.GetComponent<MapElement>().iscollisioning)
					{
						_selectedPrefab.GetComponent<MapElement>().SetInvalidPositioning(true);
					}
				}
				else
				{
					foreach(Transform child in _selectedPrefab.transform)
					{
						MapElement temp = child.gameObject.GetComponent<MapElement>();
						if(temp != null)
						if(temp.GetComponent<MapElement>().iscollisioning)
						{
							child.GetComponent<MapElement>().SetInvalidPositioning(true);
						}
					}
				}
				
			}
			
			// On release, a colliding element is reselected and turned back. In a group, every
			// MapElement child is reselected, and any colliding child turns the whole group back.
			if(Input.GetKeyUp(KeyCode.R))
			{
				
			   if(_selectedPrefab.GetComponent<MapElement>() != null)
				{
					if(_selectedPrefab.GetComponent<MapElement>().iscollisioning)
					{
						_selectedPrefab.GetComponent<MapElement>().SetSelected(true);
						_selectedPrefab.transform.rotation = currentGoodRotation;
					}
				}
				else
				{
					
					foreach(Transform child in _selectedPrefab.transform)
					{
						MapElement temp = child.gameObject.GetComponent<MapElement>();
						if(temp != null)
						{
							child.GetComponent<MapElement>().SetSelected(true);
							if(temp.GetComponent<MapElement>().iscollisioning)
							{
								_selectedPrefab.transform.rotation = currentGoodRotation;
							}
							
						}
					}
				}
				
			}
			
		}
	}
	
	public void DetectChangeToMoveTool()
	{
		// Acts once per armed press, and shift holds it off so several objects can be picked in a
		// row. The ray is only drawn for debugging; the decision uses the mouse position alone.
		if(Input.GetMouseButton(0) && changeToolNedded)
		{
			//speed up choosing for holding left shift for multiple objects
			if(Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift)){
				return;	
			}
			Ray ray = LevelEditor._camera3d.ScreenPointToRay(Input.mousePosition);
			Debug.DrawRay(ray.origin, ray.direction * 1000, Color.white);
			
			if(Input.mousePosition != _inputLastPostion && _condition)
			{
				changeToMoveToolEvent();
				changeToolNedded = false;
			}
		
		}
	}
	
	private bool CollidingWithUI()
	{
		bool resutl = false;
		
		Ray ray = LevelEditor._cameraUI.ScreenPointToRay(Input.mousePosition);
		Debug.DrawRay(ray.origin, ray.direction * 1000, Color.white);
		
		RaycastHit hit;
		
		// A hit on the UI layer from the UI camera means the pointer is over interface elements.
		if (Physics.Raycast(ray, out hit, 10000.0f,  1 << LayerMask.NameToLayer("UI") ))
		{
	    	resutl = true;
		}
		else
		{
	    	resutl = false;
		}
		return resutl;
	}
	
	public void SetSelectedGameObject(GameObject pObject)
	{
		// Sets the selection without marking MapElements or raising events.
		_selectedPrefab = pObject;
	}
	
	public void DisableTool( bool pOpen) 
	{
		_windowOpen = pOpen;
	}
	
	private void detectDoubleClick ()
	{
		
		// Two releases within 0.3 s count as a double click, and resetting to -1 keeps a third
		// quick release from counting again. Releases at 5.0 and 5.2 fire; one at 5.4 only starts
		// a new window.
		if (Time.time - _doubleClickStart < DOUBLE_CLICK_TIME_THRESHOLD)
		{
			OnDoubleClick();
			_doubleClickStart = -1f; 

		}
		else
		{
			_doubleClickStart = Time.time; 
		}
	}
	
	void OnDoubleClick()
	{

		// A look point's camera takes priority; otherwise a crate is recognised by its
		// instantiated prefab name.
		if(_selectedPrefabChild != null && _selectedPrefabChild.GetComponent<LookPointElement>() != null)
		{
			Camera camera = _selectedPrefabChild.GetComponent<LookPointElement>().camera;
			if (camera != null && lookPointCameraActivatedEvent != null)
			{
				lookPointCameraActivatedEvent(camera);
			}
		}
		else
		{
			if(_selectedPrefabChild != null && _selectedPrefabChild.GetComponent<MapElement>() != null && _selectedPrefabChild.name == "pb_editor_crate_pf(Clone)" ) 
			{
				crateSelectedEvent(_selectedPrefabChild);
			}
		}
	}
	
}
