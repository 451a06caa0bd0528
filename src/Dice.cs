/// <summary>
/// Rolls dice on the shared MTRandom.Default, so a seeded run repeats.
/// </summary>
public static class Dice
{
    public static T Roll<T>(IDice<T> dice)
    {
        return dice.Roll(MTRandom.Default);
    }

    /// <summary>
    /// A uniform value in [min, max).
    /// </summary>
    public static IDice<float> Range(float min, float max)
    {
        return new RangeDice(min, max);
    }

    private class RangeDice : IDice<float>
    {
        private readonly float min;
        private readonly float max;

        public RangeDice(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        public float Roll(MTRandom random)
        {
            return random.Range(min, max);
        }
    }
}
