/*
 * On application quit, asks the audio, base asset and tube texture managers to clean up.
 */
using UnityEngine;

public class BundlesUnloaderManager : MonoBehaviour
{	
	void OnApplicationQuit() {
		AudioAssetsManager.Instance.Factory.CleanUpForApplicationExit();
		BaseAssetsManager.Instance.BaseAssetsFactory.CleanUpForApplicationExit();
		TubeTexturesManager.Instance.CleanUp();
	}
}
