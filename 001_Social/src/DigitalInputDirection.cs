/// <summary>
/// Encodes directions as bit flags, so each diagonal ORs two cardinal bits.
/// </summary>
public enum DigitalInputDirection
{
	None = 0,
	Up = 1, 
	Right = 2,
	Down = 4, 
	Left = 8,
	UpLeft = (Up | Left), // 9
	DownLeft = (Left | Down), // 12
 	UpRight = (Up | Right), // 3
	DownRight = (Right | Down) // 6
}
