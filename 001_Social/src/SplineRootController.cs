/*
 * Manages an editor-built fly-through camera path. Nodes instantiated from cameraModel are kept in
 * order in _nodes, drawn every frame as a LineRenderer polyline, and copied into a fresh
 * splineRoot hierarchy that feeds splineController. Awake prepares the line and default node
 * height; Start subscribes to IncrementControl's add, remove, clear and test events and wires both
 * checkboxes. Testing checks the typed duration, restarts the spline and enables the flying camera
 * while hiding the editor UI, and Escape reverses that. The duration text is re-parsed into
 * splineController.duration on every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplineRootController : MonoBehaviour {
    public GameObject cameraModel;
    public GameObject cameraPath;
    public GameObject splineRoot;
    public Camera fliyingCamera;
    /// <summary>
    /// Ordered path nodes; index i matches LineRenderer vertex i and the splineRoot child named i.
    /// </summary>
    public List<GameObject> _nodes;
    public LineRenderer _newLine;
    public GUIText cameraEscapeMessage;
    public SplineController splineController;
    public SplineInterpolator splineInterpolator;
    public IncrementControl _incrementControl;
    public LevelEditor levelEditor;
    public FPLUICheckBox closeCheckBox;

    public FPLUICheckBox loopCheckBox;

    /// <summary>
    /// Height given to new nodes; overwritten by FindYAxis whenever its ray hits.
    /// </summary>
    private float _nodesYAxis;

    public float NodesYAxis
    {
        get { return _nodesYAxis; }
        set { _nodesYAxis = value; }
    }

    public float FlyPathDuration
    {
        get
        {
            return this.splineController.duration;
        }
        // Writes both the spline controller and IncrementControl so the two hold the same
        // duration.
        set
        {
            this.splineController.duration = value;
            this._incrementControl.CurrentDuartionValue = value;
        }
    }


	void Awake () {
        _newLine = cameraPath.GetComponent<LineRenderer>();
        // The line starts empty so no vertices are drawn before any node exists.
        _newLine.SetVertexCount(0);

        _nodesYAxis = LevelEditor.DEFAULT_FLY_CAMERA_POINT_Y_AXIS;
	}

    void Start()
    {  
        _incrementControl.incrementNodesEvent += pushNode;
        _incrementControl.decrementNodesEvent += popNode;
        _incrementControl.testCameraEvent += testFliyingCamera;
        _incrementControl.clearPathEvent += clearAllNodes;

        _incrementControl.CurrentDuartionValue = _incrementControl.defaultDuartionValue;
        _incrementControl.durationInputText.Text = float.Parse(_incrementControl.defaultDuartionValue.ToString()).ToString();

        // Plain assignment replaces any handler already on each checkbox.
        loopCheckBox.OnCheckBoxStateChanged = new FPLUICheckBox.OnCheckBoxStateChangedDelegate( OnCheckBoxPress );
        closeCheckBox.OnCheckBoxStateChanged = new FPLUICheckBox.OnCheckBoxStateChangedDelegate( OnCheckBoxClosePress );


    }
    /// <summary>
    /// Gets the camera path object
    /// The object is assigned through inspector or at the Awake Method
    /// To avoid NullReference exception the path is reassigned again
    /// </summary>
    public GameObject GetCameraPath()
    {
        // If the path object is gone, it is found again by tag and the node list is emptied,
        // because the old nodes were its children.
        if (cameraPath == null)
        {
            if (Debug.isDebugBuild && (LogManager.AllowsLog()))
                Debug.LogWarning("Reassigned camera path and line renderer");

            cameraPath = GameObject.FindGameObjectWithTag("EditorCameraPath");
            _newLine = cameraPath.GetComponent<LineRenderer>();
            _nodes.Clear();
        }

        return cameraPath;
    }

	void Update () {
        // Relies on the vertex count already equalling _nodes.Count, which the add, remove and
        // clear paths keep in step; positions are refreshed each frame so moved nodes stay
        // connected.
        for (int i = 0; i != _nodes.Count; ++i)
        {
            _newLine.SetPosition(i, _nodes[i].transform.position);
        }

        if (_nodes.Count == 0)
        {
            _newLine.SetVertexCount(0);
            _incrementControl.CurrentValue = 0;
        }

        if (splineController != null && _incrementControl.durationInputText)
        {
            try
            {
                // Empty or non-numeric text makes float.Parse throw, so the previous duration is
                // kept and a debug warning is logged.
                splineController.duration = float.Parse(_incrementControl.durationInputText.Text);
            }
            catch
            {
                if (Debug.isDebugBuild && (LogManager.AllowsLog()))
                    Debug.LogWarning("Failed at parsing the string");
            }
        }
        else if (Debug.isDebugBuild && (LogManager.AllowsLog()))
            Debug.LogWarning("The duration input text field is not assigned on the Editor or was set to null");

        manageKeys();
       
	}

    /// <summary>
    /// Check for Keys pressing
    /// Esc -> exit from fliying camera mode
    /// </summary>
    private void manageKeys()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && fliyingCamera.enabled)
        {
            stopFliyingCamera();
        }
    }

    /// <summary>
    /// Generate the root for fliying camera
    /// Depends by number of objects on the path
    /// </summary>
    public void generateSplineRoot()
    {
        if (splineRoot != null)
        {
            // Destroy is deferred to the end of the frame, so the old root briefly coexists with
            // the new one.
            Destroy(splineRoot);
        }

        splineRoot = new GameObject("splineRoot");

        // Children snapshot each node's position and rotation; later node moves reach the spline
        // only after regeneration. Three nodes give children "0", "1" and "2".
        for (int i = 0; i != _nodes.Count; i++)
        {
            GameObject child = new GameObject(i.ToString());
            child.transform.parent = splineRoot.transform;
            child.transform.position = _nodes[i].transform.position;
            child.transform.rotation = _nodes[i].transform.rotation;
        }

        splineController.splineRoot = splineRoot;
        paintNodes();
    }

    public void recalculateObjectsYAxis()
    {
        for (int i = 0; i != _nodes.Count; ++i)
        { 
            if (_nodes[i] != null)
            {
                float pStartPosition = LevelEditor.DEFAULT_FLIYING_CAMERA_DRAG_ELEVATION;
                // The ray starts at the drag elevation above the node's x and z; its direction's y
                // is the node height minus that elevation, so it points downward only while the
                // node is below that elevation.
                Ray ray = new Ray(new Vector3(_nodes[i].transform.position.x , pStartPosition, _nodes[i].transform.position.z), new Vector3(0, _nodes[i].transform.position.y  - LevelEditor.DEFAULT_FLIYING_CAMERA_DRAG_ELEVATION, 0));
                Debug.DrawRay(ray.origin, ray.direction * 1000, Color.red);
                RaycastHit hit;

                // The EditorMapElement layer is tried first and Terrain only if it misses; on a
                // hit the node sits the default fly height above the surface, otherwise its height
                // is unchanged.
                if (Physics.Raycast(ray, out hit, 10000.0f, (1 << LayerMask.NameToLayer("EditorMapElement"))) || 
                    Physics.Raycast(ray, out hit, 10000.0f, (1 << LayerMask.NameToLayer("Terrain"))))
                    _nodes[i].transform.position = new Vector3(_nodes[i].transform.position.x, hit.point.y + LevelEditor.DEFAULT_FLY_CAMERA_POINT_Y_AXIS, _nodes[i].transform.position.z);
                    
            }
        }
    }

    private void pushNode()
    {
        CreateCameraNode();
    }


    private void FindYAxis()
    {
        // Casts straight down through world x=0, z=0, where every new node is placed; on a miss
        // _nodesYAxis keeps its previous value.
        Ray ray = new Ray(new Vector3(0,125,0), new Vector3(0,-10,0));
        Debug.DrawRay(ray.origin, ray.direction * 1000, Color.black);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 10000.0f, (1 << LayerMask.NameToLayer("EditorMapElement"))) ||
            Physics.Raycast(ray, out hit, 10000.0f, (1 << LayerMask.NameToLayer("Terrain"))))
            _nodesYAxis = hit.point.y + LevelEditor.DEFAULT_FLY_CAMERA_POINT_Y_AXIS;
    }

    public void CreateCameraNode()
    {
        levelEditor.setDefaulPan();

        GameObject _cameraNode = (GameObject)Instantiate(cameraModel);

        FindYAxis();
        // New nodes always start at world x=0, z=0 at the probed height.
        _cameraNode.transform.position = new Vector3(0,_nodesYAxis,0);

        // GetCameraPath may empty _nodes first if the path object was lost, before the new node is
        // added.
        _cameraNode.transform.parent = GetCameraPath().transform;

        _nodes.Add(_cameraNode);

        // The vertex count is raised before writing the last index, since SetPosition needs an
        // index below the count.
        _newLine.SetVertexCount(_nodes.Count);
        _newLine.SetPosition((_nodes.Count - 1), _cameraNode.transform.position);

        generateSplineRoot();
    }

    public void paintNodes()
    {
        // First node is painted Green and every later one Normal, then the last is repainted Red.
        // Three nodes give Green, Normal, Red; a single node goes Green then Red.
        for (int i = 0; i != _nodes.Count; ++i)
        {
            GameObject pElement = _nodes[i];
            if (i == 0)
                paintNodes(pElement, "Green");
            else if (i != _nodes.Count)
                paintNodes(pElement, "Normal");
            if (i == _nodes.Count-1)
                paintNodes(pElement, "Red");
        }
    }

    /// <summary>
    /// Remove the last camera path point
    /// </summary>
    private void popNode()
    {
        // Does nothing on an empty path.
        if (_nodes.Count != 0)
        {
            GameObject _cameraNode = _nodes[_nodes.Count - 1];

            _nodes.Remove(_cameraNode);

            Destroy(_cameraNode);

            // Shrinking the count drops the removed node's vertex from the line.
            _newLine.SetVertexCount(_nodes.Count);

            generateSplineRoot();
        }
    }

    private void paintNodes(GameObject parent, string color)
    {
        if (parent != null)
        {
            // Colors the node itself if it carries a LookPointElement, otherwise only its direct
            // children that do.
            if (parent.GetComponent<LookPointElement>() != null)
                parent.GetComponent<LookPointElement>().ManageColors(color);
            else
            {
                foreach (Transform child in parent.transform)
                {
                    LookPointElement lookPoint = child.gameObject.GetComponent<LookPointElement>();
                    if (lookPoint != null)
                        lookPoint.ManageColors(color);
                }
            }
        }
    }

    /// <summary>
    /// Delete all points
    /// </summary>
    private void clearAllNodes()
    {
        // Every node is destroyed before the list is cleared; the regenerated root then has no
        // children.
        for (int i = 0; i != _nodes.Count; ++i)
        {
            GameObject pElementChose = _nodes[i];
            Destroy(pElementChose);
        }

        _nodes.Clear();
        _newLine.SetVertexCount(_nodes.Count);

        generateSplineRoot();
    }

    /// <summary>
    /// Perform a test on the fliying camera path
    /// </summary>
    private void testFliyingCamera()
    {
        string text = _incrementControl.durationInputText.Text;
        float value = 10.0f;

        // TryParse overwrites the initial 10, leaving 0 on failure; the duration must parse and
        // lie within the inclusive min–max range to start the test.
        bool result = float.TryParse(text, out value);

        if (result && (value >= _incrementControl.minDuartionValue && value <= _incrementControl.maxDurationValue))
        {
            //Generate spline route
            generateSplineRoot();

            splineInterpolator.Reset();

            //Start spline movement
            splineController.Start();
            splineController.FollowSpline();

            fliyingCamera.enabled = true;

            //Hide the Editor UI
            levelEditor.UIShowing(false);
            cameraEscapeMessage.enabled = true;
        }
        else
        {
            if (Debug.isDebugBuild && (LogManager.AllowsLog()))
                Debug.LogWarning("Not a valid time duration");

            // An invalid duration resets both the spline and the control to the default instead of
            // starting the test.
            this.FlyPathDuration = _incrementControl.defaultDuartionValue;
        }
    }

    /// <summary>
    /// Stop flying camera and reset points on the path
    /// </summary>
    public void stopFliyingCamera()
    {
        //Reset moving spline to its original positions
        splineInterpolator.Reset();

        // Reached from Escape only while the flying camera is enabled, or directly by callers.
        fliyingCamera.enabled = false;

        //Show the Editor UI
        levelEditor.UIShowing(true);

        cameraEscapeMessage.enabled = false;
    }

    /// <summary>
    /// Used to set the path visibility
    /// </summary>
    public void managePathShowing(bool pBool)
    {
        // Activates or deactivates the path object together with all of its child nodes.
        cameraPath.SetActiveRecursively(pBool);
    }

    /// <summary>
    /// Refresh node counter
    /// </summary>
    public void setNodeCounter(int pValue)
    {
        _incrementControl.CurrentValue = pValue;
    }

    /// <summary>
    /// Called when loop checkbox is pressed.
    /// </summary>
    public void OnCheckBoxPress( FPLUICheckBox sender )
    {
        // Reads the state from loopCheckBox itself rather than from sender.
        if (loopCheckBox.IsChecked)
        {
            splineController.ChangeToLoopMode();
        }
        else
        {
            splineController.ChangeToOnceMode();
        }
    }

    /// <summary>
    /// Called when close checkbox is pressed.
    /// </summary>
    public void OnCheckBoxClosePress(FPLUICheckBox sender)
    {
        if (closeCheckBox.IsChecked)
        {
            // autoClose simply mirrors the close checkbox's checked state.
            splineController.autoClose = true;
        }
        else
        {
            splineController.autoClose = false;            
        }
    }
}
