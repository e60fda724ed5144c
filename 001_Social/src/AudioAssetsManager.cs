/*
 * Picks background music clips by id from a resource factory and passes them to the shared sound
 * manager to fade in. The manager is a lazily created singleton. Its factory is created locally on
 * first use unless remote audio resources are enabled. In that case it stays null until a caller
 * assigns one.
 */
using UnityEngine;

public class AudioAssetsManager
{
	#region Private Fields
	private AssetBundle _audioAssets;
	private static AudioAssetsManager _instance;
	private ResourceFactory _resourceFactory;
	private const string MAIN_MENU_AUDIO = "music_PolarBowler_MainTheme";
	private readonly string[] INGAME_MUSIC_CLIPS =
	{
		"music_PolarBowler_Winter1",
		"music_PolarBowler_Winter2",
		"music_PolarBowler_Winter3",
		"music_PolarBowler_Winter4"
	};
	#endregion
	
	#region Constructor
	public AudioAssetsManager()
	{
	}
	#endregion
	
	#region Public Methods and Accessors
	public static AudioAssetsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AudioAssetsManager();
			}
			return _instance;
		}
	}
	
	public ResourceFactory Factory
	{
		get
		{
			// The factory is created once and then cached. A factory set through the setter is
			// never replaced here.
			if (_resourceFactory == null && !ResourceDefinitions.ShouldUseRemoteResource("audio"))
			{
				_resourceFactory = new LocalResourceFactory("audio");
			}
			return _resourceFactory;
		}
		set { _resourceFactory = value; }
	}
	
	public void PlayMainMenuMusic()
	{
		// The `as` cast yields null when the resource is not an AudioClip, and that null is still
		// handed to PlayClip.
		AudioClip musicClip = Factory.ResourceWithId(MAIN_MENU_AUDIO) as AudioClip;
		PlayClip(musicClip);
	}
	
	public void PlayIngameMusic()
	{
		// The integer overload of Range excludes its upper bound, so with four clips the index is
		// 0 to 3.
		int randomIndex = UnityEngine.Random.Range(0, INGAME_MUSIC_CLIPS.Length);
		AudioClip musicClip = Factory.ResourceWithId(INGAME_MUSIC_CLIPS[randomIndex]) as AudioClip;
		PlayClip(musicClip);
	}

	private void PlayClip(AudioClip pClip)
	{
			BELVONIASoundManager.Instance.BackgroundMusicAudioClip = pClip;
		
				BELVONIASoundManager.Instance.FadeInNewBackgroundMusic(pClip, 2);
	}
	#endregion
}
