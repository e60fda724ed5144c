/*
 * Fits the message download into the PBConnectionComponent loading flow with a 10 second timeout.
 * StartLoading begins a download through MessageSystem, and Update polls DownloadFinished each
 * frame while loading.
 */
using System;
using UnityEngine;


public class MessageSystemLoader : PBConnectionComponent
{
    #region constants
    public const float MESSAGE_SYSTEM_TIMEOUT = 10f;
    #endregion

    #region vars/props
	/// <summary>
	/// Static, so only the first StartLoading in the process passes true and requests device
	/// details.
	/// </summary>
	static bool _appStart = true;
    #endregion
    #region core

    #region monobehaviour

    public override void Awake()
    {
        _timeout = MESSAGE_SYSTEM_TIMEOUT;
    }

    void Update()
    {
        if (_loading && MessageSystem.Instance.DownloadFinished)
        {
            NotifyLoadComplete(null);
        }
    }

    #endregion

    #region load/cancel

    /// <summary>
    /// Starts the loading.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public override void StartLoading(Action<PBConnectionComponent, string> callback)
    {
        base.StartLoading(callback); 
        _loading = true;

        MessageSystem.Instance.BeginMessagesDownload(_appStart);
		_appStart = false;
    }

    public override void CancelLoading()
    {
        // This reaches the download finish callback with null data, so cached messages are used
        // and DownloadFinished becomes true.
        MessageSystem.Instance.CancelMessagesDownload();

        base.CancelLoading();
    }

    #endregion

    #endregion
}
