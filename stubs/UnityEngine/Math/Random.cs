// Stand-in for UnityEngine.Random: one seedable generator (InitState) with Unity's ranges: the int
// Range excludes its max, the float Range includes it.
using System;

namespace UnityEngine
{
    public static partial class Random
    {
        static System.Random rng = new System.Random();

        [Serializable]
        public struct State
        {
            internal int seed;
            internal int draws;
        }

        static int seed;
        static int draws;

        public static void InitState(int newSeed)
        {
            seed = newSeed;
            draws = 0;
            // Seeds System.Random, so the same seed gives a different sequence than Unity's
            // generator.
            rng = new System.Random(newSeed);
        }

        public static State state
        {
            get => new State { seed = seed, draws = draws };
            set
            {
                InitState(value.seed);
                for (int i = 0; i < value.draws; i++) Next();
            }
        }

        static double Next()
        {
            draws++;
            return rng.NextDouble();
        }

        public static float value => (float)Next();

        /// <summary>
        /// NextDouble stays below 1, so max is effectively excluded, unlike Unity, which includes
        /// it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)Next() * (maxInclusive - minInclusive);

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return minInclusive + (int)Math.Floor(Next() * (maxExclusive - minInclusive));
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = (float)(Next() * Math.PI * 2.0);
                float radius = (float)Math.Sqrt(Next());
                return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = (float)(Next() * 2.0 - 1.0);
                float angle = (float)(Next() * Math.PI * 2.0);
                float r = (float)Math.Sqrt(1f - z * z);
                return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(Next(), 1.0 / 3.0);

        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));

        /// <summary>
        /// Same as rotation here, from random Euler angles, so it is not uniform, unlike Unity's
        /// rotationUniform.
        /// </summary>
        public static Quaternion rotationUniform => rotation;

    }
}
