// Replacement for ScottGarland.BigInteger: an immutable arbitrary-size integer as a reference type
// (callers compare it with null), on System.Numerics.BigInteger.
using System;
using System.Globalization;
using N = System.Numerics.BigInteger;

namespace ScottGarland
{
    public sealed class BigInteger : IComparable, IComparable<BigInteger>, IEquatable<BigInteger>
    {
        readonly N value;

        public BigInteger() { }
        public BigInteger(long value) { this.value = value; }
        public BigInteger(ulong value) { this.value = value; }
        // Decimal digits with an optional sign; anything else throws FormatException.
        public BigInteger(string digits) { value = N.Parse(digits.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture); }
        BigInteger(N value) { this.value = value; }

        public static implicit operator BigInteger(int value) { return new BigInteger(value); }
        public static implicit operator BigInteger(long value) { return new BigInteger(value); }
        public static implicit operator BigInteger(ulong value) { return new BigInteger(value); }

        // Both throw OverflowException when the value does not fit.
        public static int ToInt32(BigInteger value) { return (int)value.value; }
        public static long ToInt64(BigInteger value) { return (long)value.value; }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
        // Truncates toward zero; division by zero throws DivideByZeroException.
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
        public static BigInteger operator ++(BigInteger a) { return new BigInteger(a.value + 1); }

        public static bool operator ==(BigInteger a, BigInteger b)
        {
            if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
            return !ReferenceEquals(b, null) && a.value == b.value;
        }
        public static bool operator !=(BigInteger a, BigInteger b) { return !(a == b); }
        public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }

        public int CompareTo(BigInteger other) { return ReferenceEquals(other, null) ? 1 : value.CompareTo(other.value); }
        public int CompareTo(object other) { return CompareTo(other as BigInteger); }
        public bool Equals(BigInteger other) { return this == other; }
        public override bool Equals(object other) { return Equals(other as BigInteger); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }
    }
}
