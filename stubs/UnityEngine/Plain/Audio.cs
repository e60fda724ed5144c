// Stand-in for the engine's audio types (engine not available here); plain: they keep the values set and play nothing.
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] private bool _isPlaying;

        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        public float pitch = 1f;

        // True from Play until Stop or Pause: nothing is heard, so nothing ends by itself.
        public bool isPlaying
        {
            get { return _isPlaying; }
        }

        public void Play()
        {
            _isPlaying = true;
        }

        public void Pause()
        {
            _isPlaying = false;
        }

        public void Stop()
        {
            _isPlaying = false;
        }

        public void PlayOneShot(AudioClip pClip)
        {
        }
    }

    public sealed class AudioClip : Object
    {
        internal float _length;
        internal int _samples;

        internal AudioClip()
        {
        }

        public float length
        {
            get { return _length; }
        }

        public int samples
        {
            get { return _samples; }
        }
    }
}
