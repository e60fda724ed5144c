using UnityEngine;

/// <summary>
/// Manages behaviour for when the store screen is a popup
/// </summary>
public class CoinsScreenPopup : MonoBehaviour {

	private CoinsScreen screen;
	
	// Use this for initialization
	void Start () {
		screen = GetComponent<CoinsScreen>();
		// When used as a popup, exiting destroys the whole screen object.
		screen.Exited += () => Destroy(gameObject);
	}
}
