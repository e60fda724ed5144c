using UnityEngine;

/// <summary>
/// Script for the store screen in-game.
/// </summary>
public class InGameBuyBoostScreen : MonoBehaviour
{
    /// <summary>
    /// The boost description label.
    /// </summary>
    public BELVONIAText boostDescriptionLabel = null;
    
    /// <summary>
    /// The coins panel.
    /// </summary>
    public CoinsCornerPanel coinsPanel = null;   
     
    /// <summary>
    /// The bundles screen.
    /// </summary>
    public BundlesScreen bundlesScreen = null;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
		// This overwrites any bundlesScreen assigned in the inspector with the component on the
		// same object.
		bundlesScreen = GetComponent<BundlesScreen>();
    }
}
