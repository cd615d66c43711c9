using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace EvbeDex.Common
{
    /// <summary>
    /// String helpers shared by the controls and pages: escaping for script literals, joining
    /// lists, break opportunities in long words, and random strings.
    /// </summary>
    public static class TextHelper
    {
        public enum RandomStringTypes
        {
            AlphaNumeric
        }

        private const string AlphaNumericChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        /// <summary>
        /// Escapes text for a JavaScript string literal in single or double quotes placed in a
        /// page's inline script, as EscapeString(text, true) does.
        /// </summary>
        public static string EscapeString(string text)
        {
            return EscapeString(text, true);
        }

        /// <summary>
        /// Escapes text for a JavaScript string literal: backslashes, both quote characters and
        /// line breaks are escaped ("it's" gives "it\'s", a line break gives "\n"), so the
        /// value cannot end the literal. With forInlineScript, "&lt;/" is also written "&lt;\/",
        /// so a value holding markup cannot close the page's &lt;script&gt; block; scripts
        /// served as files pass false. Null gives "".
        /// </summary>
        public static string EscapeString(string text, bool forInlineScript)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            var sb = new StringBuilder(text.Length + 16);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\u2028': sb.Append("\\u2028"); break;
                    case '\u2029': sb.Append("\\u2029"); break;
                    case '/':
                        if (forInlineScript && i > 0 && text[i - 1] == '<')
                            sb.Append("\\/");
                        else
                            sb.Append(c);
                        break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Joins the items of a list with separator between them, each written with the
        /// invariant culture (so numbers can go into SQL lists as they are). Null items give
        /// empty entries; a null list gives "".
        /// </summary>
        public static string JoinStrings(IEnumerable items, string separator)
        {
            if (items == null)
                return string.Empty;
            var sb = new StringBuilder();
            bool first = true;
            foreach (object item in items)
            {
                if (!first)
                    sb.Append(separator);
                sb.Append(Convert.ToString(item, CultureInfo.InvariantCulture));
                first = false;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Inserts a &lt;wbr&gt; break opportunity into every run of maxRun characters without
        /// white space, so long words and addresses can wrap. An HTML entity such as "&amp;amp;"
        /// counts as one character and is never split. For already HTML-encoded text.
        /// </summary>
        public static string InsertWBRs(string text, int maxRun)
        {
            return InsertBreaks(text, maxRun, false);
        }

        /// <summary>
        /// As InsertWBRs, for HTML: tags are copied as they are and neither count towards a run
        /// nor get breaks inside them.
        /// </summary>
        public static string InsertWBRsIntoHtml(string html, int maxRun)
        {
            return InsertBreaks(html, maxRun, true);
        }

        private static string InsertBreaks(string text, int maxRun, bool skipTags)
        {
            if (string.IsNullOrEmpty(text) || maxRun <= 0)
                return text ?? string.Empty;
            var sb = new StringBuilder(text.Length + 16);
            int run = 0;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (skipTags && c == '<')
                {
                    int end = text.IndexOf('>', i);
                    if (end < 0)
                        end = text.Length - 1;
                    sb.Append(text, i, end - i + 1);
                    i = end + 1;
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    run = 0;
                    sb.Append(c);
                    i++;
                    continue;
                }
                int length = 1;
                if (c == '&')
                {
                    int semi = text.IndexOf(';', i);
                    if (semi > i && semi - i <= 10 && IsEntityName(text, i + 1, semi))
                        length = semi - i + 1;
                }
                if (run >= maxRun)
                {
                    sb.Append("<wbr>");
                    run = 0;
                }
                sb.Append(text, i, length);
                run++;
                i += length;
            }
            return sb.ToString();
        }

        private static bool IsEntityName(string text, int start, int end)
        {
            if (start >= end)
                return false;
            for (int i = start; i < end; i++)
            {
                if (!char.IsLetterOrDigit(text[i]) && !(i == start && text[i] == '#'))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A random string of the given length from a cryptographic random source, e.g. for
        /// password salts.
        /// </summary>
        public static string GetRandomString(RandomStringTypes type, int length)
        {
            string chars = AlphaNumericChars;
            var result = new char[length];
            var buffer = new byte[4];
            using (var rng = new RNGCryptoServiceProvider())
            {
                for (int i = 0; i < length; i++)
                {
                    rng.GetBytes(buffer);
                    result[i] = chars[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)chars.Length)];
                }
            }
            return new string(result);
        }
    }
}
