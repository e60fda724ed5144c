/*
 * Loader with a 5-second timeout that completes once the PlayerPrefs key named by
 * DebugPanel.PREF_KEY.DOWNLOADED_MESSAGES exists or no internet connection is available.
 */
using System;
using UnityEngine;

public class SecureConfigConnectionComponent : PBConnectionComponent
{
	private const float WAIT_TIME = 5;
	private const int FRAMES_UNTIL_CHECK = 20;

	private int _counter;

	public override void Awake()
	{
		_timeout = WAIT_TIME;
	}

	void Update()
	{
		if (_loading)
		{
			// Counting starts at 1, so the first check happens on the 20th Update after
			// StartLoading and then every 20 frames.
			if (_counter % FRAMES_UNTIL_CHECK == 0)
			{
                if (PlayerPrefs.HasKey(DebugPanel.PREF_KEY.DOWNLOADED_MESSAGES.ToString()) || !PolarBowlerUtils.InternetConnectionAvailable()) 
                {
					NotifyLoadComplete(null);
				}
                _counter = 0;
            }
			_counter++;
        }
    }

    public override void StartLoading(Action<PBConnectionComponent, string> callback)
    {
        base.StartLoading(callback);
        _counter = 1;
        _loading = true;
    }

    public override void CancelLoading()
	{
		_loading = false;
        base.CancelLoading();
    }
}
