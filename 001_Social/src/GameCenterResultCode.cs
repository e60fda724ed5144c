/// <summary>
/// Result codes passed to authentication callbacks; Unkown is 0.
/// </summary>
public enum GameCenterResultCode
{
    Unkown = 0,
    Error,
    Cancel,
    Success
}
