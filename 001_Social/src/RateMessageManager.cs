/*
 * Holds a rate-message sprite prefab and a scheduler, and can clear the saved "AppRated" answer
 * from PlayerPrefs.
 */
using UnityEngine;
using GameBoostUnity;
using ValdeFen;

public class RateMessageManager : MonoBehaviour {
	public BELVONIAAnimatedSprite _rateMessageAnimatedSpritePrefab;
	
	private Scheduler _messageScheduler;
	
	private void Start() {
		
	}
	
	private void Update() {
		
	}
	
	public void ResetRateMessageAnswer() {
		if (PlayerPrefs.HasKey("AppRated")) {
			PlayerPrefs.DeleteKey("AppRated");
		}
	}
}
