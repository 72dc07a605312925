/*
 * Formats whole numbers with comma thousands separators and wraps string.Format.
 */
using System.Globalization;

namespace Utility
{
    public static class Text
    {
        public static string Format(string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// Thousands-grouped, e.g. 1234567 gives "1,234,567"; null gives an empty string.
        /// </summary>
        public static string FormatNumber(long? number)
        {
            return number == null ? string.Empty : FormatNumber(number.Value);
        }

        public static string FormatNumber(long number)
        {
            // InvariantCulture keeps commas on every device. For example, 0 gives "0" and -1234
            // gives "-1,234".
            return number.ToString("#,0", CultureInfo.InvariantCulture);
        }

        public static string FormatNumber(string format, long number)
        {
            // The grouped number fills {0}, so ("Worth {0}", 5000) gives "Worth 5,000".
            return string.Format(format, FormatNumber(number));
        }
    }
}
