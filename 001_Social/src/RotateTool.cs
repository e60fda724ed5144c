/*
 * Rotates map objects in an editor by dragging with the left mouse button. On a press, Update
 * raycasts into the 3D view, picks the hit object's parent or grandparent, records its starting
 * angles and locks it. While the drag lasts, each mouse move aims the object at the cursor. Camera
 * look points keep their pitch; other objects are snapped to a yaw-only rotation chosen from
 * quadrant tables, and their collision state is then painted. Releasing the button calls
 * DefineRotation, which stores the final rotation, unlocks the tool and restores the starting
 * rotation if the object overlaps something. Static events notify listeners of selection,
 * deselection, child detachment and finished rotations.
 */
using UnityEngine;

public class RotateTool : Tool
{
    /// <summary>
    /// Quadrant labels for the yaw: UP covers 315 to 45 degrees, RIGHT 45 to 135, DOWN 135 to 225,
    /// and LEFT whatever remains. They are compared by string equality against _direction and
    /// _RotationModeType.
    /// </summary>
    const string UP = "UP";
    const string DOWN = "DOWN";
    const string LEFT = "LEFT";
    const string RIGHT = "RIGHT";

    /// <summary>
    /// Added to the cursor's world y before that sum is subtracted from the yaw in the quadrant
    /// tables; it is an int and is promoted to float in those expressions.
    /// </summary>
    const int CORRECTION = 15;

    /// <summary>
    /// Quadrant boundaries in degrees, matching the 0 to 360 range that Unity's eulerAngles
    /// returns.
    /// </summary>
    const float ANGLE_0 = 0;
    const float ANGLE_45 = 45.0f;
    const float ANGLE_90 = 90.0f;
    const float ANGLE_135 = 135.0f;
    const float ANGLE_180 = 180.0f;
    const float ANGLE_225 = 225.0f;
    const float ANGLE_270 = 270.0f;
    const float ANGLE_315 = 315.0f;

    /// <summary>
    /// Object being rotated. It is the hit collider's grandparent for map elements that have one,
    /// otherwise the collider's parent; SetSelectedGameObject can also set it.
    /// </summary>
    GameObject _selectedPrefab;

    /// <summary>
    /// Rotation captured at mouse-down; DefineRotation puts it back when the released object is
    /// colliding.
    /// </summary>
    Quaternion _initialObjectRotation;

    /// <summary>
    /// _lockPrefab keeps a new click from re-picking until the button is released. _isRotating
    /// drives the per-frame rotation block. _rotatingCamera marks that the picked collider's parent
    /// is tagged LookPoint.
    /// </summary>
    bool _lockPrefab;
    bool _isRotating;
    bool _rotatingCamera;

    /// <summary>
    /// Set through DisableTool; while true, mouse-down clicks are ignored, but a drag already
    /// running still continues.
    /// </summary>
    bool _windowOpen;

    /// <summary>
    /// Quadrant of the yaw after LookAt, recomputed on every moved frame of a map-object drag.
    /// </summary>
    string _direction = UP;

    /// <summary>
    /// When true, clicks only hit the LookPoint layer instead of the EditorMapElement layer.
    /// </summary>
    bool _flyPanelOpen;

    /// <summary>
    /// Raised from Update and DefineRotation. objectSelectedEvent always passes false as its flag,
    /// and setRotationFinishedEvent carries the rotation stored on release.
    /// </summary>
    public static event System.Action<GameObject, bool> objectSelectedEvent;
    public static event System.Action<GameObject> groupObjectSelectedEvent;
    public static event System.Action deselectAllObjectsEvent;
    public static event System.Action unAttachChildrenEvent;
    public static event System.Action rotateFinishedEvent;
    public static event System.Action<Quaternion> setRotationFinishedEvent;

    /// <summary>
    /// Result of the last mouse-down raycast; only read within the same click.
    /// </summary>
    bool _condition;

    string _prefabName;

    public bool FlyPanelOpen
    {
        get
        {
            return _flyPanelOpen;
        }

        set
        {
            _flyPanelOpen = value;
        }
    }

    /// <summary>
    /// _currentXRotation keeps the pick-time pitch so camera points hold it while their yaw follows
    /// the cursor. _currentYRotation is the starting orientation, used once per drag to choose
    /// _RotationModeType, and _unlockedRotationMode makes that choice happen only once.
    /// _lastRotation is the rotation stored at the previous release and selects the table row.
    /// _inputLastPostion is the mouse position at pick time.
    /// </summary>
    float _currentXRotation;
    bool _unlockedRotationMode;
    string _RotationModeType;
    bool _lookUp;
    Quaternion _currentYRotation;
    Quaternion _lastRotation;
    Vector3 _inputLastPostion;

