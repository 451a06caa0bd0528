/*
 * Gives the damage of one tap as a BigInteger.
 */
using ScottGarland;

public interface ITapDamageProvider
{
    BigInteger TapDamage { get; }
}
