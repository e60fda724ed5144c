/// <summary>
/// Two orientation modes: NODE valued 0 and TANGENT valued 1.
/// </summary>
public enum eOrientationMode
{
	NODE,
	TANGENT
}
