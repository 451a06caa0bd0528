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

        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int seed { set { InitState(value); } }
        public static float value { get { return (float)random.NextDouble(); } }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        public static Vector2 insideUnitCircle
        {
            get { var a = value * Mathf.PI * 2f; var r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
        }
        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
