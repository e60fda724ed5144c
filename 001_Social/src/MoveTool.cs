/*
 * Lets the user pick a map element or camera look point with a left click, drag it over the
 * terrain with grid snapping, and keep the new spot or fall back to where it started. Update runs
 * the whole cycle: the mouse-down frame raycasts to pick and lock a target and records its start
 * position, held-button frames move and recolor it, and mouse-up calls DefinePosition and then
 * clears the selection and the lock. Drops that collide, land over UI or were dragged off the
 * terrain go back to the start position. Static events tell listeners about selection,
 * deselection, move start and finish, and a return to the select tool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ValdeFen.Analytics;

public class MoveTool : Tool
{
    /// <summary>
    /// Static events, so subscribers hear every MoveTool instance rather than one object.
    /// </summary>
    public static event Action<GameObject> moveObjectStarted;
    public static event Action<GameObject,bool> objectSelectedEvent;
    public static event Action<GameObject> groupObjectSelectedEvent;
    public static event Action moveObjectFinished;
    public static event Action deselectAllObjectsEvent;
    public static event Action OnDeselectAllObjectsSelectedEvent;
    public static event Action returnToSelectTool;


    private List<BELVONIASprite> _uiCollisions;
    private GameObject _selectedPrefab;
    /// <summary>
    /// Captured when a target is picked or set from outside; DefinePosition restores it when a drop
    /// is rejected.
    /// </summary>
    private Vector3 _initialObjectPosition;
    private string _prefabName;
    private float _cameraPointYAxis;
    private bool _canPlacePrefab;
    /// <summary>
    /// Set by a successful pick and cleared on mouse-up; while set, clicks neither re-pick nor
    /// deselect.
    /// </summary>
    private bool _lockPrefab;
    /// <summary>
    /// True when the hit collider's parent is tagged LookPoint; it decides which ancestor is
    /// selected.
    /// </summary>
    private bool _movingCamera;
    /// <summary>
    /// Set through DisableTool; it blocks picking and dragging, but mouse-up handling still runs.
    /// </summary>
    private bool _windowOpen;
	/// <summary>
	/// One-shot flag: the next mouse-up clears it and raises returnToSelectTool.
	/// </summary>
	private bool _needChangeFromSelect;
	/// <summary>
	/// Refreshed on every drag frame by the terrain raycast; a drop made while it is true is
	/// reverted.
	/// </summary>
	private bool _dragginOutsideTerrain;
    private bool _flyPanelOpen;
    /// <summary>
    /// Mouse position at pick time. Drag frames move the object only once the pointer has left this
    /// pixel, so the click itself causes no snap jump.
    /// </summary>
    private Vector3 _inputLastPostion;
    private float _angle;
	


    public List<BELVONIASprite> UiCollisions
    {
        get { return _uiCollisions; }
        set { _uiCollisions = value; }
    }

    public float CameraPointYAxis
    {
        get { return _cameraPointYAxis; }
        set { _cameraPointYAxis = value; }
    }

	public bool NeedChangeFromSelect
	{
			set { _needChangeFromSelect = value; }
			get{ return _needChangeFromSelect;}
	}
	public bool FlyPanelOpen
    {
        get { return _flyPanelOpen; }
        set { _flyPanelOpen = value; }
    }


 	public override void Update()
    {
        // Mouse-down frame only. Clicks that land on the UI layer are ignored.
        if (Input.GetMouseButtonDown(0) && !_windowOpen && !CollidingWithUI())
        {
            Ray ray = LevelEditor._camera3d.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, ray.direction * 1000, Color.yellow);
            
            RaycastHit hit;
            bool _hit;
            if (_flyPanelOpen)
            {
                // With the fly panel open, only look points can be picked; 1 << layer index builds
                // a single-layer mask.
                _hit = Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("LookPoint"));
            }
            else
            {
                _hit = Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("EditorMapElement"));
            }
            if (_hit)
            {
                if (hit.collider != null && !_lockPrefab)
                {
                    if (hit.collider.transform.parent.gameObject.tag == "LookPoint")
                    {
                        _movingCamera = true;
                    }
                    else
                    {
                        _movingCamera = false;
                    }
                    // An ordinary element is selected through its collider's grandparent when one
                    // exists: a collider on Mesh under Tree selects Tree. Look points, and
                    // colliders with no grandparent, select the direct parent.
                    if (!_movingCamera && hit.collider.gameObject.transform.parent.transform.parent != null)
                    {
                        _selectedPrefab = hit.collider.transform.parent.gameObject.transform.parent.gameObject;
                    }
                    else
                    {
                        _selectedPrefab = hit.collider.gameObject.transform.parent.gameObject;
                    }
                    // Listeners clear earlier selections before the new target's start position is
                    // recorded and locked.
                    deselectAllObjectsEvent();
                    _initialObjectPosition = _selectedPrefab.transform.position;
                    _lockPrefab = true;
                    _inputLastPostion = Input.mousePosition;
                }
            }
            else
            {
                // A click on empty space with nothing locked clears the selection and raises both
                // deselect events.
                if (!_lockPrefab)
                {
                    deselectAllObjectsEvent();
                    OnDeselectAllObjectsSelectedEvent();
                    _selectedPrefab = null;
                }
            }
            // Fires on any mouse-down frame that ends with a selection, including one set earlier
            // through SetSelectedGameObject.
            if (_selectedPrefab != null)
            {
                if (objectSelectedEvent != null)
                {
                    objectSelectedEvent(_selectedPrefab,false);
                }
                
                if (groupObjectSelectedEvent != null)
                {
                    groupObjectSelectedEvent(_selectedPrefab);
                }

                if (moveObjectStarted != null)
                {
                    moveObjectStarted(_selectedPrefab);
                }
            }
        }
        // Drag frames. The condition also holds on the pick frame itself.
        if (Input.GetMouseButton(0) && !_windowOpen && !CollidingWithUI() && _selectedPrefab != null)
        {
            // Planar position comes from the camera; prop tags snap with the prop rule, and every
            // other tag, pins and look points included, uses the pin rule.
            Vector3 pos = LevelEditor._camera3d.ScreenToWorldPoint(Input.mousePosition);
            if(_selectedPrefab.tag == "SnowPrefabs" || _selectedPrefab.tag == "TropicalPrefabs" || _selectedPrefab.tag == "DesertPrefabs" || _selectedPrefab.tag == "MiscPrefabs")
            {
                pos = GridPositionCalculator.GetPropSnapPosition(pos);
            }
            else
            {
                pos = GridPositionCalculator.GetPinSnapPosition(pos);
            }

            Ray ray = LevelEditor._camera3d.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            bool raycastsuccess;
            if (_selectedPrefab && _selectedPrefab.tag == "PinPrefabs")
            {
                // Pins may rest on structures: the Structures layer is tried first, and Terrain
                // only if that misses, so hit comes from whichever succeeded.
                raycastsuccess = Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("Structures")) ||
                                 Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("Terrain"));
            }
            else
            {
                raycastsuccess = Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("Terrain"));
            }
            if (raycastsuccess)
            {
                // Height is taken from the surface hit. On a miss the y from ScreenToWorldPoint
                // stays and the drop will be rejected.
                pos.y = hit.point.y;
                _dragginOutsideTerrain = false;
            }
            else
            {
                if (Debug.isDebugBuild && LogManager.AllowsLog())
                {
                    Debug.LogWarning("No collision with the terrain detected... Behavior may be erratic");
                }
                _dragginOutsideTerrain = true;
            }

            if (_selectedPrefab.tag == "LookPoint")
            {
                // Look points drag at a fixed elevation; their final height is set on drop by
                // setYCameraPosition.
                pos.y = LevelEditor.DEFAULT_FLIYING_CAMERA_DRAG_ELEVATION;
            }

            if (Input.mousePosition != _inputLastPostion)
            {
                _selectedPrefab.transform.position = pos;
            }
            

            // Recolors the target on every drag frame so the user sees whether the current spot is
            // valid.
            ManageCollitions();
        }

        // Runs whatever the window or UI state, so a lock never outlives the button.
        if (Input.GetMouseButtonUp(0))
        {
            _inputLastPostion = Vector3.zero;
            DefinePosition();
            // Moving a look point does not raise moveObjectFinished.
            if (moveObjectFinished != null && _selectedPrefab != null && _selectedPrefab.tag != "LookPoint")
            {
                moveObjectFinished();
            }
            _selectedPrefab = null;
            _lockPrefab = false;
            if (_needChangeFromSelect)
            {
                _needChangeFromSelect = false;
                returnToSelectTool();
            }
        }

    }

    /// <summary>
    /// Judges the drop at release time: a collision, the pointer over UI, or the last drag frame
    /// off the terrain all revert to the start position. A rejected single element is reselected
    /// and its collision flag is cleared; for a group only the direct children are reselected. A
    /// valid look point drop gets its height adjusted.
    /// </summary>
    private void DefinePosition()
    {
        
        if (_selectedPrefab != null)
        {
            if (CollisionDetected(_selectedPrefab) || CollidingWithUI() || _dragginOutsideTerrain)
            {
                _selectedPrefab.transform.position = _initialObjectPosition;
                if (_selectedPrefab.GetComponent<MapElement>() != null)
                {
                    _selectedPrefab.GetComponent<MapElement>().SetSelected(true);
                    _selectedPrefab.GetComponent<MapElement>().iscollisioning = false;
                }
                else
                {
                    foreach (Transform child in _selectedPrefab.transform)
                    {
                        MapElement mapElement = child.gameObject.GetComponent<MapElement>();
                        if (mapElement != null)
                        {
                            child.GetComponent<MapElement>().SetSelected(true);
                        }
                    }
                } 
            }
            else {
                if(_selectedPrefab.tag == "LookPoint")
                {
                    setYCameraPosition();
                }
            }
        }
    }
    /// <summary>
    /// Elements with their own MapElement use its collision flag. Groups are checked through
    /// CollisionDetected, so one colliding child marks every child invalid.
    /// </summary>
    private void ManageCollitions()
    {
        if (_selectedPrefab.GetComponent<MapElement>() != null)
        {
            if (_selectedPrefab.GetComponent<MapElement>().iscollisioning)
            {
                _selectedPrefab.GetComponent<MapElement>().SetInvalidPositioning(true);
            }
            else
            {
                _selectedPrefab.GetComponent<MapElement>().SetSelected(true);
            }
        }
        else 
        {
            if (CollisionDetected(_selectedPrefab))
            {
                SetInvalid(_selectedPrefab, true);
            }
            else
            {
                SetSelected(_selectedPrefab, true);
            }
        }
    }
    
    /// <summary>
    /// Returns the element's own flag, or else true if any direct child's flag is set, stopping at
    /// the first one. Grandchildren are never checked, and null or no MapElement gives false.
    /// </summary>
    private bool CollisionDetected(GameObject parent)
    {
        bool _iscolliding=false;
        if (parent != null)
        {
            if (parent.GetComponent<MapElement>() != null)
            {
                _iscolliding = parent.GetComponent<MapElement>().iscollisioning;
            }
            else
            {
                foreach (Transform child in parent.transform)
                {
                    MapElement mapElement = child.gameObject.GetComponent<MapElement>();
                    if (mapElement != null)
                    {
                        _iscolliding = mapElement.iscollisioning;
                        if (_iscolliding)
                            break;
                    }
                }
            }
        }
        return _iscolliding;
    }

    /// <summary>
    /// Same fallback as SetSelected: the element itself, or else its direct children only.
    /// </summary>
    private void SetInvalid(GameObject parent,bool invalid)
    {
        if (parent != null)
        {
            if (parent.GetComponent<MapElement>() != null)
            {
                parent.GetComponent<MapElement>().SetInvalidPositioning(invalid);
            }
            else
            {
                foreach (Transform child in parent.transform)
                {
                    MapElement mapElement = child.gameObject.GetComponent<MapElement>();
                    if (mapElement != null)
                    {
                        mapElement.SetInvalidPositioning(invalid);
                    }
                }
            } 
        }
    }
    /// <summary>
    /// The selected state goes to the element itself or, failing that, to its direct children only.
    /// </summary>
    private void SetSelected(GameObject parent, bool selected)
    {
        if (parent != null)
        {
            if (parent.GetComponent<MapElement>() != null)
            {
                parent.GetComponent<MapElement>().SetSelected(selected);
            }
            else
            {
                foreach (Transform child in parent.transform)
                {
                    MapElement mapElement = child.gameObject.GetComponent<MapElement>();
                    if (mapElement != null)
                    {
                        mapElement.SetSelected(selected);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Raycasts again from the current mouse position, trying EditorMapElement before Terrain, and
    /// sets y to the hit height plus DEFAULT_FLY_CAMERA_POINT_Y_AXIS while keeping x and z. With no
    /// hit the drag elevation stays.
    /// </summary>
    private void setYCameraPosition()
    {
        Ray ray = LevelEditor._camera3d.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(ray.origin, ray.direction * 1000, Color.black);
        
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("EditorMapElement"))
            || Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("Terrain")))
        {
            _selectedPrefab.transform.position = new Vector3(_selectedPrefab.transform.position.x, hit.point.y + LevelEditor.DEFAULT_FLY_CAMERA_POINT_Y_AXIS, _selectedPrefab.transform.position.z);
        }
    }
    /// <summary>
    /// Casts from the UI camera against the UI layer only. It is called several times per frame and
    /// gives the same answer within one frame.
    /// </summary>
    private bool CollidingWithUI()
    {
        bool _return = false;
        Ray ray = LevelEditor._cameraUI.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(ray.origin, ray.direction * 1000, Color.white);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("UI")))
        {
            _return = true;
        }
        else
        {
            _return = false;
        }
        return _return;
    }
    public void DisableTool(bool pOpen)
    {
        _windowOpen = pOpen;
    }
    /// <summary>
    /// A null argument is ignored. The object is not locked, so the next mouse-down can replace or
    /// clear it, but its start position is recorded for reverts.
    /// </summary>
    public void SetSelectedGameObject(GameObject pObject)
    {
        if (pObject != null)
        {
            _selectedPrefab = pObject;
            _initialObjectPosition = _selectedPrefab.transform.position;
        }
    }
}
