/*
 * Passes a UDID to the udidReceived listeners once and then clears them, so a later SetUDID
 * reaches nobody. Disabled is raised when the component is disabled.
 */
using UnityEngine;

public class UDIDReceiver : MonoBehaviour
{
    public event System.Action<string> udidReceived;

    public event System.Action Disabled;

    public void SetUDID(string pUdid)
    {
        if(udidReceived != null)
        {
            udidReceived(pUdid);
            udidReceived = null;
        }
    }

    void OnDisable()
    {
        if(Disabled != null)
        {
            Disabled();
        }
    }
}
