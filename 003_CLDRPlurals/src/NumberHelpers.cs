using System;
using System.Globalization;

namespace CLDRPlurals
{
    /// <summary>
    /// The CLDR plural operands of a number, as the rules in <see cref="NumberPlurals"/> read them.
    /// </summary>
    /// <seealso href="http://cldr.unicode.org/index/cldr-spec/plural-rules" />
    public static class NumberHelpers
    {
        /// <summary>n: the absolute value of the source number.</summary>
        public static double AbsoluteValue(double number)
        {
            return Math.Abs(number);
        }

        /// <summary>i: the integer digits of n.</summary>
        public static int IntegerValue(double number)
        {
            return (int)Math.Truncate(Math.Abs(number));
        }

        /// <summary>
        /// v: the number of visible fraction digits. A double keeps no trailing zeros, so the digits
        /// are those of its shortest form whatever <paramref name="trimTrailingZeros"/> says.
        /// </summary>
        public static int VisibleFractionalDigits(double number, bool trimTrailingZeros)
        {
            return FractionDigits(number).Length;
        }

        /// <summary>f: the visible fraction digits as an integer (1.25 gives 25).</summary>
        public static int FractionalValue(double number)
        {
            string digits = FractionDigits(number);
            return digits.Length == 0 ? 0 : int.Parse(digits, CultureInfo.InvariantCulture);
        }

        /// <summary>The fraction digits of |number| as the "0.#########" format writes them (no trailing zeros).</summary>
        static string FractionDigits(double number)
        {
            string text = Math.Abs(number).ToString("0.#########", CultureInfo.InvariantCulture);
            int dot = text.IndexOf('.');
            return dot < 0 ? string.Empty : text.Substring(dot + 1);
        }
    }
}
