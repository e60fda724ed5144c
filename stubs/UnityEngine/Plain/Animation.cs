// Stand-in for the engine's legacy animation types (engine not available here); plain: they keep the values set and move nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class Motion : Object
    {
    }

    public sealed class AnimationClip : Motion
    {
        internal float _length;
        private WrapMode _wrapMode;

        public AnimationClip()
        {
        }

        /// <summary>
        /// This stays 0 unless set from inside the assembly, so a blank clip has length 0; unlike a
        /// Unity clip, whose length comes from its animation data, such a clip that does not loop
        /// ends at once: Play returns true, yet IsPlaying is false right after.
        /// </summary>
        public float length
        {
            get { return _length; }
        }

        public WrapMode wrapMode
        {
            get { return _wrapMode; }
            set { _wrapMode = value; }
        }
    }

    public class TrackedReference
    {
        public static bool operator ==(TrackedReference pFirst, TrackedReference pSecond)
        {
            return ReferenceEquals(pFirst, pSecond);
        }

        public static bool operator !=(TrackedReference pFirst, TrackedReference pSecond)
        {
            return !ReferenceEquals(pFirst, pSecond);
        }

        public static implicit operator bool(TrackedReference pReference)
        {
            return !ReferenceEquals(pReference, null);
        }

        public override bool Equals(object pOther)
        {
            return ReferenceEquals(this, pOther);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class AnimationState : TrackedReference
    {
        private readonly string _name;
        private AnimationClip _clip;
        private bool _playing;
        private float _startTime;
        private float _stoppedTime;
        private float _speed = 1f;

        internal AnimationState(AnimationClip pClip, string pName)
        {
            _clip = pClip;
            _name = pName;
            wrapMode = pClip == null ? WrapMode.Default : pClip.wrapMode;
        }

        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationClip clip
        {
            get { return _clip; }
            internal set { _clip = value; }
        }

        public string name
        {
            get { return _name; }
        }

        public float length
        {
            get { return _clip == null ? 0f : _clip.length; }
        }

        public bool enabled
        {
            get { return IsPlaying(); }
            set
            {
                if (value)
                {
                    Play();
                }
                else
                {
                    Stop(false);
                }
            }
        }

        public float speed
        {
            get { return _speed; }
            set
            {
                float current = time;
                _speed = value;
                time = current;
            }
        }

        public float time
        {
            get { return _playing ? (Time.time - _startTime) * _speed : _stoppedTime; }
            set
            {
                _stoppedTime = value;
                _startTime = _speed == 0f ? Time.time : Time.time - value / _speed;
            }
        }

        public float normalizedTime
        {
            get { return length == 0f ? 0f : time / length; }
            set { time = value * length; }
        }

        internal void Play()
        {
            if (!IsPlaying())
            {
                _playing = true;
                time = _stoppedTime;
            }
        }

        internal void Stop(bool pRewind)
        {
            _stoppedTime = pRewind ? 0f : time;
            _playing = false;
        }

        // A clip that does not loop ends once its length has passed, playing at the state's speed.
        internal bool IsPlaying()
        {
            if (_playing && wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong && wrapMode != WrapMode.ClampForever)
            {
                float current = time;
                if (current >= length || current < 0f)
                {
                    _playing = false;
                    _stoppedTime = 0f;
                }
            }
            return _playing;
        }
    }

    // A state plays from Play until Stop, or, when it does not loop, until its clip's length has
    // passed in game time. An Animation given no clips stands for one whose clips are art that is
    // not here: every clip asked for by name is then a blank clip of length 0, made on first use.
    public sealed class Animation : Behaviour, IEnumerable
    {
        [NonSerialized] private List<AnimationState> _states = new List<AnimationState>();
        private AnimationClip[] _clips = new AnimationClip[0];
        private string[] _clipNames = new string[0];
        private bool _clipsGiven;

        public AnimationClip clip;
        public bool playAutomatically = true;

        public AnimationState this[string pName]
        {
            get { return FindState(pName, true); }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in States())
                {
                    if (state.IsPlaying())
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void AddClip(AnimationClip pClip, string pNewName)
        {
            _clipsGiven = true;
            AddState(pClip, pNewName);
        }

        public AnimationClip GetClip(string pName)
        {
            AnimationState state = FindState(pName, true);
            return state == null ? null : state.clip;
        }

        /// <summary>
        /// This counts states, including the blank ones made on first use of a new name, so the
        /// count can grow just by asking for names; in Unity it stays the number of clips the
        /// component holds.
        /// </summary>
        public int GetClipCount()
        {
            return States().Count;
        }

        public bool IsPlaying(string pName)
        {
            AnimationState state = FindState(pName, false);
            return state != null && state.IsPlaying();
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        // Playing a state stops the others, as the engine's default play mode does.
        public bool Play(string pName)
        {
            AnimationState state = FindState(pName, true);
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState other in States())
            {
                if (other != state)
                {
                    other.Stop(true);
                }
            }
            state.Play();
            return true;
        }

        /// <summary>
        /// This switches at once, as Play does, with no fade; Unity fades the named animation in
        /// over time while fading the others out.
        /// </summary>
        public void CrossFade(string pName)
        {
            Play(pName);
        }

        public void Stop()
        {
            foreach (AnimationState state in States())
            {
                state.Stop(true);
            }
        }

        public void Stop(string pName)
        {
            AnimationState state = FindState(pName, false);
            if (state != null)
            {
                state.Stop(true);
            }
        }

        public void Rewind()
        {
            foreach (AnimationState state in States())
            {
                state.time = 0f;
            }
        }

        /// <summary>
        /// This is empty here and changes nothing; Unity's Sample applies the current state of the
        /// animations to the object.
        /// </summary>
        public void Sample()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return States().ToArray().GetEnumerator();
        }

        // The states are this instance's own; clones build theirs from the copied clip list.
        private List<AnimationState> States()
        {
            for (int i = _states.Count; i < _clipNames.Length; i++)
            {
                _states.Add(new AnimationState(_clips[i], _clipNames[i]));
            }
            return _states;
        }

        private AnimationState FindState(string pName, bool pCreateBlank)
        {
            foreach (AnimationState state in States())
            {
                if (state.name == pName)
                {
                    return state;
                }
            }
            if (clip != null && clip.name == pName && pName != null)
            {
                return AddState(clip, pName);
            }
            if (!pCreateBlank || _clipsGiven || pName == null)
            {
                return null;
            }
            AnimationClip blank = new AnimationClip();
            blank.name = pName;
            return AddState(blank, pName);
        }

        // The clip arrays are replaced, never changed, so a prefab and its clones never share a change.
        private AnimationState AddState(AnimationClip pClip, string pName)
        {
            States();
            int index = Array.IndexOf(_clipNames, pName);
            if (index >= 0)
            {
                _clips = (AnimationClip[])_clips.Clone();
                _clips[index] = pClip;
                _states[index].clip = pClip;
                return _states[index];
            }
            AnimationClip[] clips = new AnimationClip[_clips.Length + 1];
            string[] names = new string[_clipNames.Length + 1];
            _clips.CopyTo(clips, 0);
            _clipNames.CopyTo(names, 0);
            clips[_clips.Length] = pClip;
            names[_clipNames.Length] = pName;
            _clips = clips;
            _clipNames = names;
            return States()[_states.Count - 1];
        }
    }
}
