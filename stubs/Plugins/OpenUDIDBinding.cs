// Stand-in for OpenUDIDBinding (a native plug-in binding; no source here): plain, OpenUDID is not available, so the caller uses the device id.
using UnityEngine;

public class OpenUDIDBinding
{
    public static bool OpenUDID()
    {
        Debug.Log("OpenUDIDBinding: OpenUDID (not available)");
        return false;
    }
}
