using System;
using UnityEngine;

public class GameCenterLoader : PBConnectionComponent
{
	private const float GAME_CENTER_TIMEOUT = 10.0f;

	public static int GameCenterTimesCancelled = 0;

	private GameCenterWrapper _wrapper;

	public override void Awake()
	{
		// Set in Awake so the base connection component uses 10 s, not its own default.
		_timeout = GAME_CENTER_TIMEOUT;

		_wrapper = GameCenterWrapperFactory.GetInstanceForCurrentDevice ();
	}

	public override void StartLoading (Action<PBConnectionComponent, string> callback)
	{
		base.StartLoading (callback);

		// On first launch authentication is skipped and the key is stored. Login is only tried
		// from the second launch on.
		if (PlayerPrefs.HasKey ("FirstLauch"))
		{// not first time game is launched
			// cada vez que abro el juego pregunto si esta logueado en GameCenter
			// para los screenshots de la App Store
			if (_wrapper.IsPlayerAuthenticated() == true)
			{
				NotifyLoadComplete (null);
			}
			else
			{
				_loading = true;
				
				_wrapper.AuthenticatePlayer(OnPlayerAuthenticated);
			}
		}
		else
		{// first time user luanches the game
			PlayerPrefs.SetString("FirstLauch", "FirstLauch");
			NotifyLoadComplete(null);			
		}
		
	}

	/// <summary>
	/// Finishes on any result code, so a failed or cancelled login still lets loading go on.
	/// </summary>
	private void OnPlayerAuthenticated(GameCenterResultCode code)
	{
		NotifyLoadComplete(null);
	}	
}
