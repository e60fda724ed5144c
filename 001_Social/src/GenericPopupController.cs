/*
 * Each frame, a hiding popup is finished once its animation stops playing; otherwise the popup is
 * told once when its animation reaches the idle label. Popup must be set before the first Update
 * runs.
 */
using UnityEngine;

public class GenericPopUpController : MonoBehaviour
{
    private GenericPopUp _popup;
    private bool _didNotifyPopupOfIdleState;

    public GenericPopUp Popup
    {
        get
        {
            return _popup;
        }
        set
        {
            _popup = value;
        }
    }

	private void Update()
	{
        if (_popup.Hiding)
        {
            if (!_popup.PopupAnimation.IsPlaying)
            {
                _popup.FinishClosing();
            }
        }
	    else if (_popup.PopupAnimation.GetCurrentLabel() == _popup.IdleLabel()
            && !_didNotifyPopupOfIdleState)
	    {
	        _didNotifyPopupOfIdleState = true;
            _popup.IdleStateStarted(this);
	    }
	}
}
