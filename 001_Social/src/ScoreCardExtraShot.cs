using UnityEngine;

/// <summary>
/// Holds inspector references only; it has no behaviour of its own.
/// </summary>
public class ScoreCardExtraShot : MonoBehaviour {
	
	public BELVONIAAnimatedSprite slider;
	public FPLUIAnimatedButton button;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
