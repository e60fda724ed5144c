// Stand-in for the MOGA game-controller plug-in (Moga_Input, Moga_ControllerManager; no source here): plain. No MOGA controller is ever
// connected, so Moga_Input reads the engine's Input, as the plug-in does without one.
using UnityEngine;

public class Moga_Input
{
    public static void RegisterMogaController()
    {
        Debug.Log("Moga_Input: RegisterMogaController (no controller)");
    }

    public static bool GetKey(KeyCode pKey)
    {
        return Input.GetKey(pKey);
    }

    public static bool GetKeyDown(KeyCode pKey)
    {
        return Input.GetKeyDown(pKey);
    }

    public static bool GetKeyUp(KeyCode pKey)
    {
        return Input.GetKeyUp(pKey);
    }

    public static float GetAxisRaw(string pAxisName)
    {
        return Input.GetAxisRaw(pAxisName);
    }
}

public class Moga_ControllerManager : MonoBehaviour
{
    public KeyCode p1ButtonX = KeyCode.JoystickButton0;
    public KeyCode p1ButtonA = KeyCode.JoystickButton1;
    public KeyCode p1ButtonB = KeyCode.JoystickButton2;
    public KeyCode p1ButtonY = KeyCode.JoystickButton3;
    public KeyCode p1ButtonL1 = KeyCode.JoystickButton4;
    public KeyCode p1ButtonR1 = KeyCode.JoystickButton5;
    public KeyCode p1ButtonL2 = KeyCode.JoystickButton6;
    public KeyCode p1ButtonR2 = KeyCode.JoystickButton7;
    public KeyCode p1ButtonStart = KeyCode.JoystickButton9;
    public KeyCode p1ButtonL3 = KeyCode.JoystickButton10;
    public KeyCode p1ButtonR3 = KeyCode.JoystickButton11;
    public KeyCode p1ButtonDPadLeft = KeyCode.JoystickButton12;
    public KeyCode p1ButtonDPadRight = KeyCode.JoystickButton13;
    public KeyCode p1ButtonDPadUp = KeyCode.JoystickButton14;
    public KeyCode p1ButtonDPadDown = KeyCode.JoystickButton15;

    public bool isControllerConnected()
    {
        return false;
    }
}
