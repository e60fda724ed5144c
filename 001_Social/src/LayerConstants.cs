/// <summary>
/// Layer indices used by number. Default is the engine's built-in layer; the two ten-pin layers take
/// 20 and 21, free between UI (19) and LookPoint (29 in Definitions).
/// </summary>
public class LayerConstants
{
	public enum LayerNames
	{
		Default = 0,
		TenPin = 20,
		TenPinBorderToScreen = 21
	}
}
