// Stand-in for the Qarth framework's small helpers (Helper, StringHelper, RandomHelper), written for this project from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Qarth
{
    public static class Helper
    {
        /// <summary>
        /// "1|2|3" with "|" gives [1, 2, 3]; empty parts are skipped, a null string gives an empty list.
        /// </summary>
        public static List<int> String2ListInt(string str, string sep)
        {
            List<int> result = new List<int>();
            foreach (string part in String2ListString(str, sep))
            {
                result.Add(int.Parse(part, NumberStyles.Integer, CultureInfo.InvariantCulture));
            }
            return result;
        }

        public static List<string> String2ListString(string str, string sep)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrEmpty(str))
            {
                return result;
            }
            foreach (string part in str.Split(new string[] { sep }, StringSplitOptions.None))
            {
                string trimmed = part.Trim();
                if (trimmed.Length > 0)
                {
                    result.Add(trimmed);
                }
            }
            return result;
        }
    }

    public static class StringHelper
    {
        private static readonly string[] s_Units = { "K", "M", "B", "T" };

        /// <summary>
        /// Below 1000 as is; then K, M, B or T with at most two decimals, cut not rounded:
        /// 1500 gives "1.5K", 2345678 gives "2.34M".
        /// </summary>
        public static string FormatBigMoney(BigInteger money)
        {
            System.Numerics.BigInteger value = money.value;
            string sign = value.Sign < 0 ? "-" : "";
            value = System.Numerics.BigInteger.Abs(value);
            if (value < 1000)
            {
                return sign + value.ToString();
            }
            int unit = 0;
            System.Numerics.BigInteger divisor = 1000;
            while (unit < s_Units.Length - 1 && value >= divisor * 1000)
            {
                divisor *= 1000;
                ++unit;
            }
            System.Numerics.BigInteger hundredths = value * 100 / divisor;
            System.Numerics.BigInteger whole = hundredths / 100;
            int frac = (int)(hundredths % 100);
            string text = whole.ToString();
            if (frac != 0)
            {
                text += "." + frac.ToString("00").TrimEnd('0');
            }
            return sign + text + s_Units[unit];
        }
    }

    public static class RandomHelper
    {
        /// <summary>
        /// A whole number from min up to max, max excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
