/*
 * A bool dice that also reports its Multiplier and Probability.
 */
using ScottGarland;

public interface ICriticalHitDice : IDice<bool>
{
    double Multiplier { get; }

    double Probability { get; }
}
