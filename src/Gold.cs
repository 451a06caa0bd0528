/*
 * Marks a Money amount as the gold currency, and its text form is the unit letter "G".
 */
using ScottGarland;
using UniRx;
using UnityEngine;

/// <summary>
/// ゴールド。
/// </summary>
public class Gold : Money
{
    public Gold() { }
    public Gold(BigInteger value) : base(value) { }

    public override string ToString()
    {
        return "G";
    }
}
