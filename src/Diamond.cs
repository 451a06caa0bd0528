/*
 * Marks a Money amount as the diamond currency, and its text form is the unit letter "D".
 */
using ScottGarland;
using UniRx;
using UnityEngine;

/// <summary>
/// ダイヤ。
/// </summary>
public class Diamond : Money
{
    public Diamond() { }
    public Diamond(BigInteger value) : base(value) { }

    public override string ToString()
    {
        return "D";
    }
}
