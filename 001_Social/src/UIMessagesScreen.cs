using System;
using UnityEngine;

/// <summary>
/// Shows queued server popups one at a time. Goes back once none is left to show, but never sooner
/// than MINIMUM_LOADING_TIME after Start.
/// </summary>
public class UIMessagesScreen : PolarBowlerMenuScreen, UIMessageListener
{
    public FPLUIButton _testButton;
    private UIMessageHandler _uiMessagesHandler;

    private bool _openedUrl = false;
    private bool _messageShown = false;
    /// <summary>
    /// Set when the queue runs dry or nothing could be shown. Update acts on it once the minimum
    /// time has passed.
    /// </summary>
    private bool _shouldTransitionToNextScreen = false;

    // Component used to add extra loading time and make sure pop-ups are openned in a safe moment
    private const float MINIMUM_LOADING_TIME = 1.5f;
    private float _startLoadingTime;

    private ActivityIndicatorScreenController _indicator = null;
	
    public override void Start()
    {
        base.Start();

        // Set start loading time
        _startLoadingTime = Time.time;

        // Start activity indicator
        _indicator = new ActivityIndicatorScreenController(this.gameObject, false, true);
        _indicator.StartActivityIndicator();

        if (_testButton) 
        {
            _testButton.OnClick = OnTestButtonClick;
        }

        // Check the message handler for messages
        _uiMessagesHandler = MessageSystem.Instance.GetMessageHandler<UIMessageHandler>(typeof(UIMessageHandler));
        // With an empty queue the screen still waits out the minimum loading time before going
        // back.
        if(!_uiMessagesHandler.HasMessages())
        {
            _shouldTransitionToNextScreen = true;
        }
        else
        {
            // Register as listener in order to wait if message doesn't arrive on time
            _uiMessagesHandler.RegisterListener(this);

            // Ask to display message
            bool messageShown = DisplayFirstValidMessage(false);
            _messageShown = messageShown;

            if (!messageShown)
            {
                _shouldTransitionToNextScreen = true;
            }
        }
    }

    void Update()
    {
        // Calculate current elapsed time and make sure we didn't spend too little time loading
        var elapsedTime = Time.time - _startLoadingTime;

        // Example: a queue that empties 0.4 s after Start still keeps the screen up until 1.5 s.
        if(_shouldTransitionToNextScreen && elapsedTime >= MINIMUM_LOADING_TIME)
        {
            if (_indicator != null)
            {
                _indicator.StopActivityIndicator (true);
            }

            _uiMessagesHandler.UnregisterListener(); // Done listening for messages

            gameObject.SetActiveRecursively(false);
            _menuController.GoBack();

            // Cleared so the transition and GoBack run only once.
            _shouldTransitionToNextScreen = false;
        }
    }

    /// <summary>
    /// Private methods
    /// </summary>
    /// <param name="sender">Sender.</param>
    private void OnTestButtonClick(FPLUIButton sender)
    {
        _menuController.GoBack();
    }
       
    /// <summary>
    /// Dequeues until one message displays. Messages that fail to display are dropped from the
    /// queue, not retried.
    /// </summary>
    private bool DisplayFirstValidMessage(bool pShouldHideActivityIndicator)
    {
        bool shown = false;
        if (_indicator == null)
        {
            _indicator = new ActivityIndicatorScreenController(gameObject, false, true);
        }
        _indicator.StartActivityIndicator();

        while(!shown && _uiMessagesHandler.HasMessages())
        {
            PBUIMessage message = _uiMessagesHandler.DequeueMessage();
            shown = _uiMessagesHandler.DisplayMessage(message, OnMessageActionPerformed);
        }

        // On success the indicator keeps spinning until OnMessageReady stops it. From Start the
        // flag is false, so Update stops it instead.
        if(!shown && pShouldHideActivityIndicator)
        {
            _indicator.StopActivityIndicator(true);
        }

        return shown;
    }

    /***************************************
       Message UI Listener implementation
       *************************************/
    /*
     *  This method will be called whenever a message is ready to be shown
     */
    public void OnMessageReady()
    {
        if (_indicator != null) {
            _indicator.StopActivityIndicator (true);
        }
    }

    /***************************************
       Button Action Listener implementation
       *************************************/

    /// <summary>
    /// Tries to get next message to be shown from the queue.
    /// </summary>
    private void CloseMessage()
    {
        _uiMessagesHandler.HideActiveMessage();
        if (_indicator != null) {
            _indicator.StopActivityIndicator (true);
        }

        // The indicator was just stopped and is restarted inside this call.
        bool shown = DisplayFirstValidMessage(true);
        if (!shown)
        { 
            _shouldTransitionToNextScreen = true; // Try for next screen!
        }
    }

    /// <summary>
    /// Raises the message action performed event.
    /// </summary>
    /// <param name="action">The action object with info about the kind of action and the parameters necessary to need to execute.</param>
    private void OnMessageActionPerformed(ClickAreaAction action)
    {
        switch(action.CurrentAction)
        {
            case ClickAreaAction.ActionType.ActionTypeClose:
                CloseMessage();
                break;
            case ClickAreaAction.ActionType.ActionTypeOpenUrl:
                _uiMessagesHandler.HideActiveMessage(); // Hide long enough to be sure message display won't fail
                // The screen stays open; on resume from the app pause, OnApplicationPause goes
                // back.
                _openedUrl = true;
                break;
            case ClickAreaAction.ActionType.ActionTypeOpenStore:
                _uiMessagesHandler.HideActiveMessage(); // Hide long enough to be sure message display won't fail
                HandleStoreAction (action);
                break;
            default:
                break;
        }       
    }

    private void HandleStoreAction (ClickAreaAction action) {
        OpenStoreAction storeAction = action as OpenStoreAction;
        if (storeAction != null) {
            storeAction.GoToStoreScreen (_menuController);
        }
    }

    /// <summary>
    /// Raises the apllication pause event.
    /// Makes sure we handle what happens when pausing /resuming app while
    /// an URL action is performed.
    /// </summary>
    /// <param name="pauseStatus">If set to <c>true</c>, pausing app.</param>
    private void OnApplicationPause(bool pauseStatus)
    {
        // Acts only on resume, and only when Start showed a message and a URL was opened from one.
        if(!pauseStatus && _messageShown && _openedUrl)
        {
            _openedUrl = false;
            _menuController.GoBack();
        }
    }
}
