// Stand-in for WTAppPurchasesBinding (a native store plug-in binding; no source here): answers unpaid. A purchase fails at once, unless a
// test's own call to TestSetNextPurchasePaid marks the next one paid.
using System;
using UnityEngine;

public class WTAppPurchasesBinding
{
    private static bool _nextPurchasePaid;

    // Test hook only: nothing in the game, host or settings calls it.
    public static void TestSetNextPurchasePaid(bool pPaid)
    {
        _nextPurchasePaid = pPaid;
    }

    public static void StartService()
    {
        Debug.Log("WTAppPurchasesBinding: StartService");
    }

    // A paid purchase hands the store's receipt JSON ({"ItemName": product}) to pOnPurchased.
    public static void StartPurchase(string pProductId, Func<string, bool> pOnPurchased, Action pOnFailed)
    {
        bool paid = _nextPurchasePaid;
        _nextPurchasePaid = false;
        Debug.Log("WTAppPurchasesBinding: StartPurchase " + pProductId + (paid ? " (paid by a test)" : " (unpaid)"));
        if (paid)
        {
            pOnPurchased("{\"ItemName\":\"" + pProductId.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}");
        }
        else
        {
            pOnFailed();
        }
    }
}
