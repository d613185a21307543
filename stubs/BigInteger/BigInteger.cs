// Stand-in for Keiwando.BigInteger (not the real library): a class that hands every operation to System.Numerics.BigInteger.
using System;
using System.Globalization;

namespace Keiwando.BigInteger
{
    public class BigInteger : IComparable, IComparable<BigInteger>, IEquatable<BigInteger>, IFormattable
    {
        private readonly System.Numerics.BigInteger value;

        private BigInteger(System.Numerics.BigInteger value) { this.value = value; }
        public BigInteger(long value) { this.value = value; }

        /// <summary>Decimal digits with an optional sign; an empty or null string is 0.</summary>
        public BigInteger(string s)
        {
            value = string.IsNullOrEmpty(s) ? System.Numerics.BigInteger.Zero : System.Numerics.BigInteger.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static implicit operator BigInteger(int v) { return new BigInteger(v); }
        public static implicit operator BigInteger(long v) { return new BigInteger(v); }
        public static explicit operator int(BigInteger v) { return (int)v.value; }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }

        public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }

        public static bool operator ==(BigInteger a, BigInteger b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is null || b is null) return false;
            return a.value == b.value;
        }

        public static bool operator !=(BigInteger a, BigInteger b) { return !(a == b); }

        public override bool Equals(object obj) { return Equals(obj as BigInteger); }
        public bool Equals(BigInteger other) { return !(other is null) && value == other.value; }
        public override int GetHashCode() { return value.GetHashCode(); }

        public int CompareTo(BigInteger other) { return other is null ? 1 : value.CompareTo(other.value); }
        public int CompareTo(object obj) { return CompareTo(obj as BigInteger); }

        public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>"N0" gives the number with group separators; other formats give ToString().</summary>
        public string ToString(string format, IFormatProvider provider)
        {
            return format == "N0" ? value.ToString("N0", provider) : ToString();
        }
    }
}
