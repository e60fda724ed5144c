/*
 * Turns Delete key presses into static events: key down raises removeFromMapElements with the
 * object last given to SetSelectedGameObject, skipping a null selection and objects tagged
 * LookPoint or GroupOfCameras, and key up raises endDelete. Both events are suppressed while
 * DisableTool(true) is in effect.
 */
using UnityEngine;

public class DeleteTool : Tool {

    public static event System.Action<GameObject> removeFromMapElements;

    public static event System.Action endDelete;

    private ItemsController _controller;

    private GameObject _selectedGameObject;

    private bool _windowOpen;

    public override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Delete) && (!_windowOpen))
            if ((_selectedGameObject)&&(_selectedGameObject.tag != "LookPoint") && (_selectedGameObject.tag != "GroupOfCameras"))
                if (removeFromMapElements != null)
                    removeFromMapElements(_selectedGameObject);

        if (Input.GetKeyUp(KeyCode.Delete) && (!_windowOpen))
            if (endDelete != null)
                endDelete();
    }

    public void SetSelectedGameObject(GameObject pObject)
    {
        _selectedGameObject = pObject;
    }

    public void DisableTool(bool pOpen)
    {
        _windowOpen = pOpen;
    }
}
