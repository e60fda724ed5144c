/*
 * Describes each supported gamepad as a table of sixteen button-slot names and four axis names,
 * and reads those slots through a ControllerReader. Each device class offers a static IsConnected
 * test and a CreateControllerReader factory that builds its name table and wraps it in one of
 * three readers. DefaultInputControllerReader queries the input manager by button and axis name,
 * EditorKeyboardControllerReader queries keys by name, and MOGAControllerReader maps slots to
 * KeyCodes taken from a manager object found in the scene. Callers pass slot indices 0-15 in the
 * order of the generic table: X, A, B, Y, L1, R1, L2, R2, Back, Start, L3, R3, then left, right,
 * up and down.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControllerDefinitions
{
	/// <summary>
	/// As a constant false, this makes EditorKeyboardController.IsConnected return false even
	/// inside the editor.
	/// </summary>
	public const bool DEBUG = false;
	
}

/// <summary>
/// Properties are set only by the constructor, which keeps the caller's array rather than copying
/// it; every reader indexes ButtonNames by slot 0-15.
/// </summary>
public class ControllerInputNames
{
    public string[] ButtonNames { get; private set; }

    public string HorizontalAxisName { get; private set; }

    public string VerticalAxisName { get; private set; }

    public string RightHorizontalAxisName { get; private set; }

    public string RightVerticalAxisName { get; private set; }


    public ControllerInputNames(string[] pButtonNames, string hAxis, string vAxis, string rightHAxis, string rightVAxis)
    {
        ButtonNames = pButtonNames;
        HorizontalAxisName = hAxis;
        VerticalAxisName = vAxis;
        RightHorizontalAxisName = rightHAxis;
        RightVerticalAxisName = rightVAxis;
    }

}

/// <summary>
/// Base for all readers; each button method takes a slot index into the shared sixteen-slot layout.
/// </summary>
public abstract class ControllerReader
{
	protected ControllerInputNames _inputNames;
	public ControllerReader(ControllerInputNames pInputNames)
	{
		_inputNames = pInputNames;
	}

    /// <summary>
    /// While the game is paused with timeScale 0, only the frame a button goes down counts, so
    /// holding it does not repeat; otherwise the held state counts. Either way the result is
    /// pActiveValue or 0, for example pActiveValue for a held button while running.
    /// </summary>
    public float GetButtonConsideringTimeScale(int pButtonIndex, float pActiveValue)
    {
        if (UnityEngine.Time.timeScale == 0)
        {
            return GetButtonDown(pButtonIndex) ? pActiveValue : 0;
        }
        else
        {
            return GetButton(pButtonIndex) ? pActiveValue : 0;
        }
    }


    public abstract bool IsControllerConnected();
    public abstract bool GetButtonDown(int pButtonIndex);
    public abstract bool GetButton(int pButtonIndex);
    public abstract bool GetButtonUp(int pButtonIndex);
    public abstract float HorizontalAxisValue();
    public abstract float VerticalAxisValue();



}

public class EditorKeyboardController
{
	
	/// <summary>
	/// Connected only when running in the editor and DEBUG is set.
	/// </summary>
	public static bool IsConnected()
	{		
		return  Application.isEditor && ControllerDefinitions.DEBUG;
	}
	
	public static ControllerReader CreateControllerReader()
	{
		return new EditorKeyboardControllerReader(CreateEditorKeyboardInputNames());
	}
	
	private static ControllerInputNames CreateEditorKeyboardInputNames()
	{
		// Entries are key names for Input.GetKey, so slots 12-15 are the arrow keys; slot 8 uses
		// the same key as slot 2, so that key answers for both slots.
		string[] buttonsNames = new string[16];
		string baseNameButton = "";
		//0
		buttonsNames[0] = baseNameButton + "x";
		buttonsNames[1] = baseNameButton + "a";
		buttonsNames[2] = baseNameButton + "b";
		buttonsNames[3] = baseNameButton + "y";
		//4
		buttonsNames[4] = baseNameButton + "1";
		buttonsNames[5] = baseNameButton + "2";
		buttonsNames[6] = baseNameButton + "3";
		buttonsNames[7] = baseNameButton + "4";
		//8
		buttonsNames[8] = baseNameButton + "b";
		//9 10 11
		buttonsNames[9] = baseNameButton + "e";
		buttonsNames[10] = baseNameButton + "l";
		buttonsNames[11] = baseNameButton + "r";
		//12
		buttonsNames[12] = "left";
		buttonsNames[13] = "right";
		buttonsNames[14] = "up";
		buttonsNames[15] = "down";
		
		// EditorKeyboardControllerReader returns 0 for both axes and never reads these names;
		// direction input from this table comes through slots 12-15.
		string hAxisName = "left";
		string vAxisName = "up";
		string hRightAxisName = "right";
		string vRightAxisName = "down";
		
		return new ControllerInputNames(buttonsNames, hAxisName, vAxisName, hRightAxisName, vRightAxisName);
	}

}

public class GenericController
{
	
	public static bool IsConnected()
	{		
		// True when any joystick name is reported, whatever the device is.
		return  Input.GetJoystickNames().Length > 0;
	}
	
	public static ControllerReader CreateControllerReader()
	{
		return new DefaultInputControllerReader(CreateInputNames());
	}
	
	private static ControllerInputNames CreateInputNames()
	{
		string[] buttonsNames = new string[16];
		// Names have to match buttons defined in the project's input manager, which
		// DefaultInputControllerReader queries with Input.GetButton.
		string baseNameButton = "XinputButton";
		//0
		buttonsNames[0] = baseNameButton + "X";
		buttonsNames[1] = baseNameButton + "A";
		buttonsNames[2] = baseNameButton + "B";
		buttonsNames[3] = baseNameButton + "Y";
		//4
		buttonsNames[4] = baseNameButton + "L1";
		buttonsNames[5] = baseNameButton + "R1";
		buttonsNames[6] = baseNameButton + "L2";
		buttonsNames[7] = baseNameButton + "R2";
		//8
		buttonsNames[8] = baseNameButton + "Back";
		//9 10 11
		buttonsNames[9] = baseNameButton + "Start";
		buttonsNames[10] = baseNameButton + "L3";
		buttonsNames[11] = baseNameButton + "R3";
		//12
		buttonsNames[12] = baseNameButton + "Left";
		buttonsNames[13] = baseNameButton + "Right";
		buttonsNames[14] = baseNameButton + "Up";
		buttonsNames[15] = baseNameButton + "Down";
		
		// The left-stick axis names are the same in every table that DefaultInputControllerReader
		// or MOGAControllerReader is built from.
		string hAxisName = "LeftHorizontal";
		string vAxisName = "LeftVertical";
		string hRightAxisName = "RightHorizontal";
		string vRightAxisName = "RightVertical";
		
		return new ControllerInputNames(buttonsNames, hAxisName, vAxisName, hRightAxisName, vRightAxisName);
	}

}

public class MogaAndroidController
{
	
	public static bool IsConnected()
	{		
		// Delegates to the scene-manager lookup in MOGAControllerReader.
		return MOGAControllerReader.IsMOGAControllerConnected();
	}
	
	public static ControllerReader CreateControllerReader()
	{
		return new MOGAControllerReader(CreateMOGAInputNames());
	}
	
	private static ControllerInputNames CreateMOGAInputNames()
	{
		// MOGAControllerReader answers buttons from its own KeyCode map and reads fixed axis
		// names, so these strings are only kept in the reader's base field; empty entries mark
		// slots 8-11.
		string[] buttonsNames = new string[16];
		string baseNameButton = "MOGA_Button";
		//0
		buttonsNames[0] = baseNameButton + "X";
		buttonsNames[1] = baseNameButton + "A";
		buttonsNames[2] = baseNameButton + "B";
		buttonsNames[3] = baseNameButton + "Y";
		//4
		buttonsNames[4] = baseNameButton + "L1";
		buttonsNames[5] = baseNameButton + "R1";
		buttonsNames[6] = baseNameButton + "L2";
		buttonsNames[7] = baseNameButton + "L2";
		//8
		buttonsNames[8] = string.Empty;
		//9 10 11
		buttonsNames[9] = string.Empty;
		buttonsNames[10] = string.Empty;
		buttonsNames[11] = string.Empty;
		//12
		buttonsNames[12] = "MOGA_DpadLeft";
		buttonsNames[13] = "MOGA_DpadRight";
		buttonsNames[14] = "MOGA_DpadUp";
		buttonsNames[15] = "MOGA_DpadDown";
		
		string hAxisName = "LeftHorizontal";
		string vAxisName = "LeftVertical";
		string hRightAxisName = "MOGA_RightHorizontal";
		string vRightAxisName = "MOGA_RightVertical";
		
		return new ControllerInputNames(buttonsNames, hAxisName, vAxisName, hRightAxisName, vRightAxisName);
	}

}

public class MogaIOSController
{
	
	public static bool IsConnected()
	{		
		// Same joystick test as GenericController, limited to the iOS player platform.
		return Input.GetJoystickNames().Length > 0 && Application.platform == RuntimePlatform.IPhonePlayer;
	}
	
	public static ControllerReader CreateControllerReader()
	{
		return new DefaultInputControllerReader(CreateInputNames());
	}
	
	private static ControllerInputNames CreateInputNames()
	{
		string[] buttonsNames = new string[16];
		// Slots 10 and 11 are empty, so DefaultInputControllerReader reports them as never
		// pressed.
		string baseNameButton = "MOGAiOS_Button";
		//0
		buttonsNames[0] = baseNameButton + "X";
		buttonsNames[1] = baseNameButton + "A";
		buttonsNames[2] = baseNameButton + "B";
		buttonsNames[3] = baseNameButton + "Y";
		//4
		buttonsNames[4] = baseNameButton + "L1";
		buttonsNames[5] = baseNameButton + "R1";
		buttonsNames[6] = baseNameButton + "L2";
		buttonsNames[7] = baseNameButton + "R2";
		//8
		buttonsNames[8] = baseNameButton + "Back";
		//9 10 11
		buttonsNames[9] = baseNameButton + "Start";
		buttonsNames[10] = string.Empty;
		buttonsNames[11] = string.Empty;
		//12
		buttonsNames[12] = baseNameButton + "Left";
		buttonsNames[13] = baseNameButton + "Right";
		buttonsNames[14] = baseNameButton + "Up";
		buttonsNames[15] = baseNameButton + "Down";
		
		string hAxisName = "LeftHorizontal";
		string vAxisName = "LeftVertical";
		string hRightAxisName = "RightHorizontal";
		string vRightAxisName = "RightVertical";
		
		return new ControllerInputNames(buttonsNames, hAxisName, vAxisName, hRightAxisName, vRightAxisName);
	}

}

public class OUYAController
{
	
	public static bool IsConnected()
	{
		// Only the first reported joystick is compared, and its name must match exactly, so the
		// device has to be listed first.
		return Input.GetJoystickNames().Length > 0 && Input.GetJoystickNames()[0] == "OUYA Game Controller";
		 
	}
	
	public static ControllerReader CreateControllerReader()
	{
		return new DefaultInputControllerReader(CreateOUYAInputNames());
	}
	
	private static ControllerInputNames CreateOUYAInputNames()
	{
		string[] buttonsNames = new string[16];
		string baseNameButton = "OUYA_Button";
		//0
		buttonsNames[0] = baseNameButton + "X";
		buttonsNames[1] = baseNameButton + "A";
		buttonsNames[2] = baseNameButton + "B";
		buttonsNames[3] = baseNameButton + "Y";
		//4
		buttonsNames[4] = baseNameButton + "L1";
		buttonsNames[5] = baseNameButton + "R1";
		buttonsNames[6] = baseNameButton + "L2";
		buttonsNames[7] = baseNameButton + "R2";
		//8
		buttonsNames[8] = string.Empty;
		//9 10 11
		buttonsNames[9] = baseNameButton + "Start";
		buttonsNames[10] = baseNameButton + "L3";
		buttonsNames[11] = baseNameButton + "R3";
		//12
		buttonsNames[12] = "OUYA_DpadLeft";
		buttonsNames[13] = "OUYA_DpadRight";
		buttonsNames[14] = "OUYA_DpadUp";
		buttonsNames[15] = "OUYA_DpadDown";

		string hAxisName = "LeftHorizontal";
		string vAxisName = "LeftVertical";
		string hRightAxisName = "OUYA_RightHorizontal";
		string vRightAxisName = "OUYA_RightVertical";
		
		return new ControllerInputNames(buttonsNames, hAxisName, vAxisName, hRightAxisName, vRightAxisName);
	}

}

public class PS3Controller
{
	
	public static bool IsConnected()
	{
		// Same exact match on the first joystick name as OUYAController.
		return Input.GetJoystickNames().Length > 0 && Input.GetJoystickNames()[0] == "Sony PLAYSTATION(R)3 Controller";
		 
	}
	
	public static ControllerReader CreateControllerReader()
	{
		return new DefaultInputControllerReader(CreateInputNames());
	}
	
	private static ControllerInputNames CreateInputNames()
	{
		string[] buttonsNames = new string[16];
		string baseNameButton = "PS3_Button";
		//0
		buttonsNames[0] = baseNameButton + "X";
		buttonsNames[1] = baseNameButton + "A";
		buttonsNames[2] = baseNameButton + "B";
		buttonsNames[3] = baseNameButton + "Y";
		//4
		buttonsNames[4] = baseNameButton + "L1";
		buttonsNames[5] = baseNameButton + "R1";
		buttonsNames[6] = baseNameButton + "L2";
		buttonsNames[7] = baseNameButton + "R2";
		//8
		buttonsNames[8] = baseNameButton + "Back";
		//9 10 11
		buttonsNames[9] = baseNameButton + "Start";
		buttonsNames[10] = baseNameButton + "L3";
		buttonsNames[11] = baseNameButton + "R3";
		//12
		buttonsNames[12] = baseNameButton + "Left";
		buttonsNames[13] = baseNameButton + "Right";
		buttonsNames[14] = baseNameButton + "Up";
		buttonsNames[15] = baseNameButton + "Down";
		
		string hAxisName = "LeftHorizontal";
		string vAxisName = "LeftVertical";
		string hRightAxisName = "RightHorizontal";
		string vRightAxisName = "RightVertical";
		
		return new ControllerInputNames(buttonsNames, hAxisName, vAxisName, hRightAxisName, vRightAxisName);
	}

}

/// <summary>
/// Reads buttons and axes through Unity's input manager by the names in the table.
/// </summary>
public class DefaultInputControllerReader : ControllerReader
{
	public DefaultInputControllerReader(ControllerInputNames pInputNames) : base(pInputNames)
	{
	}
	
	public static bool IsDefaultControllerConnected()
	{
		return Input.GetJoystickNames().Length > 0;
	}
	
	public override bool IsControllerConnected ()
	{
		
		return IsDefaultControllerConnected();
	}
	
	public override bool GetButtonDown (int pButtonIndex)
	{
		// Null or empty names mark slots the device lacks; they read as not pressed instead of
		// being passed to the input manager. An index outside 0-15 throws IndexOutOfRangeException
		// from the array access.
		if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
		{
			return false;
		}
		
		return Input.GetButtonDown(_inputNames.ButtonNames[pButtonIndex]);
	}
	
	public override bool GetButton (int pButtonIndex)
	{
		if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
		{
			return false;
		}		
		
		return Input.GetButton(_inputNames.ButtonNames[pButtonIndex]);

	}
	
	public override bool GetButtonUp (int pButtonIndex)
	{
		if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
		{
			return false;
		}	
		
		return Input.GetButtonUp(_inputNames.ButtonNames[pButtonIndex]);

	}
	
	public override float HorizontalAxisValue ()
	{
		// Falls back through three sources while the value is exactly 0: left stick, right stick,
		// then the d-pad keys reported by UnrecognizedInputHandler, which give -1 for left and 1
		// for right, left winning when both are held. GetAxisRaw applies no smoothing.
		float result = Input.GetAxisRaw(_inputNames.HorizontalAxisName);
		if(result == 0)
		{
			result = Input.GetAxisRaw(_inputNames.RightHorizontalAxisName); 
		}
		
		if(result == 0)
		{
            if (UnrecognizedInputHandler.Instance.GetKey(UnrecognizedInputHandler.UNRECOGNIZED_KEY.DPAD_LEFT_KEY))
            {
                result = -1;
            }
            else if (UnrecognizedInputHandler.Instance.GetKey(UnrecognizedInputHandler.UNRECOGNIZED_KEY.DPAD_RIGHT_KEY))
            {
                result = 1;
            }
		}
		
		return result;
	}
	
	public override float VerticalAxisValue ()
	{
		// Same cascade as the horizontal axis: d-pad down gives -1, up gives 1, and down wins when
		// both are held.
		float result = Input.GetAxisRaw(_inputNames.VerticalAxisName);
		if(result == 0)
		{
			result = Input.GetAxisRaw(_inputNames.RightVerticalAxisName); 
		}
		
		if(result == 0)
		{
            if (UnrecognizedInputHandler.Instance.GetKey(UnrecognizedInputHandler.UNRECOGNIZED_KEY.DPAD_DOWN_KEY))
            {
                result = -1;
            }
            else if (UnrecognizedInputHandler.Instance.GetKey(UnrecognizedInputHandler.UNRECOGNIZED_KEY.DPAD_UP_KEY))
            {
                result = 1;
            }
		}
		
		return result;
	}
}

/// <summary>
/// Reads keyboard keys by the names in the table.
/// </summary>
public class EditorKeyboardControllerReader : ControllerReader
{
	
	public EditorKeyboardControllerReader(ControllerInputNames pInputNames) : base(pInputNames)
	{
	}
	
	public override bool IsControllerConnected ()
	{
		return EditorKeyboardController.IsConnected();
	}
	
	public override bool GetButtonDown (int pButtonIndex)
	{
		if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
		{
			return false;
		}		
		
		// Names go to Input.GetKeyDown as key names, such as a letter or an arrow name.
		return Input.GetKeyDown(_inputNames.ButtonNames[pButtonIndex]);
	}
	
	public override bool GetButton (int pButtonIndex)
	{
		if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
		{
			return false;
		}	
		
		return Input.GetKey(_inputNames.ButtonNames[pButtonIndex]);
	}
	
	public override bool GetButtonUp (int pButtonIndex)
	{
		if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
		{
			return false;
		}	
		
		return Input.GetKeyUp(_inputNames.ButtonNames[pButtonIndex]);
	}
	
	public override float HorizontalAxisValue ()
	{
		// No keyboard axis is read; callers always receive 0.
		return 0;
	}
	
	public override float VerticalAxisValue ()
	{
		return 0;
	}
}

public class MOGAControllerReader : ControllerReader
{

    /// <summary>
    /// Slot index to KeyCode, filled by MapController from the scene manager's player-one settings.
    /// </summary>
    private Dictionary<int, KeyCode> _buttonIndexToKeyCode;
    /// <summary>
    /// Static, so every reader shares one manager lookup.
    /// </summary>
    private static Moga_ControllerManager _mogaManager;

    private static Moga_ControllerManager MogaManager
    {
        get
        {
            // The object is searched for by name on the first access and again on each access
            // while it is missing; Moga_Input registration runs only on the access that finds it.
            if (_mogaManager == null)
            {
                GameObject mogaControllerManagerGAmeObject = GameObject.Find("MogaControllerManager");
                if (mogaControllerManagerGAmeObject != null)
                {
                    _mogaManager = mogaControllerManagerGAmeObject.GetComponent<Moga_ControllerManager>();
                }

                if (_mogaManager != null)
                {
                    Moga_Input.RegisterMogaController();
                }
            }

            return _mogaManager;
        }
    }
	
	public static bool IsMOGAControllerConnected()
    {
        // Short-circuits, so isControllerConnected is not called when no manager is found.
        return MogaManager != null && MogaManager.isControllerConnected();
	}
	
	public MOGAControllerReader(ControllerInputNames pInputNames) : base(pInputNames)
    {
        // The map is built once, here; a manager that appears later is not mapped into a reader
        // that already exists.
        MapController();
	}
	
	public override bool IsControllerConnected ()
	{
		return IsMOGAControllerConnected();
	}
	
	public override bool GetButtonDown (int pButtonIndex)
	{
		// Slots without a KeyCode, such as 8, read false.
		return _buttonIndexToKeyCode.ContainsKey(pButtonIndex) && Moga_Input.GetKeyDown(_buttonIndexToKeyCode[pButtonIndex]);
	}
	
	public override bool GetButton (int pButtonIndex)
	{
		return _buttonIndexToKeyCode.ContainsKey(pButtonIndex) && Moga_Input.GetKey(_buttonIndexToKeyCode[pButtonIndex]);
	}
	
	public override bool GetButtonUp (int pButtonIndex)
	{
		return _buttonIndexToKeyCode.ContainsKey(pButtonIndex) && Moga_Input.GetKeyUp(_buttonIndexToKeyCode[pButtonIndex]);
	}
	
	public override float HorizontalAxisValue ()
	{
		return Moga_Input.GetAxisRaw("P1 Horizontal");
	}
	
	public override float VerticalAxisValue ()
	{
		// The raw vertical value is negated, so its sign is opposite to Moga_Input's P1 Vertical.
		return -1f * Moga_Input.GetAxisRaw("P1 Vertical");
	}	
	
	void MapController()
	{
		if(MogaManager == null)
		{
			return;
		}
		
		this._buttonIndexToKeyCode = new Dictionary<int, KeyCode>();
		// Fifteen entries, keys 0-7 and 9-15; Dictionary.Add throws on a repeated key, so each
		// slot may appear only once.
		this._buttonIndexToKeyCode.Add(0, MogaManager.p1ButtonX);
        this._buttonIndexToKeyCode.Add(1, MogaManager.p1ButtonA);
        this._buttonIndexToKeyCode.Add(2, MogaManager.p1ButtonB);
		this._buttonIndexToKeyCode.Add(3, MogaManager.p1ButtonY);
		// Index 8 (Back) is not mapped, so that button always reads false on
		// this reader.
		this._buttonIndexToKeyCode.Add(4, MogaManager.p1ButtonL1);
		this._buttonIndexToKeyCode.Add(5, MogaManager.p1ButtonR1);
		this._buttonIndexToKeyCode.Add(6, MogaManager.p1ButtonL2);
		this._buttonIndexToKeyCode.Add(7, MogaManager.p1ButtonR2);
		this._buttonIndexToKeyCode.Add(9, MogaManager.p1ButtonStart);
		this._buttonIndexToKeyCode.Add(10, MogaManager.p1ButtonL3);
		this._buttonIndexToKeyCode.Add(11, MogaManager.p1ButtonR3);
		//12
		this._buttonIndexToKeyCode.Add(12, MogaManager.p1ButtonDPadLeft);
		this._buttonIndexToKeyCode.Add(13, MogaManager.p1ButtonDPadRight);
		// Insertion order does not affect lookups, so adding 15 before 14 changes nothing.
		this._buttonIndexToKeyCode.Add(15, MogaManager.p1ButtonDPadDown);
		this._buttonIndexToKeyCode.Add(14, MogaManager.p1ButtonDPadUp);
	}

}
