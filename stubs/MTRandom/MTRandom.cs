// Replacement for MTRandom: a Mersenne Twister (MT19937) random source. Default is seeded from
// GAME_SEED (a time-based seed when unset) and is seeded again when the engine is reset.
using System;
using UnityEngine;

public class MTRandom
{
    public static MTRandom Default { get; private set; } = CreateDefault();

    static MTRandom() { FrameLoop.Resetting += () => Default = CreateDefault(); }

    static MTRandom CreateDefault()
    {
        int seed;
        return new MTRandom(int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed) ? (uint)seed : (uint)Environment.TickCount);
    }

    const int N = 624, M = 397;
    readonly uint[] state = new uint[N];
    int index;

    public MTRandom(uint seed)
    {
        state[0] = seed;
        for (var i = 1; i < N; i++) state[i] = 1812433253u * (state[i - 1] ^ (state[i - 1] >> 30)) + (uint)i;
        index = N;
    }

    uint NextUInt()
    {
        if (index >= N)
        {
            for (var i = 0; i < N; i++)
            {
                var y = (state[i] & 0x80000000u) | (state[(i + 1) % N] & 0x7fffffffu);
                state[i] = state[(i + M) % N] ^ (y >> 1) ^ ((y & 1u) == 0 ? 0u : 0x9908b0dfu);
            }
            index = 0;
        }
        var x = state[index++];
        x ^= x >> 11;
        x ^= (x << 7) & 0x9d2c5680u;
        x ^= (x << 15) & 0xefc60000u;
        return x ^ (x >> 18);
    }

    // In [0, 1), with 53 random bits.
    public double NextDouble()
    {
        ulong a = NextUInt() >> 5, b = NextUInt() >> 6;
        return (a * 67108864.0 + b) / 9007199254740992.0;
    }

    // Between min and max.
    public float Range(float min, float max) { return min + (max - min) * (float)NextDouble(); }
}
