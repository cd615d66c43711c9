using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Globalization;

namespace EvbeDex.Web
{
    /// <summary>
    /// Basic HTML converter functions
    /// </summary>
    public sealed class HtmlConverter
    {
        /// <summary>
        /// Every member is static, so the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private HtmlConverter() { }

        /// <summary>
        /// Converts an html block to plain text but saves img alt texts.
        /// </summary>
        /// <param name="html">HTML to convert</param>
        /// <returns>Plain text version of HTML</returns>
        public static string HtmlToPlainTextSaveImgAltText(string html)
        {
            // Each img tag is replaced by its alt text before HtmlToPlainText runs, because that
            // step strips every remaining tag and the alt text would be lost.
            Regex rxImg = new Regex(@"\<img.*?alt=(?:'(?<g1>[^']*)'|""(?<g1>[^""]*)""|(?<g1>[^\s/>]*)).*?/?\>");
            html = rxImg.Replace(html, "${g1}");
            html = HtmlToPlainText(html);
            return html;
        }

        /// <summary>
        /// Converts an html block to plain text, converting Urls to <url> - description
        /// </summary>
        /// <param name="html">HTML to convert</param>
        /// <returns>Plain text version of HTML</returns>
        public static string HtmlToPlainTextWithAConvert(string html)
        {
            // Links must be rewritten before the tags are stripped, or the href is lost. For
            // example, <a href="x.htm">Home</a> ends up as "\r\nHome\r\n - x.htm\r\n".
            html = rxAConvert.Replace(html, "<br>${g2}<br>&nbsp;- ${g1}<br>");
            html = HtmlToPlainText(html);
            return html;
        }

        /// <summary>
        /// Converts an html block to embeddable html with converted links
        /// </summary>
        /// <param name="html">HTML to convert</param>
        public static string EmbeddableHtmlToPlainTextWithAConvert(string html)
        {
            // The order matters: links are converted first, then wrapper and Office markup is
            // removed, and only then is the rest reduced to plain text.
            html = rxAConvert.Replace(html, "<br>${g2}<br>&nbsp;- ${g1}<br>");
            html = HtmlToEmbeddableHtml(html);
            html = HtmlToPlainText(html);
            return html;
        }

        /// <summary>
        /// Joins two blocks of text together handling Html and substituting a custom field portion if specified
        /// </summary>
        /// <param name="part1">The first bock of text</param>
        /// <param name="part2">The second block of text</param>
        /// <param name="isHtml">If <see langword="true"/> the text should be converted to HTML before being joined</param>
        /// <param name="usePTags"><see langword="true"/> to wrap the text with paragraph tags.  <see langword="false"/> to just use line breaks to wrap each block of text.</param>
        /// <param name="betweenHtml">If provided the custom field markup will be placed between the first block of the text and the second block of text.</param>
        /// <returns>A joined string based on the specified parameters.</returns>
        public static string JoinParts(string part1, string part2, bool isHtml, bool usePTags, string betweenHtml)
        {
            // With p tags the result is "<p>A</p>\r\n" + betweenHtml + "<p>B</p>". Without them it
            // is "A<br>\r\n" + betweenHtml + "<br>\r\nB". A null betweenHtml adds nothing.
            if (isHtml)
            {
                string firstPartWrapFront = "";
                string seconPartWrapFront = "<br>\r\n";
                string firstPartWrapBack = "<br>\r\n";
                string secondPartWrapBack = "";
                if (usePTags)
                {
                    firstPartWrapFront = "<p>";
                    seconPartWrapFront = "</p>\r\n";
                    firstPartWrapBack = "<p>";
                    secondPartWrapBack = "</p>";
                }
                return firstPartWrapFront + HtmlConverter.TrimSpaces(part1, true) + seconPartWrapFront + betweenHtml + firstPartWrapBack + HtmlConverter.TrimSpaces(part2, true) + secondPartWrapBack;
            }
            else
                return HtmlConverter.TrimSpaces(part1, false) + "\r\n\r\n" + HtmlConverter.TrimSpaces(part2, false);
        }