    /// <summary>
    /// Runs once per frame in three stages: picking on a left-button press, rotating while
    /// _isRotating, and finishing on release. The stages are not exclusive, so a press and release
    /// in the same frame pick and finish in one call.
    /// </summary>
    public override void Update()
    {
        if (Input.GetMouseButtonDown(0) && !_windowOpen)
        {
            // Clicks that land on the UI camera's UI layer are left to the interface.
            if (!CollidingWithUI())
            {
                Ray ray = LevelEditor._camera3d.ScreenPointToRay (Input.mousePosition);
                Debug.DrawRay (ray.origin, ray.direction * 1000, Color.yellow);
                RaycastHit hit;

                if (_flyPanelOpen)
                {
                    // The ray reaches 10000 units and tests only the one named layer, using a
                    // bitmask of 1 shifted by that layer's index.
                    _condition = Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("LookPoint"));
                }
                else
                {
                    _condition = Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("EditorMapElement"));
                }

                if (_condition)
                {
                    if (hit.collider != null)
                    {
                        // A held object is not replaced; a second click during a drag only
                        // re-raises the selection events below.
                        if (!_lockPrefab)
                        {
                            // Other selections are cleared and attached children released before
                            // the new object is picked.
                            deselectAllObjectsEvent.Invoke();
                            unAttachChildrenEvent.Invoke();

                            if (hit.collider.transform.parent.gameObject.tag == "LookPoint")
                            {
                                _rotatingCamera = true;
                            }
                            else
                            {
                                _rotatingCamera = false;
                            }

                            // For map elements the object two levels above the collider is
                            // rotated, so a collider nested in a child turns its whole prefab.
                            // Camera look points, and colliders whose parent has no parent, rotate
                            // the direct parent instead.
                            if (!_rotatingCamera && hit.collider.transform.parent.gameObject.transform.parent != null)
                            {
                                _selectedPrefab = hit.collider.transform.parent.gameObject.transform.parent.gameObject;
                            }
                            else
                            {
                                _selectedPrefab = hit.collider.gameObject.transform.parent.gameObject;
                            }

                            // Starting angles are captured here so the drag and release stages
                            // have reference values.
                            _currentXRotation = _selectedPrefab.transform.rotation.eulerAngles.x;
                            _currentYRotation = Quaternion.Euler(_selectedPrefab.transform.rotation.eulerAngles);
                            _initialObjectRotation = _selectedPrefab.transform.rotation;

                            _lockPrefab = true;
                            _isRotating = true;
                            // Rotation begins only once the mouse leaves this position, so a click
                            // without movement does not turn the object.
                            _inputLastPostion = Input.mousePosition;
                        }
                    }
                    else if (_selectedPrefab && _selectedPrefab.GetComponent<MapElement>())
                    {
                        _selectedPrefab.GetComponent<MapElement>().SetSelected(false);
                    }
                }
                else if (!_lockPrefab)
                {
                    deselectAllObjectsEvent.Invoke();
                    _selectedPrefab = null;
                }

                // These two events fire only when they have subscribers and an object is held.
                if (objectSelectedEvent != null && _selectedPrefab != null)
                {
                    objectSelectedEvent.Invoke(_selectedPrefab, false);
                }

                if (groupObjectSelectedEvent != null && _selectedPrefab != null)
                {
                    groupObjectSelectedEvent.Invoke(_selectedPrefab);
                }
            }
        }

        if (_isRotating)
        {
            if (Input.mousePosition != _inputLastPostion)
            {
                // Cursor converted to world space at zero depth from the camera; LookAt then aims
                // the object's forward axis at that point.
                Vector3 _cursorPosition3d = LevelEditor._camera3d.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

                // With Left Control held, a camera point aims at the terrain point under the
                // cursor, pitch included.
                if (_rotatingCamera && Input.GetKey(KeyCode.LeftControl))
                {
                    Ray ray = LevelEditor._camera3d.ScreenPointToRay(Input.mousePosition);
                    Debug.DrawRay(ray.origin, ray.direction * 1000, Color.yellow);
                    RaycastHit hit;
                    // If the ray misses the terrain, the orientation stays as it was.
                    if (Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("Terrain")))
                    {
                        _selectedPrefab.transform.LookAt(hit.point);
                    }
                }
                else if (_rotatingCamera)
                {
                    // Without Control, the camera point first aims at the cursor. Its pitch is
                    // then reset to the pick-time value and its roll to zero, so only yaw follows
                    // the mouse.
                    _selectedPrefab.transform.LookAt(new Vector3(_cursorPosition3d.x, _cursorPosition3d.y, _cursorPosition3d.z));
                    _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(_currentXRotation, _selectedPrefab.transform.rotation.eulerAngles.y, 0.0f));
                }
                else
                {
                    // Map objects also aim at the cursor first; the quadrant and the tables below
                    // then turn that into a yaw-only rotation.
                    _selectedPrefab.transform.LookAt(new Vector3(_cursorPosition3d.x, _cursorPosition3d.y, _cursorPosition3d.z));

                    // Example: a yaw of 350 or 20 is UP, 100 is RIGHT, 180 is DOWN, and 260 falls
                    // through to LEFT.
                    if (_selectedPrefab.transform.rotation.eulerAngles.y >= ANGLE_315 || _selectedPrefab.transform.rotation.eulerAngles.y < ANGLE_45)
                    {
                        _direction = UP;
                    }
                    else if (_selectedPrefab.transform.rotation.eulerAngles.y >= ANGLE_45 && _selectedPrefab.transform.rotation.eulerAngles.y < ANGLE_135)
                    {
                        _direction = RIGHT;
                    }
                    else if (_selectedPrefab.transform.rotation.eulerAngles.y >= ANGLE_135 && _selectedPrefab.transform.rotation.eulerAngles.y < ANGLE_225)
                    {
                        _direction = DOWN;
                    }
                    else if (_selectedPrefab.transform.rotation.eulerAngles.y >= ANGLE_225 || _selectedPrefab.transform.rotation.eulerAngles.y < ANGLE_315)
                    {
                        _direction = LEFT;
                    }

                    // Runs only on the first moved frame of each drag. If the chosen check fails,
                    // _RotationModeType keeps its earlier value; before any assignment it is null,
                    // and no table below applies.
                    if (!_unlockedRotationMode)
                    {
                        if (_direction == UP)
                        {
                            // Example: a yaw of 350 passes because it exceeds 45, while a yaw of
                            // 20 fails both sides and leaves the mode unchanged.
                            if (_currentYRotation.eulerAngles.y + _selectedPrefab.transform.rotation.eulerAngles.y - _currentYRotation.eulerAngles.y <= ANGLE_315 || _currentYRotation.eulerAngles.y + _selectedPrefab.transform.rotation.eulerAngles.y - _currentYRotation.eulerAngles.y > ANGLE_45)
                            {
                                _RotationModeType = UP;
                            }

                        }
                        else if (_direction == DOWN)
                        {
                            // Within the DOWN quadrant, every yaw above 135 passes; exactly 135
                            // fails.
                            if (_currentYRotation.eulerAngles.y + _selectedPrefab.transform.rotation.eulerAngles.y - _currentYRotation.eulerAngles.y <= ANGLE_45 || _currentYRotation.eulerAngles.y + _selectedPrefab.transform.rotation.eulerAngles.y - _currentYRotation.eulerAngles.y > ANGLE_135)
                            {
                                _RotationModeType = DOWN;
                            }

                        }
                        else if (_direction == LEFT)
                        {
                            // Within the LEFT quadrant, every yaw above 225 passes; exactly 225
                            // fails.
                            if (_currentYRotation.eulerAngles.y + _selectedPrefab.transform.rotation.eulerAngles.y - _currentYRotation.eulerAngles.y <= ANGLE_135 || _currentYRotation.eulerAngles.y + _selectedPrefab.transform.rotation.eulerAngles.y - _currentYRotation.eulerAngles.y > ANGLE_225)
                            {
                                _RotationModeType = LEFT;
                            }

                        }
                        else if (_direction == RIGHT)
                        {
                            // Every RIGHT-quadrant yaw is below 135, so this check always passes
                            // there.
                            if (_currentYRotation.eulerAngles.y + _selectedPrefab.transform.rotation.eulerAngles.y - _currentYRotation.eulerAngles.y <= ANGLE_225 || _currentYRotation.eulerAngles.y + _selectedPrefab.transform.rotation.eulerAngles.y - _currentYRotation.eulerAngles.y > ANGLE_315)
                            {
                                _RotationModeType = RIGHT;
                            }

                        }
                        // Set even when no branch assigned a mode, so the choice is not retried
                        // until release clears it.
                        _unlockedRotationMode = true;
                    }


                    // The mode picks a table and the quadrant of _lastRotation picks a row. Each
                    // row rebuilds the rotation from the current yaw with pitch and roll at zero,
                    // sometimes offset by 90 degrees or by the cursor's world y plus CORRECTION.
                    // Example: in UP mode with _lastRotation yaw 180 and cursor y 5, a yaw of 100
                    // becomes 100 - 20 = 80.
                    if (_RotationModeType == UP)
                    {
                        if (_lastRotation.eulerAngles.y >= ANGLE_315 || _lastRotation.eulerAngles.y < ANGLE_45)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y, 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_45 && _lastRotation.eulerAngles.y < ANGLE_135)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y - (_cursorPosition3d.y + CORRECTION) - ANGLE_90, 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_135 && _lastRotation.eulerAngles.y < ANGLE_225)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y - (_cursorPosition3d.y + CORRECTION), 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_225 || _lastRotation.eulerAngles.y < ANGLE_315)
                        {
                            // This last row is also reached by any yaw not matched by the rows
                            // above.
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y - ANGLE_90, 0.0f));
                        }
                    }
                    else if (_RotationModeType == DOWN)
                    {
                        if (_lastRotation.eulerAngles.y >= ANGLE_315 || _lastRotation.eulerAngles.y < ANGLE_45)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y - (_cursorPosition3d.y + CORRECTION), 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_45 && _lastRotation.eulerAngles.y < ANGLE_135)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y - ANGLE_90, 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_135 && _lastRotation.eulerAngles.y < ANGLE_225)
                        {
                            // The plain yaw is kept when the last release faced the same quadrant
                            // as the mode, as in the matching row of each other table.
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y, 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_225 || _lastRotation.eulerAngles.y < ANGLE_315)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y - (_cursorPosition3d.y + CORRECTION) - ANGLE_90, 0.0f));
                        }
                    }
                    else if (_RotationModeType == LEFT)
                    {
                        if (_lastRotation.eulerAngles.y >= ANGLE_315 || _lastRotation.eulerAngles.y < ANGLE_45)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y - (_cursorPosition3d.y + CORRECTION) - ANGLE_90, 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_45 && _lastRotation.eulerAngles.y < ANGLE_135)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y - (_cursorPosition3d.y + CORRECTION), 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_135 && _lastRotation.eulerAngles.y < ANGLE_225)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y - ANGLE_90, 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_225 || _lastRotation.eulerAngles.y < ANGLE_315)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y, 0.0f));
                        }
                    }
                    else if (_RotationModeType == RIGHT)
                    {
                        // In this table the 90-degree offsets are added rather than subtracted:
                        // with _lastRotation yaw 180, a yaw of 100 becomes 190.
                        if (_lastRotation.eulerAngles.y >= ANGLE_315 || _lastRotation.eulerAngles.y < ANGLE_45)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y - (_cursorPosition3d.y + CORRECTION) + ANGLE_90, 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_45 && _lastRotation.eulerAngles.y < ANGLE_135)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y, 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_135 && _lastRotation.eulerAngles.y < ANGLE_225)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y + ANGLE_90, 0.0f));
                        }
                        else if (_lastRotation.eulerAngles.y >= ANGLE_225 || _lastRotation.eulerAngles.y < ANGLE_315)
                        {
                            _selectedPrefab.transform.rotation = Quaternion.Euler(new Vector3(0.0f, _selectedPrefab.transform.rotation.eulerAngles.y - (_cursorPosition3d.y + CORRECTION), 0.0f));
                        }
                    }
                }
            }

            // Collision highlighting is refreshed on every drag frame, whether the mouse moved or
            // not.
            ManageCollitions();
        }

        // Release is handled even without a drag, so clicks that picked nothing still reset the
        // lock flags.
        if (Input.GetMouseButtonUp(0))
        {
            DefineRotation();
            if (rotateFinishedEvent != null && _selectedPrefab != null)
            {
                rotateFinishedEvent.Invoke();
            }
        }
    }

    /// <summary>
    /// Paints the held object's state. A MapElement on the object itself is marked invalid while
    /// colliding and selected otherwise. Objects without one are checked through their direct
    /// children via CollisionDetected, SetInvalid and SetSelected. Requires _selectedPrefab to be
    /// non-null.
    /// </summary>
    void ManageCollitions()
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
        else if (CollisionDetected(_selectedPrefab))
        {
            SetInvalid(_selectedPrefab, true);
        }
        else
        {
            SetSelected(_selectedPrefab, true);
        }
    }

    /// <summary>
    /// Ends a drag. It records the final rotation as _lastRotation, which steers the next drag's
    /// table row, raises setRotationFinishedEvent with it, then clears the three drag flags. A
    /// colliding object is turned back to its mouse-down rotation and reselected.
    /// </summary>
    void DefineRotation()
    {
        if (_selectedPrefab)
        {
            _lastRotation = _selectedPrefab.transform.rotation;
            setRotationFinishedEvent(_lastRotation);
        }

        _isRotating = false;
        _lockPrefab = false;
        _unlockedRotationMode = false;

        bool shouldResetPosition = false;
        MapElement currentMapElement = null;
        if (_selectedPrefab != null)
        {
            if (_selectedPrefab.GetComponent<MapElement>() != null)
            {
                if (_selectedPrefab.GetComponent<MapElement>().iscollisioning)
                {
                    _selectedPrefab.transform.rotation = _initialObjectRotation;
                    _selectedPrefab.GetComponent<MapElement>().SetSelected(true);
                }
                else
                {
                    _selectedPrefab.GetComponent<MapElement>().SetSelected(true);
                }
            }
            else
            {
                // A group reverts if any direct child MapElement is colliding; the loop stops at
                // the first such child. Without a collision, nothing is reselected here.
                foreach (Transform child in _selectedPrefab.transform)
                {
                    currentMapElement = child.gameObject.GetComponent<MapElement>();
                    if (currentMapElement != null)
                    {
                        shouldResetPosition = currentMapElement.iscollisioning;
                        
                        if (shouldResetPosition)
                            break;
                    }
                }
            
                if (shouldResetPosition)
                {                    
                    _selectedPrefab.transform.rotation = _initialObjectRotation;
                    SetSelected(_selectedPrefab, true);
                }
            }
        }
    }

    /// <summary>
    /// Returns whether the object is colliding, or, when it has no MapElement, whether any direct
    /// child is. Null, or a group without MapElement children, gives false; deeper descendants are
    /// not checked.
    /// </summary>
    bool CollisionDetected(GameObject parent)
    {
        bool isColliding = false;

        if (parent != null)
        {
            if (parent.GetComponent<MapElement>() != null)
            {
                isColliding = parent.GetComponent<MapElement>().iscollisioning;
            }
            else
            {
                foreach (Transform child in parent.transform)
                {
                    MapElement mapElement = child.gameObject.GetComponent<MapElement>();
                    if (mapElement != null)
                    {
                        isColliding = mapElement.iscollisioning;

                        if (isColliding)
                            break;
                    }
                }
            }
        }

        return isColliding;
    }

    /// <summary>
    /// Applies the invalid flag to the object's own MapElement or, when it has none, to every
    /// direct child that carries one.
    /// </summary>
    void SetInvalid(GameObject parent, bool invalid)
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
    /// Same pattern as SetInvalid, applied to the selected flag.
    /// </summary>
    void SetSelected(GameObject parent, bool selected)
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
    /// True when a ray from the UI camera through the cursor hits a collider on the UI layer within
    /// 10000 units.
    /// </summary>
    bool CollidingWithUI()
    {
        bool result = false;
        Ray ray = LevelEditor._cameraUI.ScreenPointToRay (Input.mousePosition);
        Debug.DrawRay (ray.origin, ray.direction * 1000, Color.white);
        RaycastHit hit;
        
        if (Physics.Raycast (ray, out hit, 10000, 1 << LayerMask.NameToLayer("UI"))) 
        {
            result = true;
        } 
        else 
        {
            result = false;
        }
        
        return result;
    }

    /// <summary>
    /// Passing true blocks new picks in Update; false re-enables them.
    /// </summary>
    public void DisableTool(bool pOpen)
    {
        _windowOpen = pOpen;
    }

    /// <summary>
    /// Sets the held object from outside; null is ignored and the current object stays. Starting
    /// angles and lock flags are not updated here.
    /// </summary>
    public void SetSelectedGameObject (GameObject pObject)
    {
        if (pObject != null)
        {
            _selectedPrefab = pObject;
        }
    }
}
