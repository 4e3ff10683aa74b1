// Stand-in for the Qarth framework's big number, written for this project from its callers: a class wrapping System.Numerics.BigInteger.
using System.Globalization;

namespace Qarth
{
    /// <summary>
    /// A whole number of any size, read from a decimal string. A class, so `== null` is a
    /// reference test.
    /// </summary>
    public class BigInteger
    {
        private readonly System.Numerics.BigInteger m_Value;

        internal System.Numerics.BigInteger value { get { return m_Value; } }

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_Value = value;
        }

        public BigInteger(long value)
        {
            m_Value = value;
        }

        /// <summary>
        /// Decimal digits with an optional sign; anything else is logged and reads as 0.
        /// </summary>
        public BigInteger(string value)
        {
            if (!System.Numerics.BigInteger.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out m_Value))
            {
                Log.e(string.Format("BigInteger: '{0}' is not a number", value));
            }
        }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value + b.m_Value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value * b.m_Value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value / b.m_Value); }
        public static BigInteger operator *(BigInteger a, long b) { return new BigInteger(a.m_Value * b); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.m_Value); }

        public static bool operator <(BigInteger a, BigInteger b) { return a.m_Value < b.m_Value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.m_Value > b.m_Value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.m_Value <= b.m_Value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.m_Value >= b.m_Value; }

        public override string ToString()
        {
            return m_Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
