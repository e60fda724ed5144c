/*
 * Picks the GameCenterWrapper for the running build once and caches it in a static field, so every
 * later call returns the same object. The build target is checked before the runtime platform. iOS
 * and Amazon builds get their own wrappers. Android devices and the macOS and Windows editors get
 * the local Android wrapper, and anything else gets the default one.
 */
using UnityEngine;
using EmergentFramework.Social;

public class GameCenterWrapperFactory
{
    private static GameCenterWrapper _gameCenterWrapper = null;
    public static GameCenterWrapper GetInstanceForCurrentDevice()
    {
        if (_gameCenterWrapper == null)
        {			
            if (BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.iOS)
            {
				_gameCenterWrapper = new IPhoneGameCenterWrapper();
            }
            else if(BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.Amazon)
            {
                _gameCenterWrapper = new AmazonGameCenterWrapper();
            }
			else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)		
            {
                _gameCenterWrapper = new AndroidGameCenterWrapper();
            }
            else
            {
                _gameCenterWrapper = new DefaultGameCenterWrapper();
            }
        }
        return _gameCenterWrapper;
    }
}
