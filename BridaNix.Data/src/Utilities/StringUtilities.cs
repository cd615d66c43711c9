using System;
using System.Text;
using System.Collections;
using System.Globalization;

namespace BridaNix.Data.Utilities
{
    /// <summary>
    /// Utilities for improving the handling of common string operations
    /// </summary>
    public class StringUtilities
    {
        /// <summary>
        /// Parse a delimited list of email addresses
        /// </summary>
        /// <param name="text">Text to parse</param>
        /// <returns>String array of email addresses</returns>
        public static string[] ParseOutEmailAddresses(string text)
        {
            // Lowercasing first makes the duplicate check below case-insensitive and gives
            // lowercase results.
            text = text.ToLowerInvariant();
            string[] rawemails = text.Split(new char[] { ',', ' ', '\'', '"', '<', '>', ';', '\r', '\n', '\t' });

            ArrayList lst = new ArrayList(rawemails.Length);
            foreach (string email in rawemails)
            {
                // RFC822 quick check of "somebody@somewhere.co" - a min (hack test)
                if (email.IndexOf('@') > 0 && email.Length > 5 && email.IndexOf('.') > -1 && !lst.Contains(email)) lst.Add(email);
            }

            return (string[])lst.ToArray(typeof(string));
        }

        /// <summary>
        /// Transform a timespan into a more human readable format
        /// </summary>
        /// <param name="ts">ts to transform</param>
        /// <returns>human readable timespan string</returns>
        public static string GetExtendedTimeSpanString(TimeSpan ts)
        {
            StringBuilder sb = new StringBuilder();
            // Seconds are ignored. Examples: 1 day 0 h 5 min gives "1 day and 5 minutes", 2 days 3
            // h 1 min gives "2 days, 3 hours and 1 minute", and a zero span gives "0 minutes".
            if (ts.Days > 0)
                sb.AppendFormat("{0} day{1}{2} ", ts.Days, (ts.Days == 1 ? string.Empty : "s"), (ts.Hours == 0 ? " and" : ","));
            if (ts.Hours > 0)
                sb.AppendFormat("{0} hour{1} and ", ts.Hours, (ts.Hours == 1 ? string.Empty : "s"));
            sb.AppendFormat("{0} minute{1}", ts.Minutes, (ts.Minutes == 1 ? string.Empty : "s"));

            return sb.ToString();
        }

        /// <summary>
        /// Make a delimited list of numbers
        /// </summary>
        /// <param name="numbers">int[] value</param>
        /// <param name="delimiter">"," or whatever to use as the delimiter</param>
        /// <returns>A delimited format of the int[]</returns>
        public static String ToList(int[] numbers, string delimiter)
        {
            object[] copy = new object[numbers.Length];
            // Array.Copy boxes each int, so the object[] overload can do the joining.
            Array.Copy(numbers, copy, numbers.Length);
            return StringUtilities.ToList(copy, delimiter);
        }

        /// <summary>
        /// Make a delimited format of objects
        /// </summary>
        /// <param name="list">object[] to get a reference of the internal array</param>
        /// <param name="delimiter">"," or whatever to use as the delimiter</param>
        /// <returns>A delimited format of the object[] values</returns>
        public static String ToList(object[] list, string delimiter)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < list.Length; i++)
            {
                result.Append(list[i]);
                // The delimiter goes only between items. An empty array gives "", and a null
                // element adds nothing.
                if (i < list.Length - 1)
                    result.Append(delimiter);
            }
            return result.ToString();
        }

        /// <summary>
        /// Convert a given string to lower case using InvariantCulture. Used as pass through for
        /// FxCopTools string compliance.
        /// </summary>
        /// <param name="str">String to convert</param>
        /// <returns>String converted to lower case</returns>
        public static string GlobalToLower(string str)
        {
            return str.ToLowerInvariant();
        }

        /// <summary>
        /// Convert a given string to upper case using InvariantCulture. Used as pass through for 
        /// FxCopTools string compliance.
        /// </summary>
        /// <param name="str">String to convert</param>
        /// <returns>String converted to upper case</returns>
        public static string GlobalToUpper(string str)
        {
            return str.ToUpperInvariant();
        }

        /// <summary>
        /// Compare two strings using InvariantCulture. Used as pass through for FxCopTools string compliance.
        /// </summary>
        /// <param name="a">First string to compare</param>
        /// <param name="b">Second string to compare</param>
        /// <param name="ignoreCase">Whether to consider case while comparing</param>
        /// <returns>Whether strings are equal</returns>
        public static bool GlobalAreEqual(string a, string b, bool ignoreCase)
        {
            // Under String.Compare null sorts before any string, and two nulls count as equal.
            if (String.Compare(a, b, ignoreCase, CultureInfo.InvariantCulture) != 0)
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Converts an email address to a variable length display string that contains the email address and a name.
        /// This is useful for converting a ZallaLio email, stored in a MSSQL table, into a friendly email address that can be sent via Importmail.
        /// </summary>
        /// <param name="email">The email to convert</param>
        /// <param name="name">The friendly name, may contain variables. If NULL or empty, the email is returned without a friendly name</param>
        /// <returns>A friendly email address</returns>
        public static string ToFriendlyEmail(string email, string name)
        {

            // A whitespace-only name counts as empty, and the bare address is returned.
            if ((name != null) && (name.Trim().Length > 0))
            {
                // name is used as a format string. The nine empty strings erase placeholders {0}
                // to {8}, a higher index throws FormatException, and literal braces must be
                // doubled. Example: "Support {0}" becomes "Support" after Trim.
                string frname = String.Format(name, "", "", "", "", "", "", "", "", "").Trim();

                return String.Format("\"{0}\" <{1}>", frname, email);
            }
            else
                return email;
        }

        /// <summary>
        /// Converts an email address to a variable length display string that contains the email address and a name.
        /// This is useful for converting a ZallaLio email, stored in a MSSQL table, into a friendly email address that can be sent via Importmail.
        /// </summary>
        /// <param name="email">The email to convert</param>
        /// <param name="name">The friendly name, may contain variables. If NULL or empty, the email is returned without a friendly name</param>
        /// <param name="nameVars">The name values to use in place of the format template, if any</param>
        /// <returns>A friendly email address</returns>
        public static string ToFriendlyEmail(string email, string name, params string[] nameVars)
        {

            if ((name != null) && (name.Trim().Length > 0))
            {
                // nameVars must cover every placeholder index in name, or FormatException is
                // thrown. A call with only email and name binds to the overload above, not to this
                // one.
                string frname = String.Format(name, nameVars).Trim();

                return String.Format("\"{0}\" <{1}>", frname, email);
            }
            else
                return email;
        }

        public static String XmlEncode(String val)
        {
            // & is replaced first, so the ampersands brought in by the later entities are not
            // escaped a second time.
            val = val.Replace("&", "&amp;");
            val = val.Replace("'", "&apos;");
            val = val.Replace("<", "&lt;");
            val = val.Replace(">", "&gt;");
            val = val.Replace("\"", "&quot;");
            return val;
        }

        public static String XmlDecode(String val)
        {
            val = val.Replace("&amp;", "&");
            val = val.Replace("&apos;", "'");
            val = val.Replace("&lt;", "<");
            val = val.Replace("&gt;", ">");
            val = val.Replace("&quot;", "\"");
            return val;
        }
    }
}
