/*
 * Fetches the server time, then gets the message JSON, parses it into PBBaseMessage objects and
 * passes them to the caller's callback. The time request always runs first. Its result is kept for
 * DailyCrateStateModifier and, after the first success, is also stored once as the first-launch
 * server time. While USE_SECURE_CONFIG_SERVER is set, the message JSON is read from PlayerPrefs
 * instead of a second request.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageDownloader
{
    public delegate void OnMessagesDownloaded(MessageDownloader pSender, List<PBBaseMessage> pMessages, string pJSONDownloaded);
    
    private const string DATE_KEY = "DATE";
    private OnMessagesDownloaded _onMessagesDownloaded = null;
    private bool _isDownloadingMessages = false;
    private bool _isAppStart = false;

    private string _serverTime;

    private bool USE_SECURE_CONFIG_SERVER = true;

    /// <summary>
    /// A call during a running download only replaces the callback, so the pending result goes to
    /// the newest caller and no second request starts.
    /// </summary>
    public void StartMessagesDownload(OnMessagesDownloaded pCallback, bool pAppStart)
    {
        _onMessagesDownloaded = pCallback;        
        _isAppStart = pAppStart;

        if(!_isDownloadingMessages)
        {
            _isDownloadingMessages = true;
            DownloadMessages();
        }
    }

    /// <summary>
    /// Any request in progress keeps running. Clearing the callback only drops its result when it
    /// arrives.
    /// </summary>
    public void CancelMessagesDownload()
    {
        _onMessagesDownloaded = null;
    }

    private void DownloadMessages()
    {
        string downloadURL = MessageSystemURLHelper.TimeURLForCurrentDevice;
        BELVONIAWebRequestManager.Instance.StartWebResquest(downloadURL, OnTimeInformationRequestComplete);
    }


    private void OnTimeInformationRequestComplete(BELVONIAWebRequest sender)
    {
        //We downloaded server time - used for timed crates
        if (sender.IsSuccessful)
        {
            WWW request = sender.WWWRequest;
            _serverTime = request.text;
            if (!PlayerPrefs.HasKey("WLU_FirstLaunchServerTime"))
            {
                PlayerPrefs.SetString("WLU_FirstLaunchServerTime", _serverTime);
            }
        }
        // The message step runs whether or not the time request succeeded. On failure, _serverTime
        // keeps its earlier value, which is null before any success.
        string downloadURL = MessageSystemURLHelper.URLForCurrentDevice;

        if (USE_SECURE_CONFIG_SERVER)
        {
            if (LogManager.AllowsLog())
            {
                Debug.Log("Using secure config...");
            }
            _isDownloadingMessages = false;
            // Uses an empty JSON object when nothing is stored under the debug panel's
            // downloaded-messages key.
            OnMessagesJSONReady(PlayerPrefs.GetString("" + DebugPanel.PREF_KEY.DOWNLOADED_MESSAGES, "{}"));
        }
        else
        {
            if (LogManager.AllowsLog())
            {
                Debug.Log("Using message server...");
            }
            BELVONIAWebRequestManager.Instance.StartWebResquest(downloadURL, OnMessageRequestComplete);
        }
    }

    private void OnMessageRequestComplete(BELVONIAWebRequest sender)
    {
        _isDownloadingMessages = false;

        string jsonResponse = null;
        
        if(sender.IsSuccessful)
        {
            WWW request = sender.WWWRequest;
            jsonResponse = request.text;
        }

        OnMessagesJSONReady(jsonResponse);
    }

    private void OnMessagesJSONReady(string pJSON)
    {
        List<PBBaseMessage> messages = null;

        // A failed message request gives null. That skips parsing and the server-time update, but
        // the callback is still called with null messages.
        if (pJSON != null) {
            messages = MessagesParser.MessagesInString (pJSON);
            bool shouldSetDate = !_isAppStart || (_isAppStart && MessageSystem.Instance.ShouldDownloadMessages); // Set server time if we're not checking on start, or if we are checking on start, only when we're sure more than the timeout cycle time has past
            DailyCrateStateModifier.SetMostRecentServerTime (_serverTime, shouldSetDate);
        }

        if (_onMessagesDownloaded != null) {
            _onMessagesDownloaded.Invoke (this, messages, pJSON);
        }
    }


}
