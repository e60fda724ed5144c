using System;
using UnityEngine;

/// <summary>
///This class helps determine when to download the next batch of message from the ZME service.
///Once messages are downloaded they will only be attempted to be downloaded some minutes after.
/// </summary>
public class MessageSystemDownloadTimeHelper: MonoBehaviour
{
    #region Private Fields

    /// <summary>
    /// The next download time. The time stamp used to define when does it make sense to query the
    /// ZME service for new messages. Once a new batch if messages is downloaded, this date is changed.
    /// </summary>
    private DateTime _nextDownloadTime;
    
    private bool _hasSetNextDownloadTime;

    private bool _shouldDownloadMessages;

    private bool _hasSetShouldDownloadMessages;

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="MessageSystemDownloadTimeHelper"/> should download messages.
    /// </summary>
    /// <value><c>true</c> if should download messages; otherwise, <c>false</c>.</value>
    public bool ShouldDownloadMessages
    {
		// This bool value is used in multiple places and it's not a constant, that's why
		// we read it from the player prefs whenever it gets used after it's read for the first time.
        get
        {
            // _hasSetShouldDownloadMessages is never set to true, so every read checks the time
            // again and reloads the flag from PlayerPrefs.
            if (!_hasSetShouldDownloadMessages)
            {
				if( CheckIfShouldDownloadMessages() )
				{
					// Once due, the flag is saved as 1 and stays set until MessagesWereDownloaded
					// clears it.
					this.ShouldDownloadMessages = true;
				}
				
		        _shouldDownloadMessages =  PlayerPrefs.GetInt(string.Empty + DebugPanel.PREF_KEY.SHOULD_DOWNLOAD_MESSAGES, 0) == 1;
            }
            return _shouldDownloadMessages;
        }

        set
        {
            _shouldDownloadMessages = value;
			PlayerPrefs.SetInt(string.Empty + DebugPanel.PREF_KEY.SHOULD_DOWNLOAD_MESSAGES, _shouldDownloadMessages ? 1 : 0 );
        }
    }

    /// <summary>
    /// Gets the next download time.
    /// </summary>
    /// <value>The next download time.</value>
    public DateTime NextDownloadTime
    {
        get
        {
            if (!_hasSetNextDownloadTime)
            {
				if (PlayerPrefs.HasKey(string.Empty + DebugPanel.PREF_KEY.NEXT_MESSAGE_SYSTEM_DOWNLOAD_MESSAGE_TIME))
				{
					string savedDate = PlayerPrefs.GetString(string.Empty + DebugPanel.PREF_KEY.NEXT_MESSAGE_SYSTEM_DOWNLOAD_MESSAGE_TIME, string.Empty);
					// A stored value that cannot be parsed falls back to one day from now.
					_nextDownloadTime = DateHelper.StrToDateTime(savedDate, DateTime.UtcNow.AddDays(1));
				}
				else
				{
					//If no key was saved it means this is the first time messages are being requested
					// We set it to be a day after today in order to avoid calling it as soon as the device is turned on.
					_nextDownloadTime = DateTime.UtcNow.AddDays(1);
					// The first run is pushed back one day, so no download happens on a fresh
					// install.
					PlayerPrefs.SetString(string.Empty + DebugPanel.PREF_KEY.NEXT_MESSAGE_SYSTEM_DOWNLOAD_MESSAGE_TIME, _nextDownloadTime.ToString());
				}
                _hasSetNextDownloadTime = true;
            }
            return _nextDownloadTime;
        }
    }

    #endregion Public Properties

    #region Private Methods

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // if the next download time indicates that we should donwload new messages,
        // we set the appropriate bool to true and that will be known by the message system in charge of downloading
        // and persisting new messages.
        if (CheckIfShouldDownloadMessages())
        {
            ShouldDownloadMessages = true;
			SetNextMessageDownloadDate();
        }
    }
	
	/// <summary>
	/// Checks if should download messages.
	/// </summary>
	/// <returns><c>true</c> if download of messages is required by time criteria<c>false</c>.</returns>
	public bool CheckIfShouldDownloadMessages() 
	{
		// Times are compared in UTC, so changing the device's time zone does not shift the
		// schedule.
		return DateTime.UtcNow.CompareTo(NextDownloadTime) >= 0;
	}

    /// <summary>
    /// Messages were downloaded.
    /// </summary>
    public void MessagesWereDownloaded()
    {
        ShouldDownloadMessages = false;
    }
	
	/// <summary>
	/// Sets the next message download time.
	/// </summary>
	void SetNextMessageDownloadDate() 
	{
		// The next download time is the current time plus another day.
		_nextDownloadTime = DateTime.UtcNow.AddDays(1);
		
		// We persist this to be read the next time "NextDownloadTime" is called
		PlayerPrefs.SetString(string.Empty + DebugPanel.PREF_KEY.NEXT_MESSAGE_SYSTEM_DOWNLOAD_MESSAGE_TIME, _nextDownloadTime.ToString());
	}

    #endregion Private Methods
}
