// Stand-in for the engine's particle types (engine not available here); plain: they keep the values set and emit nothing.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [NonSerialized] private bool _isPlaying;

        public float emissionRate = 10f;
        public bool enableEmission = true;

        public bool isPlaying
        {
            get { return _isPlaying; }
        }

        public void Play()
        {
            _isPlaying = true;
        }

        public void Stop()
        {
            _isPlaying = false;
        }

        public void Clear()
        {
        }

        public void Simulate(float pTime)
        {
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minEmission;
        public float maxEmission;
    }
}
