/*
 * String helpers for locale codes and ordinal, case-insensitive comparisons.
 */
using System;

namespace TELTATRO.CoreKit
{
    public static class StringExtensions
    {
        /// <summary>
        /// The language part of a locale code: "en-us" gives "en".
        /// </summary>
        public static string ToShortLangCode(this string code)
        {
            // Text without '-' comes back whole: "fr" gives "fr".
            return code.Split('-')[0];
        }

        public static bool StartsWithIgnoreCase(this string text, string value)
        {
            // The ordinal comparison ignores the current culture, so the result is the same on
            // every machine.
            return text.StartsWith(value, StringComparison.OrdinalIgnoreCase);
        }

        public static bool EqualsIgnoreCase(this string text, string value)
        {
            // The static call accepts null text: two nulls are equal, null and text are not.
            return string.Equals(text, value, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsNullOrWhiteSpace(this string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }
    }
}
