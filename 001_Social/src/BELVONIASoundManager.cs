/*
 * Plays game audio through named FPLSoundGroup instances and one looping background-music
 * AudioSource, and persists volume and mute settings in PlayerPrefs. Awake loads the saved
 * volumes, registers itself as the static Instance, creates the SFX and default groups, and then
 * finds or creates the music source. Each play call is dropped when IsEnabled is false and
 * otherwise goes to a group looked up by name, which is created on first use. Update runs the
 * music fade and then steps every group each frame. Loaded clips and the music source are static,
 * so they outlive any one manager.
 */
using UnityEngine;
using System.Collections.Generic;


public class BELVONIASoundManager : MonoBehaviour {
	public const string DEFAULT_SOUND_GROUP_NAME = "DefaultSoundGroup";
	public const string SFX_SOUND_GROUP_NAME = "SFXsGroup";
	public const char SOUND_SCRIPT_SEPARATOR = ',';
	
	public const string SFX_FOLDER = "/sfx";
	
	public const string BACKGROUND_MUSIC_AUDIO_SOURCE_NAME = "BackgroundMusicSource";
	public const string GLOBAL_VOLUME_KEY = "GlobalVolume";
	public const string MUSIC_VOLUME_KEY = "MusicVolume";
	
	private const string MUSIC_MUTED_KEY = "MusicMuted";
	private const string BG_MUSIC_MUTED_KEY = "BGMusicMuted";
	
	public int simmultaneousSoundsInSFXGroup = 5;
	public int simultaneousSoundsInDefaultGroup = 1;
	
	public FPLSoundGroup.Criterias sfxSoundGroupCriteria;
	public FPLSoundGroup.Criterias defaultSoundGroupCriteria;

	public AudioClip backgroundMusicAudioClip;

	/// <summary>
	/// Keyed by the location as passed in, before localization; static, so the cache is shared by
	/// every manager and cleared in OnDestroy.
	/// </summary>
	private static Dictionary<string, AudioClip> _loadedAudioClips = new Dictionary<string, AudioClip> ();

	
	private Dictionary<string, FPLSoundGroup> _soundGroups = new Dictionary<string, FPLSoundGroup>();	
	
	private bool _isEnabled = true;
	private FPLSoundGroup _sfxGroup;
	private float _generalVolume = 0.5f;
	private float _musicVolume = 0.5f;
	private bool _isPaused;
	
	/// <summary>
	/// Static and kept across scene loads, so a manager created in a later scene reuses the same
	/// source and the music does not restart.
	/// </summary>
	private static AudioSource _backgroundMusicSource;
	
	private static BELVONIASoundManager _instance;
	private static bool _isMuted;
	private static bool _isMusicMuted;

	/// <summary>
	/// Fade state read by Update; _targetBackgoundMusic is the clip swapped in once the fade-out
	/// ends.
	/// </summary>
	private bool _startFadeIn = false;
	private bool _startFadeOut = false;
	private float _fadeTime = 0;
	private AudioClip _targetBackgoundMusic;

	public static BELVONIASoundManager Instance {
		get {	
			return _instance;	
		}
	}	    
   
	/// <summary>
	/// The mute state is the presence of the PlayerPrefs key; the stored "true" value itself is
	/// never read.
	/// </summary>
	public bool IsMuted {
		get {
			return PlayerPrefs.HasKey(MUSIC_MUTED_KEY);
		}
		set {
			// Compares against the static field and the persisted key, so setting false on a saved
			// mute clears it.
			if(_isMuted != value || IsMuted != value) {
				// SetMuted needs _backgroundMusicSource, so this setter must not run before Awake
				// has created or found it.
				SetMuted(value);
			}
		}
	}
	
	public bool IsMusicMuted {
		get {
			return PlayerPrefs.HasKey(BG_MUSIC_MUTED_KEY);
		}
		set {
			if(_isMusicMuted != value || IsMusicMuted != value) {
				SetMusicMuted(value);
			}
		}
	}

	/// <summary>
	/// Pushes the new level to every group's channels at once and saves it so the next Awake
	/// restores it.
	/// </summary>
	public float GeneralVolume { 
		get {
			return _generalVolume;
		} 
		set {
			_generalVolume = value;
			UpdateAllGroupsVolume();
            PlayerPrefs.SetFloat(GLOBAL_VOLUME_KEY, value);
		}
	}
	
