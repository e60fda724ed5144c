using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A fixed number of channels sharing volume, mute and pause. A new sound takes an idle channel;
/// when all are busy the criteria picks which sound is cut.
/// </summary>
public class FPLSoundGroup {
	public enum Criterias {
		// Cuts the lowest-priority sound, the oldest among equals, but never one above the new
		// sound's priority: then the new sound is not played.
		Priority,
		// Cuts the oldest sound whatever its priority.
		Oldest
	}

	#region Private Fields
	private List<BELVONIASoundChannel> _channels = new List<BELVONIASoundChannel>();
	private Criterias _criteria;
	private float _volume = 1f;
	private bool _isMuted;
	private bool _isPaused;
	#endregion

	#region Constructor
	/// <summary>
	/// The channels' AudioSources hang under the sound manager, so they go when it goes; the
	/// group starts at the manager's saved volume.
	/// </summary>
	public FPLSoundGroup(string pName, int pSimultaneousSounds, Criterias pCriteria) {
		_criteria = pCriteria;
		BELVONIASoundManager manager = BELVONIASoundManager.Instance;
		if(manager) {
			_volume = manager.GeneralVolume;
		}

		for(int i = 0; i < pSimultaneousSounds; i++) {
			GameObject channelObject = new GameObject(pName + "Channel" + i);
			if(manager) {
				channelObject.transform.parent = manager.transform;
			}
			_channels.Add(new BELVONIASoundChannel(channelObject.AddComponent<AudioSource>()));
		}
	}
	#endregion

	#region Public Methods and Accessors
	public List<BELVONIASoundChannel> Channels {
		get { return _channels; }
	}

	public bool IsMuted {
		get { return _isMuted; }
		set {
			_isMuted = value;
			foreach(BELVONIASoundChannel channel in _channels) {
				channel.Channel.mute = value;
			}
		}
	}

	public bool IsPaused {
		get { return _isPaused; }
		set {
			_isPaused = value;
			if(value) {
				PauseAllPlayingChannels();
			} else {
				ResumeAllChannels();
			}
		}
	}

	public BELVONIASoundChannel PlaySound(string pLocation, BELVONIASoundChannel.Priorities pPriority, BELVONIASoundChannel.OnPlaybackCompleteDelegate pCallback) {
		return PlaySoundList(new string[] { pLocation }, pPriority, pCallback);
	}

	/// <summary>
	/// The sounds play one after another on one channel; null when no channel may be taken.
	/// </summary>
	public BELVONIASoundChannel PlaySoundList(IList<string> pSounds, BELVONIASoundChannel.Priorities pPriority, BELVONIASoundChannel.OnPlaybackCompleteDelegate pCallback) {
		BELVONIASoundChannel channel = ChooseChannel(pPriority);
		if(channel != null) {
			channel.Channel.mute = _isMuted;
			channel.PlaySounds(pSounds, pPriority, pCallback, _volume);
		}
		return channel;
	}

	public void AdjustVolumeForAllChannels(float pVolume) {
		_volume = pVolume;
		foreach(BELVONIASoundChannel channel in _channels) {
			channel.AdjustVolume(pVolume);
		}
	}

	public void StopAllChannels() {
		foreach(BELVONIASoundChannel channel in _channels) {
			channel.Stop();
		}
	}

	public void PauseAllPlayingChannels() {
		foreach(BELVONIASoundChannel channel in _channels) {
			channel.Pause();
		}
	}

	public void ResumeAllChannels() {
		foreach(BELVONIASoundChannel channel in _channels) {
			channel.Resume();
		}
	}

	public void UnLoopAllChannels() {
		foreach(BELVONIASoundChannel channel in _channels) {
			channel.Channel.loop = false;
		}
	}

	public void Step() {
		foreach(BELVONIASoundChannel channel in _channels) {
			channel.Step();
		}
	}
	#endregion

	#region Private Methods
	private BELVONIASoundChannel ChooseChannel(BELVONIASoundChannel.Priorities pPriority) {
		BELVONIASoundChannel chosen = null;
		foreach(BELVONIASoundChannel channel in _channels) {
			if(!channel.IsPlaying) {
				return channel;
			}
			if(_criteria == Criterias.Priority && channel.Priority > pPriority) {
				continue;
			}
			bool byPriority = _criteria == Criterias.Priority && chosen != null && channel.Priority != chosen.Priority;
			if(chosen == null || (byPriority ? channel.Priority < chosen.Priority : channel.StartTime < chosen.StartTime)) {
				chosen = channel;
			}
		}
		return chosen;
	}
	#endregion
}
