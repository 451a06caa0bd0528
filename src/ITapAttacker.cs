/*
 * Something that attacks on a tap with a BigInteger tap damage.
 */
using ScottGarland;

public interface ITapAttacker
{
    BigInteger TapDamage { get; }

    void OnTap();
}
