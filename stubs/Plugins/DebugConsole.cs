// Stand-in for DebugConsole (an in-game console library of unclear origin; no source here): plain, it keeps its flag and draws nothing.
public class DebugConsole
{
    public bool DisplayConsole;

    public void OnGUI()
    {
    }
}
