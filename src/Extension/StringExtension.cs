/*
 * String helpers for numeric checks, Y/N flags, reference IDs, digit extraction and null-tolerant
 * lengths; only IsNumeric is an extension method.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace Elmetro.Ef.Broker.Extension
{
    [Guid("3551926B-3632-4037-BEF0-FCAF4DD4443C")]
    public static class StringExtension
    {
        /// <summary>
        /// Accepts what long.TryParse accepts, so " -12 " is numeric. "1.5", values outside the
        /// long range and null are not.
        /// </summary>
        public static bool IsNumeric(this string value)
        {
            long tmp = 0;

            if (!long.TryParse(value, out tmp))
            {
                return false;
            }

            return true;
        }

        public static string ToString(bool value)
        {
            if (value)
            {
                return "Y";
            }

            return "N";
        }

        /// <summary>
        /// Case-sensitive: only "Y" and "1" give true, while "y", null and any other text give
        /// false.
        /// </summary>
        public static bool ToBool(string value)
        {
            if (value == "Y" ||
                value == "1")
            {
                return true;
            }

            if (value == "0" ||
               value == "N")
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Returns the text after the last slash, so "a/b/c" gives "c". With no slash, the index is
        /// -1 and the whole string is returned.
        /// </summary>
        public static string GetReferraceID(string reference)
        {
            return reference.Substring(reference.LastIndexOf("/") + 1);
        }

        /// <summary>
        /// An empty or null message returns null rather than sb. A null sb is replaced by a new
        /// builder that only the return value reaches.
        /// </summary>
        public static StringBuilder AddValidation(StringBuilder sb, string validationMessage)
        {
            if (string.IsNullOrEmpty(validationMessage))
                return null;

            if (sb == null)
                sb = new StringBuilder();

            return sb.AppendLine(validationMessage);
        }

        public static string GetNumber(string value)
        {
            return Regex.Replace(value, @"\D", "");
        }

        public static int StringLength(string s)
        {
            if (string.IsNullOrEmpty(s))
                return 0;

            return s.Length;
        }

        /// <summary>
        /// Returns zero when the array is null or empty, or when its first element is null or
        /// empty. {"a", ""} gives 2, but {"", "a"} gives 0.
        /// </summary>
        public static int StringArrayLength(string[] s)
        {
            if(s == null)
            {
                return 0;
            }
            if(s.Length == 0)
            {
                return 0;
            }
            if (string.IsNullOrEmpty(s[0]))
            {
                return 0;
            }
            if (s[0].Length == 0)
            {
                return 0;
            }
            return s.Length;
        }   
    }
}
