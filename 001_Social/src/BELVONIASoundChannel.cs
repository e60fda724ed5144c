using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One voice of a sound group: plays its sounds one after another on an AudioSource and reports
/// completion once the last clip's length has passed in game time.
/// </summary>
public class BELVONIASoundChannel {
	public enum Priorities {
		Low,
		Normal,
		Highest
	}

	public delegate void OnPlaybackCompleteDelegate(BELVONIASoundChannel pSender);

	#region Private Fields
	private AudioSource _channel;
	private Priorities _priority = Priorities.Low;
	private List<string> _pendingSounds = new List<string>();
	private OnPlaybackCompleteDelegate _onPlaybackComplete;
	private bool _isPlaying;
	private bool _isPaused;
	private float _startTime;
	private float _endTime;
	private float _remainingTime;
	#endregion

	#region Constructor
	public BELVONIASoundChannel(AudioSource pChannel) {
		_channel = pChannel;
	}
	#endregion

	#region Public Methods and Accessors
	public AudioSource Channel {
		get { return _channel; }
	}

	/// <summary>
	/// True from PlaySounds until the last sound ends or Stop, also while paused.
	/// </summary>
	public bool IsPlaying {
		get { return _isPlaying; }
	}

	/// <summary>
	/// The priority of the sound playing; an idle channel is Low.
	/// </summary>
	public Priorities Priority {
		get { return _priority; }
	}

	public float StartTime {
		get { return _startTime; }
	}

	/// <summary>
	/// Takes the channel for a new list of sounds; a sound still playing here is cut and its
	/// callback reported, so whoever waits on it is not left waiting.
	/// </summary>
	public void PlaySounds(IList<string> pSounds, Priorities pPriority, OnPlaybackCompleteDelegate pCallback, float pVolume) {
		OnPlaybackCompleteDelegate interrupted = _isPlaying ? _onPlaybackComplete : null;
		_pendingSounds = new List<string>(pSounds);
		_priority = pPriority;
		_onPlaybackComplete = pCallback;
		_isPlaying = true;
		_isPaused = false;
		_startTime = Time.time;
		_channel.loop = false;
		_channel.volume = pVolume;
		PlayNextSound();

		if(interrupted != null) {
			interrupted(this);
		}
	}

	/// <summary>
	/// Stopped by the caller: no completion is reported.
	/// </summary>
	public void Stop() {
		_pendingSounds.Clear();
		_onPlaybackComplete = null;
		_isPlaying = false;
		_isPaused = false;
		_priority = Priorities.Low;
		_channel.Stop();
	}

	public void Pause() {
		if(_isPlaying && !_isPaused) {
			_isPaused = true;
			_remainingTime = _endTime - Time.time;
			_channel.Pause();
		}
	}

	public void Resume() {
		if(_isPaused) {
			_isPaused = false;
			_endTime = Time.time + _remainingTime;
			_channel.Play();
		}
	}

	public void AdjustVolume(float pVolume) {
		_channel.volume = pVolume;
	}

	/// <summary>
	/// Called every frame: a looping clip starts over, otherwise the next sound follows and after
	/// the last one the callback is reported.
	/// </summary>
	public void Step() {
		if(!_isPlaying || _isPaused || Time.time < _endTime) {
			return;
		}

		if(_channel.loop) {
			_endTime = Time.time + ClipLength();
		} else if(_pendingSounds.Count > 0) {
			PlayNextSound();
		} else {
			OnPlaybackCompleteDelegate callback = _onPlaybackComplete;
			Stop();
			if(callback != null) {
				callback(this);
			}
		}
	}
	#endregion

	#region Private Methods
	private void PlayNextSound() {
		// A sound with no clip (not found) ends at the next step, as a clip of length 0.
		_channel.clip = null;
		if(_pendingSounds.Count > 0) {
			_channel.clip = BELVONIASoundManager.LoadAudioClip(_pendingSounds[0]);
			_pendingSounds.RemoveAt(0);
		}
		_channel.Play();
		_endTime = Time.time + ClipLength();
	}

	private float ClipLength() {
		return _channel.clip != null ? _channel.clip.length : 0f;
	}
	#endregion
}
