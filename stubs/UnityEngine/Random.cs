// Stand-in for the Unity engine: Random, seeded from GAME_SEED so that a run can be repeated.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = Create();

        static Random() { FrameLoop.Resetting += () => random = Create(); }

        static System.Random Create()
        {
            int seed;
            return int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed) ? new System.Random(seed) : new System.Random();
        }

        public static float value { get { return (float)random.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }
}
