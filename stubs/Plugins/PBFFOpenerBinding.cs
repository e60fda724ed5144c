// Stand-in for PBFFOpenerBinding (a native plug-in binding that opens another app; no source here): plain, nothing is opened.
using UnityEngine;

public class PBFFOpenerBinding
{
    public static void TryToOpenPBFF()
    {
        Debug.Log("PBFFOpenerBinding: TryToOpenPBFF (not installed)");
    }
}
