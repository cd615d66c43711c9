using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace EvbeDex.Common.XSS
{
    /// <summary>
    /// Makes text that users or e-mail senders wrote safe to put into a page.
    /// </summary>
    public static class XSSHelper
    {
        /// <summary>
        /// Elements that are removed together with everything inside them.
        /// </summary>
        private static readonly Regex DangerousElements = new Regex(
            @"<\s*(script|iframe|frame|frameset|object|embed|applet|noscript|xml|svg|math)\b.*?(<\s*/\s*\1\s*>|$)",
            RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);

        /// <summary>
        /// Tags that are dropped on their own (opening or closing), keeping what they enclose.
        /// </summary>
        private static readonly Regex DangerousTags = new Regex(
            @"<\s*/?\s*(script|iframe|frame|frameset|object|embed|applet|noscript|xml|svg|math|meta|link|base|form|input|button|textarea|select|option|isindex|param|layer|ilayer|bgsound|import)\b[^>]*>?",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex Comments = new Regex(@"<!--.*?(-->|$)", RegexOptions.Singleline | RegexOptions.Compiled);

        private static readonly Regex Tag = new Regex(@"<(/?)([a-zA-Z][a-zA-Z0-9:-]*)([^>]*)>", RegexOptions.Compiled);

        private static readonly Regex Attribute = new Regex(
            @"([^\s=""'/>]+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?",
            RegexOptions.Compiled);

        private static readonly Regex DangerousStyle = new Regex(
            @"expression\s*\(|javascript\s*:|vbscript\s*:|behavior\s*:|-moz-binding|@import",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Removes what can run script from HTML and keeps the rest: script, frame, object and
        /// form elements, comments, event handler attributes (onclick, onerror ...), and
        /// javascript:, vbscript: or data: addresses in links and sources (data: images stay).
        /// Plain text passes through unchanged. Null gives "". Also callable on the text itself,
        /// as text.SanitizeForHtml().
        /// </summary>
        public static string SanitizeForHtml(this string html)
        {
            if (string.IsNullOrEmpty(html))
                return string.Empty;
            string result = html;
            string previous;
            // Repeated until nothing changes, so pieces that join up into a new tag once the
            // inner one is removed ("<scr<script></script>ipt>") are caught as well.
            do
            {
                previous = result;
                result = Comments.Replace(result, string.Empty);
                result = DangerousElements.Replace(result, string.Empty);
                result = DangerousTags.Replace(result, string.Empty);
                result = Tag.Replace(result, CleanTag);
            }
            while (result != previous);
            return result;
        }

        /// <summary>
        /// Escapes a value for a quoted JavaScript string inside an HTML attribute or an inline
        /// script: backslashes, quotes and line breaks are escaped and &lt; &gt; &amp; are
        /// written as \x3C, \x3E and \x26, so the value can neither end the string nor the
        /// attribute or script around it.
        /// </summary>
        public static string SanitizeForScript(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            var sb = new StringBuilder(value.Length + 16);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\x22"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '<': sb.Append("\\x3C"); break;
                    case '>': sb.Append("\\x3E"); break;
                    case '&': sb.Append("\\x26"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        private static string CleanTag(Match tag)
        {
            string closing = tag.Groups[1].Value;
            string name = tag.Groups[2].Value;
            if (closing.Length > 0)
                return "</" + name + ">";
            string rest = tag.Groups[3].Value;
            bool selfClosing = rest.TrimEnd().EndsWith("/");
            var sb = new StringBuilder("<" + name);
            foreach (Match attribute in Attribute.Matches(rest))
            {
                string attributeName = attribute.Groups[1].Value;
                if (attributeName == "/")
                    continue;
                string value = attribute.Groups[2].Success ? attribute.Groups[2].Value
                    : attribute.Groups[3].Success ? attribute.Groups[3].Value
                    : attribute.Groups[4].Success ? attribute.Groups[4].Value : null;
                if (!IsSafeAttribute(name, attributeName, value))
                    continue;
                sb.Append(' ').Append(attributeName);
                if (value != null)
                    sb.Append("=\"").Append(value.Replace("\"", "&quot;")).Append('"');
            }
            sb.Append(selfClosing ? " />" : ">");
            return sb.ToString();
        }

        private static bool IsSafeAttribute(string tagName, string name, string value)
        {
            string lowerName = name.ToLowerInvariant();
            if (lowerName.StartsWith("on") || lowerName == "formaction" || lowerName == "xmlns" || lowerName.Contains(":"))
                return false;
            if (value == null)
                return true;
            string plain = Normalize(value);
            if (lowerName == "style")
                return !DangerousStyle.IsMatch(plain);
            if (plain.StartsWith("javascript:") || plain.StartsWith("vbscript:") || plain.StartsWith("livescript:"))
                return false;
            if (plain.StartsWith("data:"))
                return string.Equals(tagName, "img", StringComparison.OrdinalIgnoreCase) && plain.StartsWith("data:image/")
                    && !plain.StartsWith("data:image/svg");
            return true;
        }

        /// <summary>
        /// The value as a browser reads it: entities decoded, and white space and control
        /// characters (which browsers skip inside a scheme name) removed, in lower case.
        /// </summary>
        private static string Normalize(string value)
        {
            string decoded = HttpUtility.HtmlDecode(HttpUtility.HtmlDecode(value));
            var sb = new StringBuilder(decoded.Length);
            foreach (char c in decoded)
            {
                if (!char.IsWhiteSpace(c) && !char.IsControl(c))
                    sb.Append(char.ToLowerInvariant(c));
            }
            return sb.ToString();
        }
    }
}
