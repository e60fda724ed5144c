// Stand-in for BrandBoostBinding (a native plug-in binding; no source here): plain, there is never a campaign and nothing is shown.
using UnityEngine;

public class BrandBoostBinding
{
    public static void StartBrandBoost(string pPartnerName, string pSiteName, string pGameName)
    {
        Debug.Log("BrandBoostBinding: StartBrandBoost " + pPartnerName + " " + pSiteName + " " + pGameName);
    }

    public static void ShowBrandBoost()
    {
        Debug.Log("BrandBoostBinding: ShowBrandBoost");
    }

    public static void HideBrandBoost()
    {
        Debug.Log("BrandBoostBinding: HideBrandBoost");
    }

    public static bool CheckForCampaign()
    {
        Debug.Log("BrandBoostBinding: CheckForCampaign (none)");
        return false;
    }
}
