/*
 * Keeps the screen's landscape side matched to the device on Amazon builds, swapping left and
 * right for a fixed set of device models. On other platforms it destroys its own object in Awake.
 * On Amazon the object survives scene loads, and Update reapplies the orientation on every frame.
 */
using UnityEngine;

public class ScreenOrientationManager : MonoBehaviour {
    private bool _isDeviceWithInverseRotation = false;
    private bool _hasCheckedDeviceModel = false;

    /// <summary>
    /// The device model string is checked once and cached; the five listed models get left and
    /// right swapped.
    /// </summary>
    public bool IsDeviceWithInverseRotation {
        get {
            if (!_hasCheckedDeviceModel) {
                _isDeviceWithInverseRotation = SystemInfo.deviceModel == "Amazon KFAPWA" ||
                                               SystemInfo.deviceModel == "Amazon KFAPWI" ||
                                               SystemInfo.deviceModel == "Amazon KFTHWA" ||
                                               SystemInfo.deviceModel == "Amazon KFTHWI" ||
                                               SystemInfo.deviceModel == "Amazon KFSOWI";
                _hasCheckedDeviceModel = true;
            }
            return _isDeviceWithInverseRotation;
        }
    }

    private bool ShouldFixOrientationOnUpdate() {
        return BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.Amazon;
    }

    private void Awake() {
        if (ShouldFixOrientationOnUpdate()) {
            // AutoRotation is set first, then replaced with a fixed landscape side as soon as the
            // device reports one.
            Screen.orientation = ScreenOrientation.AutoRotation;
            FixScreenOrientation();
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
        }
    }

    private void Update() {
        FixScreenOrientation();
    }

    private void FixScreenOrientation() {
        if (ShouldFixOrientationOnUpdate()) {
            if (IsDeviceWithInverseRotation) {
                // Only landscape readings change anything; portrait, face up, face down or unknown
                // keep the current orientation. For example, on a listed model a LandscapeLeft
                // reading sets LandscapeRight.
                if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                } else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                }
            } else {
                if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                } else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                }
            }
        }
    }
}
