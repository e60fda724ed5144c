/// <summary>
/// Three end-point modes, AUTO, AUTOCLOSED and EXPLICIT, valued 0 to 2.
/// </summary>
public enum eEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
