using System;
using ScottGarland;

public static class BigIntegerExtensions
{
    /// <summary>
    /// value × factor, truncated toward 0. Exact for any size of value: the factor is taken apart
    /// into its binary mantissa and exponent, and the value is never turned into a double.
    /// </summary>
    public static BigInteger Multiply(this BigInteger value, double factor)
    {
        var bits = BitConverter.DoubleToInt64Bits(factor);
        var exponent = (int)((bits >> 52) & 0x7FF);
        var mantissa = bits & 0xFFFFFFFFFFFFFL;
        if (exponent == 0)
            exponent = 1;
        else
            mantissa |= 1L << 52;
        exponent -= 1075;
        // factor = ±mantissa × 2^exponent
        var product = value * (bits < 0 ? -mantissa : mantissa);
        BigInteger power = 1;
        for (var n = Math.Abs(exponent); n > 0; n -= 62)
            power = power * (1L << Math.Min(n, 62));
        return exponent >= 0 ? product * power : product / power;
    }
}
