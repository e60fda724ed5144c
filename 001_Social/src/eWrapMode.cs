/// <summary>
/// Two wrap modes: ONCE valued 0 and LOOP valued 1.
/// </summary>
public enum eWrapMode
{
	ONCE,
	LOOP
}