        /// <summary>
        /// Trims off the beginning and end spaces, and characters, spaces, tabs, etc. that appear at the beginning and end of the specified text.
        /// </summary>
        /// <param name="text">Text to trim</param>
        /// <param name="isHtml">Is the text in an html body</param>
        /// <returns>Trimmed text</returns>
        public static string TrimSpaces(string text, bool isHtml)
        {
            // Null is treated as empty text.
            if (text == null)
                text = "";
            if (!isHtml)
                return text.Trim();
            // The pass repeats until nothing changes, because removing one token can expose
            // another that is earlier in the list. For example, in "x<br>&nbsp;" the <br> is only
            // at the end after &nbsp; is removed, so a second pass is needed.
            bool anyChange = true;
            while (anyChange)
            {
                anyChange = false;
                text = text.Trim();
                string[] htmlSpacingCharacters = new string[] { "<br>", "<br/>", "<br />", "<p>", "<p/>", "<p />", "</p>", "&nbsp;" };
                foreach (string htmlSpaceChar in htmlSpacingCharacters)
                {
                    // The comparison uses lowercase, so "<BR>" matches too. The tokens in the list
                    // must stay lowercase for this to work.
                    while (text.ToLower(CultureInfo.InvariantCulture).EndsWith(htmlSpaceChar))
                    {
                        // A token is never removed when it is the whole text, so input such as
                        // "<br>" alone is returned unchanged.
                        if (text.Length > htmlSpaceChar.Length)
                        {
                            text = text.Substring(0, text.Length - htmlSpaceChar.Length).Trim();
                            anyChange = true;
                        }
                        else
                            break;
                    }
                    // The same rule applies at the start: text that is only the token is left as
                    // it is.
                    while (text.ToLower(CultureInfo.InvariantCulture).StartsWith(htmlSpaceChar) && text.Length > htmlSpaceChar.Length)
                    {
                        text = text.Substring(htmlSpaceChar.Length).Trim();
                        anyChange = true;
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Regex to find br tags
        /// </summary>
        private static Regex rxBR = new Regex(@"\<br\s*/?\>\s?", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find paragraph tags
        /// </summary>
        private static Regex rxP = new Regex(@"\<p\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find hr tags
        /// </summary>
        private static Regex rxHR = new Regex(@"\<hr[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find table tags
        /// </summary>
        private static Regex rxTable = new Regex(@"\<\/?\s*table[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find table row tags
        /// </summary>
        private static Regex rxTableRow = new Regex(@"\<\/tr[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find collapsible table cells
        /// </summary>
        private static Regex rxTableCellCollapse = new Regex(@"\<\/td[^>]*\>[\s]*\<td[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find table headers
        /// </summary>
        private static Regex rxTableHeaderCollapse = new Regex(@"\<\/th[^>]*\>[\s]*\<th[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find collapsible table rows
        /// </summary>
        private static Regex rxTableRowCollapse = new Regex(@"\<\/tr[^>]*\>[\s]*\<tr[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find table cells (to replace with a tab character)
        /// </summary>
        private static Regex rxTableCell = new Regex(@"\<\/td[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find table headers (to replace with a tab character)
        /// </summary>
        private static Regex rxTableHeader = new Regex(@"\<\/th[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to finish font tags
        /// </summary>
        private static Regex rxEndFont = new Regex(@"\<\/font[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find html head sections
        /// </summary>
        private static Regex rxHeadBlock = new Regex(@"\<HEAD[^>]*\>[\s\S]*?\</HEAD[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find style sections
        /// </summary>
        private static Regex rxStyleBlock = new Regex(@"\<STYLE[^>]*\>[\s\S]*?\</STYLE[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find all tags
        /// </summary>
        private static Regex rxTags = new Regex(@"\<[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find multiple blank lines to collapse
        /// </summary>
        private static Regex rxMultipleLines = new Regex(@"\r\n\s+\r\n", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find html tags that should be omitted in embedded HTML
        /// </summary>
        private static Regex rxHTMLTags = new Regex(@"\<\/?html[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find html body tags that should be omitted in embedded HTML
        /// </summary>
        private static Regex rxBODYTags = new Regex(@"\<\/?body[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find html head tags that should be omitted in embedded HTML
        /// </summary>
        private static Regex rxHEADTags = new Regex(@"\<\/?head[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find meta tags that should be omitted in embedded HTML
        /// </summary>
        private static Regex rxMetaTags = new Regex(@"\<meta[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find titles that should be omitted in embedded HTML
        /// </summary>
        private static Regex rxMetaTitle = new Regex(@"\<title[^>]*\>[\s\S]*?\</title[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find MSO comment tags that should be omitted in embedded HTML
        /// </summary>
        private static Regex rxCommentMSO = new Regex(@"\<\!\-\-\[if [^\]]*\]\>[\s\S]*?\<\!\[endif\]\-\-\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find MSO tags that should be omitted in embedded HTML
        /// </summary>
        private static Regex rxMSOTags = new Regex(@"\<\/?[vow]\:[^>]*\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to find brs within a table cell to fix Hotmail's bad parser
        /// </summary>
        private static Regex rxTableCellBreaks = new Regex(@"(\<(?:th|td)[^>]*\>[a-zA-Z0-9\.\s\w]*?)\<br\s?\/?\>(.*?\<\/(?:th|td)[^>]*\>)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Regex to replace urls with the url - description format
        /// </summary>
        private static Regex rxAConvert = new Regex("<a[^>]*href=('(?<g1>[^']*)'|\"(?<g1>[^\"]*)\"|(?<g1>[\\S]*))[^>]*>(?<g2>.*?)</a>", RegexOptions.IgnoreCase);

        /// <summary>
        /// Converts an html block to plain text using regular expressions
        /// </summary>
        /// <param name="html">HTML to convert</param>
        /// <returns>Plain text version of HTML</returns>
        public static string HtmlToPlainText(string html)
        {
            // Each Replace call removes at most one br per table cell, so it repeats until the
            // text stops changing.
            string oldHtml = null;
            // Fix embedded table cell breaks
            do
            {
                oldHtml = html;
                html = rxTableCellBreaks.Replace(html, "$1 $2");
            } while (html != oldHtml);

            // Source line breaks become spaces so that only markup decides where lines break. This
            // must happen before the br tags are turned into CRLF, or those new breaks would be
            // lost as well.
            html = html.Replace("\r\n", " ");
            html = rxBR.Replace(html, "\r\n");
            html = rxP.Replace(html, "\r\n\r\n");
            html = rxHR.Replace(html, "\r\n----------------------------------------\r\n");
            html = rxTable.Replace(html, "\r\n");
            // Adjacent closing and opening cell tags are collapsed first, so each pair becomes one
            // tab. Any remaining closing tags then become tabs individually.
            html = rxTableCellCollapse.Replace(html, "\t ");
            html = rxTableCell.Replace(html, "\t ");
            html = rxTableHeaderCollapse.Replace(html, "\t ");
            html = rxTableHeader.Replace(html, "\t ");
            // Row boundaries become line breaks after the cells are handled, so each table row
            // ends up on its own line.
            html = rxTableRowCollapse.Replace(html, " \r\n ");
            html = rxTableRow.Replace(html, "\r\n");
            html = rxEndFont.Replace(html, " ");
            // Head and style blocks are removed together with their contents. The generic tag
            // strip below would leave their inner text behind.
            html = rxHeadBlock.Replace(html, "");
            html = rxStyleBlock.Replace(html, "");
            html = rxTags.Replace(html, "");
            // Runs of lines that contain only whitespace collapse to a single blank line.
            html = rxMultipleLines.Replace(html, "\r\n\r\n");
            // Entities are decoded only after the tags are stripped, so an encoded "&lt;b&gt;"
            // survives as literal text. The decoded non-breaking space (U+00A0) becomes a plain
            // space.
            return HttpUtility.HtmlDecode(html).Replace('\xA0', ' ');
        }

        /// <summary>
        /// Converts plain text to an html block (adds br tags and decodes html entities)
        /// </summary>
        /// <param name="text">Plain text to convert</param>
        /// <returns>Html block</returns>
        public static string PlainTextToHtml(string text)
        {
            if (text == null)
                text = "";
            // CRLF and CR are first normalized to LF, so each line break produces exactly one br.
            // The result is then entity-decoded.
            text = text.Trim().Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "<br />");
            return HttpUtility.HtmlDecode(text);
        }

        /// <summary>
        /// Converts plain text to an html block (only adds br tags)
        /// </summary>
        /// <param name="text">Plain text to convert</param>
        /// <returns>Html block</returns>
        public static string PlainTextToHtmlNoDecode(string text)
        {
            if (text == null)
                text = "";
            // This uses the same line-break handling as PlainTextToHtml, but entities are left
            // encoded.
            text = text.Trim().Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "<br />");
            return text;
        }

        /// <summary>
        /// Converts an html block into something that can be embedded as an html section
        /// </summary>
        /// <param name="html">HTML to embed</param>
        /// <returns>Fixed HTML</returns>
        public static string HtmlToEmbeddableHtml(string html)
        {
            // Null is treated as empty markup.
            if (html == null)
            {
                html = "";
            }

            // Office conditional comments and v:, o:, w: tags are removed only when the VML
            // namespace appears in the markup.
            if (html.IndexOf("urn:schemas-microsoft-com:vml") != -1)
            {
                html = rxCommentMSO.Replace(html, "");
                html = rxMSOTags.Replace(html, "");
            }
            
            // The html, head and body wrapper tags are removed but their content is kept, while
            // the title is removed along with its text.
            html = rxHTMLTags.Replace(html, "");
            
            html = rxHEADTags.Replace(html, "");
            
            html = rxMetaTags.Replace(html, "");
            
            html = rxMetaTitle.Replace(html, "");
            
            html = rxBODYTags.Replace(html, "");
            
            
            return html;
        }
    }
}
