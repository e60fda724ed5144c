using UnityEngine;

// triggers an event whenever a *long press* is detected
[AddComponentMenu("FingerGestures/Toolbox/LongPress")]
public class TBLongPress : TBComponent
{
    public Message message = new Message("OnLongPress");

    #region FingerGestures/C# support
    // notify of long press events
    // return true to signal that the long press has been handled by this object (for arbitration purposes)
    public event EventHandler<TBLongPress> OnLongPress;
    public bool RaiseLongPress(int fingerIndex, Vector2 fingerPos)
    {
        FingerIndex = fingerIndex;
        FingerPos = fingerPos;

        // Fields are set before the event and message go out, so handlers can read FingerIndex and
        // FingerPos.
        if (OnLongPress != null)
            OnLongPress(this);

        Send(message);

        // Always true: every long press reaching here counts as handled.
        return true;	// we return true, meaning that we "captured" the press (preventing marquee selection for example)
    }
    #endregion
}
