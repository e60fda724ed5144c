/*
 * Tool whose selection runs the caller-supplied ToolAction callback; with no callback set,
 * selecting does nothing, and Update is empty.
 */
using UnityEngine;

public class GenericTool : Tool {

    public delegate void OnToolAction();

    private OnToolAction _toolAction;

    public OnToolAction ToolAction
    {
        get { return _toolAction; }
        set { _toolAction = value; }
    }

	// Update is called once per frame
	public override void Update () {
	
	}

    public override void selectTool()
    {
        if (_toolAction != null)
            _toolAction();
    }
}
