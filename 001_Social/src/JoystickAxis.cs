/// <summary>
/// Four axis directions; the trailing AXIS_COUNT equals 4.
/// </summary>
public enum JoystickAxis
{
    AXIS_HORIZONTAL_POSITIVE,
    AXIS_HORIZONTAL_NEGATIVE,
    AXIS_VERTICAL_POSITIVE,
    AXIS_VERTICAL_NEGATIVE,

    AXIS_COUNT,
};
