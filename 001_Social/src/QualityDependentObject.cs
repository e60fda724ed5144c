/*
 * At start, destroys or recursively deactivates the object when the current graphics quality ranks
 * below requiredQuality.
 */
using UnityEngine;

public class QualityDependentObject : MonoBehaviour {
	public bool destroy;
	public bool disable = true;
	public GraphicsManager.CURRENT_QUALITY requiredQuality;
	
	
	// Use this for initialization
	void Start () {
		if (QualityIndex(GraphicsManager.currentQuality) < QualityIndex(requiredQuality))
		{
			if (destroy)
			{
				GameObject.Destroy(gameObject);
			}
			else if (disable)
			{
				gameObject.SetActiveRecursively(false);
				
			}		
		}
	}
	
	/// <summary>
	/// Ranks LOW, MEDIUM and HIGH as 1 to 3; any other value ranks 0, so such a required quality
	/// never triggers removal.
	/// </summary>
	int QualityIndex(GraphicsManager.CURRENT_QUALITY quality)
	{
		switch (quality)
		{
			case GraphicsManager.CURRENT_QUALITY.LOW: return 1;
			case GraphicsManager.CURRENT_QUALITY.MEDIUM: return 2;
			case GraphicsManager.CURRENT_QUALITY.HIGH: return 3;
		}	
		return 0;
	}	
}
