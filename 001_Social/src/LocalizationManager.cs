using UnityEngine;

/// <summary>
/// Has no behavior beyond an empty MonoBehaviour.
/// </summary>
public class LocalizationManager : MonoBehaviour {

    public LocalizationManager() {
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
