/// <summary>
/// Numbers sixteen buttons from 0; the trailing BUTTONS_COUNT equals 16, the count of buttons above
/// it.
/// </summary>
public enum JoystickButtons
{
    BUTTON_X = 0,
    BUTTON_A,
    BUTTON_B,
    BUTTON_Y,
    BUTTON_L1,
    BUTTON_R1,
    BUTTON_L2,
    BUTTON_R2,
    BUTTON_BACK,
    BUTTON_START,
    BUTTON_L3,
    BUTTON_R3,
    BUTTON_LEFT,
    BUTTON_RIGHT,
    BUTTON_UP,
    BUTTON_DOWN,

    BUTTONS_COUNT,
};
