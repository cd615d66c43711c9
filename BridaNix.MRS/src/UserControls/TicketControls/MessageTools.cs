using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.TicketControls
{
    /// <summary>
    /// Builds the quoted message history that goes under an agent's reply. The HTML quote starts at
    /// TicketMessageEntity.Separator and the plain one at an "Original Message" line, so what the
    /// agent typed above it can be told apart when the reply is stored.
    /// </summary>
    public static class MessageTools
    {
        // Opens each quoted message; the reply panel looks for it to close its font block there.
        private const string HtmlRule = "<FONT face=\"Tahoma, Arial, Sans-Serif\" size=2>\r\n<HR align=center width=\"100%\" SIZE=2>";

        // One of the break lines of TicketMessageEntity.DB_EmailBreakLines.
        private const string PlainRule = "-----Original Message-----";

        private static readonly Regex rxEndingHtmlWhitespace = new Regex(@"(?:\s|&nbsp;|<br\s*/?>|<p>(?:\s|&nbsp;)*</p>)+$", RegexOptions.IgnoreCase);

        public static string ReplaceReplyMessageHtml(string content, List<TicketMessageEntity> messages)
        {
            return ReplaceReplyMessageHtml(content, messages, 0);
        }

        /// <summary>
        /// Keeps the content up to any earlier quote and puts a fresh quote of the messages after
        /// it, leaving out the message skipMessageID (the reply being stored).
        /// </summary>
        public static string ReplaceReplyMessageHtml(string content, List<TicketMessageEntity> messages, long skipMessageID)
        {
            StringBuilder sb = new StringBuilder(CutAt(content, TicketMessageEntity.Separator));
            sb.Append(TicketMessageEntity.Separator);
            foreach (TicketMessageEntity message in QuotedMessages(messages, skipMessageID))
            {
                sb.Append(HtmlRule).Append("<br>");
                sb.AppendFormat("<b>{0}:</b> {1}<br>", GlobalStrings.From, HttpUtility.HtmlEncode(message.DecodedFrom));
                sb.AppendFormat("<b>{0}:</b> {1}<br>", GlobalStrings.Sent, SentDate(message));
                sb.AppendFormat("<b>{0}:</b> {1}<br><br></FONT>", GlobalStrings.Subject, HttpUtility.HtmlEncode(message.DecodedSubject));
                sb.Append(message.BodyContent);
            }
            sb.Append("</div>");
            return sb.ToString();
        }

        public static string ReplaceReplyMessagePlainText(string content, List<TicketMessageEntity> messages)
        {
            return ReplaceReplyMessagePlainText(content, messages, 0);
        }

        /// <summary>
        /// The plain-text form of ReplaceReplyMessageHtml. The quote is the exact end of the
        /// result, so its length can be cut from the end of the stored reply.
        /// </summary>
        public static string ReplaceReplyMessagePlainText(string content, List<TicketMessageEntity> messages, long skipMessageID)
        {
            StringBuilder sb = new StringBuilder(CutAt(content, PlainRule));
            foreach (TicketMessageEntity message in QuotedMessages(messages, skipMessageID))
            {
                sb.Append("\r\n\r\n").Append(PlainRule).Append("\r\n");
                sb.AppendFormat("{0}: {1}\r\n", GlobalStrings.From, message.DecodedFrom);
                sb.AppendFormat("{0}: {1}\r\n", GlobalStrings.Sent, SentDate(message));
                sb.AppendFormat("{0}: {1}\r\n\r\n", GlobalStrings.Subject, message.DecodedSubject);
                sb.Append(HtmlConverter.HtmlToPlainText(message.BodyContent).Trim());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Drops the blank lines, spaces, non-breaking spaces and empty paragraphs an editor
        /// leaves at the end of HTML.
        /// </summary>
        public static string RemoveEndingHtmlWhitespace(string html)
        {
            return rxEndingHtmlWhitespace.Replace(html, "");
        }

        private static string CutAt(string content, string marker)
        {
            content = content ?? "";
            int index = content.IndexOf(marker);
            return index == -1 ? content : content.Substring(0, index);
        }

        // The newest messages first, as many as the "max messages per reply" setting allows.
        private static List<TicketMessageEntity> QuotedMessages(List<TicketMessageEntity> messages, long skipMessageID)
        {
            List<TicketMessageEntity> quoted = new List<TicketMessageEntity>();
            foreach (TicketMessageEntity message in messages ?? new List<TicketMessageEntity>())
            {
                if (quoted.Count >= Global.Settings.DB_MaxMessagesPerReply)
                    break;
                if (message.TicketMessageID != skipMessageID)
                    quoted.Add(message);
            }
            return quoted;
        }

        private static string SentDate(TicketMessageEntity message)
        {
            return UserHelper.ManagementUser.TimeZone.ConvertFromUtc(message.DateReceivedUTC).ToShortDateAndTimeString(false);
        }
    }
}