	public float MusicVolume { 
		get {
			return _musicVolume;
		} 
		set {
			_musicVolume = value;
			
			if(_backgroundMusicSource != null) {
				// Only music follows MusicVolume; the sound groups use GeneralVolume instead.
				_backgroundMusicSource.audio.volume = _musicVolume;
			}
            PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, value);
		}
	}
	
	public bool IsEnabled {
		get { return _isEnabled; }
		set {
			_isEnabled = value;
		}
	}
	
	public bool IsPaused {
		get { return _isPaused; }
		set {
			if(_isPaused != value) {
				_isPaused = value;
				
				foreach(KeyValuePair<string, FPLSoundGroup> pair in _soundGroups) {
					pair.Value.IsPaused = value;	
				}
			}
		}
	}
	
	/// <summary>
	/// Setting the clip that is already assigned does nothing, so the music is not restarted. A
	/// different clip restarts playback at full MusicVolume, which also undoes any fade.
	/// </summary>
	public AudioClip BackgroundMusicAudioClip {
		get {
			return _backgroundMusicSource.clip;
		}
		set {
			if(_backgroundMusicSource.clip != value) {
				_backgroundMusicSource.clip = value;
				_backgroundMusicSource.audio.volume = _musicVolume;
				_backgroundMusicSource.Play();
			}	
		}
	}	
	
	
	
	private void Awake() {
		// Load the saved audio levels
		_generalVolume = PlayerPrefs.GetFloat(GLOBAL_VOLUME_KEY, 0.5f);
		_musicVolume = PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 0.5f);
		
		_instance = this;		
		
		// The SFX group is also stored in the dictionary, so loops over all groups include it.
		_sfxGroup = AddSoundGroup(SFX_SOUND_GROUP_NAME, simmultaneousSoundsInSFXGroup, sfxSoundGroupCriteria);
		AddSoundGroup(DEFAULT_SOUND_GROUP_NAME, simultaneousSoundsInDefaultGroup, defaultSoundGroupCriteria);

		InitializeBackgroundMusicAudioSource();
	}
	public void RestartMusicBackground(){
		InitializeBackgroundMusicAudioSource();
	}
	public void FadeInNewBackgroundMusic(AudioClip pTargetMusic, float pTime){
		// If no music source exists yet, the clip is set directly instead of fading; otherwise
		// nothing happens when the target is already the current clip.
		if(!_backgroundMusicSource){
			BackgroundMusicAudioClip = pTargetMusic;
		}else if(_backgroundMusicSource.clip != pTargetMusic){
			_fadeTime = pTime;	
			_targetBackgoundMusic = pTargetMusic;
			_startFadeOut = true;
		}
	}

	private void InitializeBackgroundMusicAudioSource() {
		// Looks up an existing object by name first, so a source left by an earlier scene is
		// reused rather than duplicated.
		if(!_backgroundMusicSource) {
			GameObject g = GameObject.Find(BACKGROUND_MUSIC_AUDIO_SOURCE_NAME);
			if(g) {
				_backgroundMusicSource = g.GetComponent<AudioSource>();
			} else {
				g = new GameObject(BACKGROUND_MUSIC_AUDIO_SOURCE_NAME);
				_backgroundMusicSource = g.AddComponent<AudioSource>();
				_backgroundMusicSource.loop = true;
				DontDestroyOnLoad(g);	
			}
		}
		
		// Assigning the inspector clip through the property starts it, unless it is already the
		// current clip.
		BackgroundMusicAudioClip = backgroundMusicAudioClip;
	}
	
	private void Update() {
		// Lerp with t = _fadeTime * deltaTime moves the volume a fixed share of the remaining
		// distance each frame. With _fadeTime 2 at 60 fps, t is about 0.032, so a volume of 0.5
		// drops below 0.1 after about 50 frames (about 0.8 s). At that point the new clip is
		// assigned and restored to MusicVolume.
		if(_startFadeOut){
			_backgroundMusicSource.volume = Mathf.Lerp(_backgroundMusicSource.volume, 0, _fadeTime*Time.deltaTime);

			if(_backgroundMusicSource.volume < 0.1){
				_startFadeOut = false;
				BackgroundMusicAudioClip = _targetBackgoundMusic;
			}
		}
		if(_startFadeIn){
			_backgroundMusicSource.volume = Mathf.Lerp(_backgroundMusicSource.volume, _musicVolume, _fadeTime*Time.deltaTime);
			
			// The Lerp approach never lands exactly on the target, so the volume is snapped to it
			// once it is within 0.1.
			if(Mathf.Abs(_backgroundMusicSource.volume - _musicVolume) < 0.1){
				_startFadeOut = false;
				_startFadeIn = false;
				_backgroundMusicSource.volume = _musicVolume;
			}
		}
		// Groups are stepped after the fade, every frame, including while paused.
		Step();
	}
	
	/// <summary>
	/// The music-only and global mute share the same AudioSource.mute flag, so whichever is set
	/// last decides whether the music is heard.
	/// </summary>
	private void SetMusicMuted(bool muted) {
		_isMusicMuted = muted;
		_backgroundMusicSource.mute = muted;
		
		if(muted) {
			PlayerPrefs.SetString(BG_MUSIC_MUTED_KEY, "true");
		} else {
			PlayerPrefs.DeleteKey(BG_MUSIC_MUTED_KEY);
		}
	}	
	
	private void SetMuted(bool muted) {
		_isMuted = muted;
		_backgroundMusicSource.mute = muted;
		
		foreach(KeyValuePair<string, FPLSoundGroup> pair in _soundGroups) {
			pair.Value.IsMuted = muted;	
		}
		
		if(muted) {
			PlayerPrefs.SetString(MUSIC_MUTED_KEY, "true");
		} else {
			PlayerPrefs.DeleteKey(MUSIC_MUTED_KEY);
		}
	}
	
	
	/// <summary>
	/// A silent no-op when no manager exists, for example after OnDestroy has cleared Instance.
	/// </summary>
	public static void PlaySoundEffect(string pLocation  ) {
		
		if(Instance) {
			Instance.PlaySFX(pLocation );
		}
	}
	
	public BELVONIASoundChannel PlaySFX(string pLocation ) {
		return PlaySFX(pLocation , BELVONIASoundChannel. Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySFX(string pLocation , BELVONIASoundChannel.Priorities priority ) {
		return PlaySFX(pLocation , priority, null);
	}
	
	/// <summary>
	/// Returns null when the manager is disabled, so callers must check the channel before using it
	/// or expecting the callback.
	/// </summary>
	public BELVONIASoundChannel PlaySFX(string pLocation , BELVONIASoundChannel.Priorities priority, BELVONIASoundChannel.OnPlaybackCompleteDelegate callback) {
		if(_isEnabled) {
			return _sfxGroup.PlaySound(pLocation , priority, callback);
		}
		return null;
	}
	
    public BELVONIASoundChannel PlaySound(string pLocation) {
		return PlaySound(pLocation, DEFAULT_SOUND_GROUP_NAME, BELVONIASoundChannel.Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySound(string pLocation, string pSoundGroup) {
		return PlaySound(pLocation, pSoundGroup, BELVONIASoundChannel.Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySound(string pLocation, string pSoundGroup, BELVONIASoundChannel.Priorities priority) {
		return PlaySound(pLocation, pSoundGroup, priority, null);
	}
	
	/// <summary>
	/// Wraps the single location in a one-element list so every PlaySound overload goes through
	/// PlaySoundList.
	/// </summary>
	public BELVONIASoundChannel PlaySound(string pLocation, string pSoundGroup, BELVONIASoundChannel.Priorities priority, BELVONIASoundChannel.OnPlaybackCompleteDelegate callback) {
		List<string> pSounds = new List<string>();
		pSounds.Add(pLocation);
		return PlaySoundList(pSounds, pSoundGroup, priority, callback);
	}
	
	public BELVONIASoundChannel PlaySoundScript(string soundScript) {
		return PlaySoundScript(soundScript, DEFAULT_SOUND_GROUP_NAME, BELVONIASoundChannel.Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySoundScript(string soundScript, string pSoundGroup) {
		return PlaySoundScript(soundScript, pSoundGroup, BELVONIASoundChannel.Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySoundScript(string soundScript, string pSoundGroup, BELVONIASoundChannel.Priorities priority) {
		return PlaySoundScript(soundScript, pSoundGroup, priority, null);
	}
	
	public BELVONIASoundChannel PlaySoundScript(string soundScript, string pSoundGroup, BELVONIASoundChannel.Priorities priority, BELVONIASoundChannel.OnPlaybackCompleteDelegate callback) {
		if(_isEnabled) {
			// Empty entries are dropped, so "a,,b," plays just "a" and then "b".
			string[] pSounds = soundScript.Split(new char[]{SOUND_SCRIPT_SEPARATOR}, System.StringSplitOptions.RemoveEmptyEntries);
			FPLSoundGroup soundGroup = GetSoundGroupByName(pSoundGroup);
			return soundGroup.PlaySoundList(pSounds, priority, callback);
		} else {
			return null;	
		}
	}
	
	public BELVONIASoundChannel PlaySoundList(List<string> pSounds) {
		return PlaySoundList(pSounds, DEFAULT_SOUND_GROUP_NAME, BELVONIASoundChannel.Priorities.Normal, null);	
	}
	
	public BELVONIASoundChannel PlaySoundList(List<string> pSounds, string pSoundGroup) {	
		return PlaySoundList(pSounds, pSoundGroup, BELVONIASoundChannel.Priorities.Normal, null);
	}
	
	public BELVONIASoundChannel PlaySoundList(List<string> pSounds, string pSoundGroup, BELVONIASoundChannel.Priorities priority) {		
		return PlaySoundList(pSounds, pSoundGroup, priority, null);
	}
	
	public BELVONIASoundChannel PlaySoundList(List<string> pSounds, string pSoundGroup, BELVONIASoundChannel.Priorities priority, BELVONIASoundChannel.OnPlaybackCompleteDelegate callback) {
		if(_isEnabled) {
			FPLSoundGroup soundGroup = GetSoundGroupByName(pSoundGroup);
			return soundGroup.PlaySoundList(pSounds, priority, callback);
		} else {
			return null;
		}
	}
	
	public void UpdateAllGroupsVolume() {
		_sfxGroup.AdjustVolumeForAllChannels(_generalVolume);
		
		foreach(KeyValuePair< string, FPLSoundGroup > pair in _soundGroups) {
			pair.Value.AdjustVolumeForAllChannels(_generalVolume);
		}
	}
	
	/// <summary>
	/// An unknown name creates and registers a new group with the default group's size and
	/// criteria, so later calls reuse that group.
	/// </summary>
	public FPLSoundGroup GetSoundGroupByName(string soundGroupName) {	
		if(_soundGroups.ContainsKey(soundGroupName)) {
			return _soundGroups[soundGroupName];	
		} 
		
		return AddSoundGroup(soundGroupName, simultaneousSoundsInDefaultGroup, defaultSoundGroupCriteria);		
	}
	
	public FPLSoundGroup AddSoundGroup(string pName, int simultaneousSounds, FPLSoundGroup.Criterias priorityType) {
		FPLSoundGroup newGroup = new FPLSoundGroup(pName, simultaneousSounds, priorityType);
		// Dictionary.Add throws on a name that already exists, so new groups should be added
		// through GetSoundGroupByName or with fresh names.
		_soundGroups.Add(pName, newGroup);
		
		return newGroup;
	}
	
	private void Step() {
		foreach(KeyValuePair< string, FPLSoundGroup > pair in _soundGroups) {
			pair.Value.Step();
		}
	}
	
	public void StopAllGroups() {
		foreach(KeyValuePair< string, FPLSoundGroup > pair in _soundGroups) {
			pair.Value.StopAllChannels();
		}
	}
	public void PauseAllPlayingChannels() {
		foreach(KeyValuePair< string, FPLSoundGroup > pair in _soundGroups) {
			pair.Value.PauseAllPlayingChannels();
		}
	}
	
	public void PauseMusicBackground() {
		if(_backgroundMusicSource.clip != null) {
			_backgroundMusicSource.Pause();
		}
	}
	public void ResumeMusicBackground() {
		if(_backgroundMusicSource.clip != null) {
			_backgroundMusicSource.Play();
		}
	}
	public void ResumeAllChannels() {		
		foreach(KeyValuePair< string, FPLSoundGroup > pair in _soundGroups) {
			pair.Value.ResumeAllChannels();
		}
	}
	public void unLoopAllChannels() {		
		foreach(KeyValuePair< string, FPLSoundGroup > pair in _soundGroups) {
			pair.Value.UnLoopAllChannels();
		}
	}
	/// <summary>
	/// Clears the static clip cache before unloading unused assets, so clips this manager held can
	/// be freed. The static music source is left running.
	/// </summary>
	private void OnDestroy() {
		_instance = null;
		_loadedAudioClips.Clear ();
		Resources.UnloadUnusedAssets();
	}

	public static AudioClip LoadAudioClip(string location) {
		// A hit returns the clip loaded for this exact location string even if the localizer would
		// now map it elsewhere.
		if(_loadedAudioClips.ContainsKey(location)) {
			return _loadedAudioClips[location];
		}
		
		string localizedLocation = BELVONIALocalizer.LocalizeSound(location);
		AudioClip newAudioClip = Resources.Load(localizedLocation) as AudioClip;
		// Failed loads are not cached, so a missing clip is looked up again on every call and null
		// is returned.
		if(newAudioClip) {
			_loadedAudioClips.Add(location, newAudioClip);
			return newAudioClip;
		} 
		return null;
	}
}
