// Stand-in for Keiwando.BigInteger (not the real library): a class that hands every operation to System.Numerics.BigInteger.
using System;
using System.Globalization;
using Num = System.Numerics.BigInteger;

namespace Keiwando.BigInteger
{
    public class BigInteger : IComparable, IComparable<BigInteger>, IEquatable<BigInteger>, IFormattable
    {
        private readonly Num value;

        private BigInteger(Num value) { this.value = value; }
        public BigInteger(long value) { this.value = value; }
        public BigInteger(BigInteger other) { value = other.value; }

        /// <summary>Decimal digits with an optional sign; an empty or null string is 0.</summary>
        public BigInteger(string s)
        {
            value = string.IsNullOrEmpty(s) ? Num.Zero : Num.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static BigInteger Parse(string s) { return new BigInteger(s); }

        public static implicit operator BigInteger(int v) { return new BigInteger(v); }
        public static implicit operator BigInteger(long v) { return new BigInteger(v); }
        public static explicit operator int(BigInteger v) { return (int)v.value; }
        public static explicit operator long(BigInteger v) { return (long)v.value; }
        public static explicit operator float(BigInteger v) { return (float)v.value; }
        public static explicit operator double(BigInteger v) { return (double)v.value; }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
        public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(a.value % b.value); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.value); }
        public static BigInteger operator ++(BigInteger a) { return new BigInteger(a.value + 1); }
        public static BigInteger operator --(BigInteger a) { return new BigInteger(a.value - 1); }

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

        public static BigInteger Pow(BigInteger b, int exponent) { return new BigInteger(Num.Pow(b.value, exponent)); }
        public static BigInteger Abs(BigInteger a) { return new BigInteger(Num.Abs(a.value)); }
        public static BigInteger Max(BigInteger a, BigInteger b) { return a >= b ? a : b; }
        public static BigInteger Min(BigInteger a, BigInteger b) { return a <= b ? a : b; }

        public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>"N0" gives the number with group separators; other formats give ToString().</summary>
        public string ToString(string format, IFormatProvider provider)
        {
            return format == "N0" ? value.ToString("N0", provider) : ToString();
        }
    }
}
