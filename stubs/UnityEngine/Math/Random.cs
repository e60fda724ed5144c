// Stand-in for UnityEngine's Random (engine not available here).
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        private static int s_Seed = Environment.TickCount;
        /// <summary>
        /// Numbers come from System.Random, so a given seed gives a different sequence here than
        /// Unity's own generator gives for that seed.
        /// </summary>
        private static System.Random s_Rng = new System.Random(s_Seed);

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_Rng = new System.Random(value);
            }
        }

        public static float value { get { return s_Rng.Next(0x1000001) / 16777216f; } }

        public static float Range(float min, float max) { return min + value * (max - min); }

        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + (long)(s_Rng.NextDouble() * ((long)max - min)));
            if (min > max) return (int)(min - (long)(s_Rng.NextDouble() * ((long)min - max)));
            return min;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    float x = (float)(s_Rng.NextDouble() * 2.0 - 1.0), y = (float)(s_Rng.NextDouble() * 2.0 - 1.0);
                    if (x * x + y * y <= 1f) return new Vector2(x, y);
                }
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3((float)(s_Rng.NextDouble() * 2.0 - 1.0), (float)(s_Rng.NextDouble() * 2.0 - 1.0), (float)(s_Rng.NextDouble() * 2.0 - 1.0));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    float m = v.magnitude;
                    if (m > 1E-04f) return v / m;
                }
            }
        }
    }
}
