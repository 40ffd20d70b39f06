// Stand-in for the BigNumber plug-in's arbitrary-size integer: every operation is handed on to System.Numerics.BigInteger.
namespace BigNumber
{
    public struct BigInteger
    {
        private readonly System.Numerics.BigInteger _value;

        private BigInteger(System.Numerics.BigInteger value) { _value = value; }
        public BigInteger(string value) : this(System.Numerics.BigInteger.Parse(value)) { }
        public BigInteger(long value) : this(new System.Numerics.BigInteger(value)) { }

        public static implicit operator BigInteger(int value) { return new BigInteger((long)value); }
        public static implicit operator BigInteger(long value) { return new BigInteger(value); }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a._value + b._value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a._value - b._value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a._value * b._value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a._value / b._value); }
        public static bool operator <(BigInteger a, BigInteger b) { return a._value < b._value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a._value > b._value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a._value <= b._value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a._value >= b._value; }
        public static bool operator ==(BigInteger a, BigInteger b) { return a._value == b._value; }
        public static bool operator !=(BigInteger a, BigInteger b) { return a._value != b._value; }

        public override bool Equals(object obj) { return obj is BigInteger other && other._value == _value; }
        public override int GetHashCode() { return _value.GetHashCode(); }
        public override string ToString() { return _value.ToString(); }
    }
}

namespace BigNumber.RawMath
{
    // Only there so that `using BigNumber.RawMath;` in the scripts compiles; nothing calls it.
    public static class RawMathNamespace
    {
    }
}
