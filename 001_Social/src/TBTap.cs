using UnityEngine;

// send *single taps* to a given target
[AddComponentMenu("FingerGestures/Toolbox/Tap")]
public class TBTap : TBComponent
{
    public int tapCount = 1;						// number of taps required (1 = single tap, 2 = double tap, etc)
    public Message message = new Message("OnTap");	// message to send when a tap is detected

    #region FingerGestures/C# support
    // notify of tap events
    // return true to signal that the tap has been handled by this object (for arbitration purposes)
    public event EventHandler<TBTap> OnTap;
    public bool RaiseTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
        // A different tap count returns false so other handlers can take it; with tapCount 2,
        // single taps are ignored here.
        if (tapCount != this.tapCount)
            return false;

        // Set before notifying so handlers read this finger's index and position.
        FingerIndex = fingerIndex;
        FingerPos = fingerPos;

        if (OnTap != null)
            OnTap(this);

        Send(message);

        return true;	// we return true, meaning that we "captured" the press (preventing marquee selection for example)
    }
    #endregion
}
