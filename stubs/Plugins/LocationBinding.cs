// Stand-in for LocationBinding (a native plug-in binding; no source here): plain, a search is only logged and never answers.
using UnityEngine;

public class LocationBinding
{
    public static void GetLocationInformation()
    {
        Debug.Log("LocationBinding: GetLocationInformation");
    }

    public static void CancelSearchForLocationInformation()
    {
        Debug.Log("LocationBinding: CancelSearchForLocationInformation");
    }
}
