/*
 * Marks a Money amount as the kakera currency, and its text form is the unit letter "K".
 */
using ScottGarland;
using UniRx;
using UnityEngine;

/// <summary>
/// 欠片。
/// </summary>
public class Kakera : Money
{
    public Kakera() { }
    public Kakera(BigInteger value) : base(value) { }

    public override string ToString()
    {
        return "K";
    }
}
