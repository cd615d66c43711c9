using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using EvbeDex.Events;
using EvbeDex.Common.Text;
using BridaNix.Data.Utilities;
using BridaNix.Data.Events;
using BridaNix.Data.HelperClasses;
using EvbeDex.Web;
using System.Text.RegularExpressions;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.Data
{
    /// <summary>
    /// Represents one single email message of a ticket. Each ticket may have many messages in it.
    /// </summary>
    [Serializable]
    public class TicketMessageEntity : TicketMessageEntityBase
    {
        public const int Direction_FromCustomer = 0;
        public const int Direction_ToCustomer = 1;

        /// <summary>
        /// Break lines
        /// </summary>
        public static string DB_EmailBreakLines = @"<div id=""ad19e6394d92458dbe90e9881e87505b"">
<div id=ad19e6394d92458dbe90e9881e87505b>
----- Original Message -----
-----Original Message-----
<!-- Break Line -->
====== Please reply above this line ======
<hr size=2 width=""100%"" align=center tabindex=-1>
<hr
_____
----------------------------------------
> > > ----------------------------------------
> > ----------------------------------------
> ----------------------------------------
> -------------------------------------
________________________________
Original Message:
<hr align=center width=""100%"" SIZE=2>";
        /// <summary>
        /// Start marker of message content in signature
        /// </summary>
        public static string Separator = @"<div id=""ad19e6394d92458dbe90e9881e87505b"">";

        /// <summary>
        /// Gets the sanitized body content of this message.
        /// </summary>
        public string BodyContent
        {
            get
            {
                // Plain text wins over HTML whenever it has any non-blank content; the HTML body
                // is only used when the text body is empty after trimming.
                string p = BodyText.Trim();
                if (String.IsNullOrEmpty(p) == false)
                {
                    // Quoted reply text is cut only for later messages; the first message of a
                    // ticket, or any message with ShowAllMessageContent set, is shown whole.
                    p = PlainTextToHtml(TrimBodyContent(p, IsFirstMessageOfTicket || ShowAllMessageContent));
                    return p;
                }
                p = BodyHtml.Trim();
                if (String.IsNullOrEmpty(p)) return String.Empty;
                p = TrimBodyContentHtml(p, IsFirstMessageOfTicket || ShowAllMessageContent);
                return p;
            }
        }

        /// <summary>
        /// Gets the raw body content of this message.
        /// </summary>
        public string BodyContentRaw
        {
            get
            {
                string p = BodyText.Trim();
                if (String.IsNullOrEmpty(p) == false)
                {
                    p = PlainTextToHtml(p);
                    return p;
                }
                p = BodyHtml.Trim();
                if (String.IsNullOrEmpty(p)) return String.Empty;
                return p;
            }
        }

        /// <summary>
        /// Gets the decoded subject string.
        /// </summary>
        public string DecodedSubject
        {
            get { return EvbeDex.Common.Text.Encoder.DecodeHeaderString(Subject); }
        }

        /// <summary>
        /// Gets the decoded From header.
        /// </summary>
        public string DecodedFrom
        {
            get { return EvbeDex.Common.Text.Encoder.DecodeHeaderString(FromAddress); }
        }

        /// <summary>
        /// Gets the decoded To header.
        /// </summary>
        public string DecodedTo
        {
            get { return EvbeDex.Common.Text.Encoder.DecodeHeaderString(ToAddress); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [to customer].
        /// </summary>
        public bool ToCustomer
        {
            get { return MessageDirection == Direction_ToCustomer; }
            set { MessageDirection = value ? Direction_ToCustomer : Direction_FromCustomer; }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        [Obsolete("Use Save(int userDoingAction) instead", true)]
        public void Save()
        {

        }

        public void Save(int userDoingAction, InterfaceUsedTypes interfaceType, out TicketEntity ticket)
        {
            Save(userDoingAction, interfaceType);

            ticket = BridaNix.Data.TicketEntity.Get(TicketID);
        }

        /// <summary>
        /// Saves this instance. Does a log entry for the source user and interface
        /// </summary>
        public void Save(int userDoingAction, InterfaceUsedTypes interfaceType)
        {
            // A zero ID means the row has not been inserted yet, so this must be read before
            // base.Save() assigns the new ID.
            bool isNew = (TicketMessageID == 0);
            
            // fix specific fields
            if (SmtpMessageGuid.Length > 255)
                SmtpMessageGuid = SmtpMessageGuid.Substring(0, 255);
            if (FromAddress.Length > 1024)
                FromAddress = FromAddress.Substring(0, 1024);
            if (ToAddress.Length > 1024)
                ToAddress = ToAddress.Substring(0, 1024);
            if (Subject.Length > 1024)
                Subject = Subject.Substring(0, 1024);


            base.Save();

            if (isNew)
            {
                #region StoreEvent
                // An outbound message is logged against the To address and an inbound one against
                // the From address, since that is the customer's side in each case.
                EventTypeEntity.EventTypes typeToStore = (ToCustomer) ? EventTypeEntity.EventTypes.Ticket_OutgoingMessage : EventTypeEntity.EventTypes.Ticket_IncomingMessage;

                string customersAddress = (ToCustomer) ? ToAddress : FromAddress;
                // get the related emailaddress
                TicketEventLogEntity evt = TicketEventLogEntity.StoreEvent(typeToStore,
                                                                            TicketEntity.Get(this.TicketID),
                                                                            userDoingAction,
                                                                            interfaceType);
                // This line depends on base.Save() having run first, because the message ID only
                // exists after the insert.
                evt.TicketMessageID = this.TicketMessageID;
                List<string> addresses = EmailParser.GetEmailAddressesWithRegex(customersAddress);
                // Only the first address found is linked to the event; when no address parses,
                // EmailAddressID is left unset and the event is still saved.
                if (addresses.Count > 0)
                {
                    EmailAddressEntity address = EmailAddressEntity.GetByAddress(addresses[0], true);
                    if (address != null)
                        evt.EmailAddressID = address.EmailAddressID;
                }
                evt.Save();
                #endregion StoreEvent

                // Fire events
                try
                {
                    TicketEntity ticket = TicketEntity.Get(TicketID);
                    List<EventArgument> args = ticket.GetStandardEventSystemArguments(userDoingAction);
                    this.AddStandardEventSystemArguments(args);
                    if (ToCustomer)
                    {
                        EventRoot.FireEvent(this.TicketID, EvreRaEventTypes.ticketReplySent, "", args);
                    }
                    else
                    {
                        EventRoot.FireEvent(this.TicketID, EvreRaEventTypes.messageReceivedOnTicket, "", args);
                    }
                }
                catch { }
            }

            // the user saw this ticket, reset the read flags
            TicketReadFlagEntity.ClearForTicketExceptFor(TicketID, userDoingAction);
        }

        public void AddStandardEventSystemArguments(List<EventArgument> arguments)
        {
            arguments.Add(new EventArgumentString("body", HtmlConverter.HtmlToPlainText(this.BodyContent).Trim()));
        }

        /// <summary>
        /// Trims plain text body content at the first break line, removing content that was quoted by the customer.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="IsFirstMessageOfTicket"></param>
        /// <returns></returns>
        public static string TrimBodyContent(string p, bool IsFirstMessageOfTicket)
        {
            // If its the first message, we dont have to trim anything
            if (IsFirstMessageOfTicket)
                return p.Trim();

            // The break-line list is split on '\n' and then trimmed and lower-cased, so the '\r'
            // left by Windows line endings does not stop a match.
            string[] breaklines = DB_EmailBreakLines.Split('\n');
            for (int i = 0; i < breaklines.Length; i++)
            {
                breaklines[i] = breaklines[i].Trim().ToLowerInvariant();
            }

            StringBuilder rv = new StringBuilder();
            foreach (string s in p.Split('\n'))
            {
                bool isBreakLine = false;
                string line = s.Trim().ToLowerInvariant();

                // compare break line settings
                foreach (string brk in breaklines)
                {
                    // A break line only counts once some content has been kept, so a message that
                    // opens with a separator is not cut down to nothing.
                    if (brk == line && rv.Length > 0)
                        isBreakLine = true;
                }

                if (isBreakLine)
                    break;

                // Blank lines at the start are dropped; after the first kept line, blank lines are
                // preserved.
                if (rv.Length > 0 || line.Length > 0)
                    rv.AppendLine(s.TrimEnd());
            }

            return rv.ToString();
        }

        /// <summary>
        /// Gets the sanitized content, shortened to a number of characters and with quoted lines removed.
        /// </summary>
        /// <param name="trimChars"></param>
        /// <param name="wasTrimmed"></param>
        /// <param name="wasFiltered"></param>
        /// <returns></returns>
        public string GetBodyContentTrimmed(int trimChars, out bool wasTrimmed, out bool wasFiltered)
        {
            wasTrimmed = false;
            wasFiltered = false;
            string p = BodyText.Trim();
            if (String.IsNullOrEmpty(p) == false)
            {
                string filtered = TrimBodyContent(p, IsFirstMessageOfTicket || ShowAllMessageContent);
                p = filtered;
                if (p.Length > trimChars)
                {
                    // The character limit is applied before quote filtering, so the result can be
                    // shorter than trimChars.
                    p = p.Substring(0, trimChars);
                    wasTrimmed = true;
                }
                // rxAngles removes whole runs of lines that begin with '>', along with their line
                // breaks. wasFiltered is set only when this removal changed the length.
                filtered = rxAngles.Replace(p, "");
                if (filtered.Length != p.Length)
                    wasFiltered = true;
                p = filtered;
                p = PlainTextToHtml(p);
                return p;
            }
            p = BodyHtml.Trim();
            if (String.IsNullOrEmpty(p) == false)
            {
                p = TrimBodyContentHtml(p, IsFirstMessageOfTicket || ShowAllMessageContent);
                return p;
            }
            return String.Empty;
        }
        static readonly Regex rxAngles = new Regex(@"(?:^>.*$[\r\n]*)+", RegexOptions.Multiline);


        private string PlainTextToHtml(string text)
        {
            if (text == null)
                text = String.Empty;
            // Line endings are first made '\n'. A double break then becomes "<p>" and a single one
            // "<br />"; for example "a\n\nb\nc" becomes "a<p>b<br />c". The text is
            // HTML-encoded before the line breaks are converted; it is decoded first, since the
            // web forms store it already encoded and mail stores it as it came.
            text = System.Net.WebUtility.HtmlEncode(System.Net.WebUtility.HtmlDecode(text.Trim())).Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n\n", "<p>").Replace("\n", "<br />");
            return text;
        }


        /// <summary>
        /// Cuts the HTML body at the first break line found in it.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="IsFirstMessageOfTicket"></param>
        /// <returns></returns>
        public static string TrimBodyContentHtml(string p, bool IsFirstMessageOfTicket)
        {
            // If its the first message, we dont have to trim anything
            if (IsFirstMessageOfTicket)
                return p.Trim();

            int idx = int.MaxValue;
            string[] breaklines = DB_EmailBreakLines.Split('\n');
            for (int i = 0; i < breaklines.Length; i++)
            {
                breaklines[i] = breaklines[i].Trim().ToLowerInvariant();
            }
            string pLower = p.ToLowerInvariant();

            foreach (string str in breaklines)
            {
                int c = pLower.IndexOf(str);
                // A match at index 0 is ignored, so a body that starts with a break line is never
                // cut to an empty string.
                if (c < idx && c > 0)
                    idx = c;
            }

            // When no break line matches, idx keeps the value int.MaxValue and the body is
            // returned unchanged.
            if (idx < p.Length - 1)
                return p.Substring(0, idx);
            return p;
        }

        /// <summary>
        /// Gets the subject without the ticket number.
        /// </summary>
        /// <param name="TicketNumber">The ticket number.</param>
        /// <returns></returns>
        public string SubjectWithoutTicket(string TicketNumber)
        {
            string s = DecodedSubject;
            // The bracketed form is removed first, so that removing the bare number does not leave
            // an empty "[]" behind.
            s = s.Replace("[" + TicketNumber + "]", "");
            s = s.Replace(TicketNumber, "");
            s = s.Trim();
            return s;
        }

        /// <summary>
        /// Gets the ticketmessageentity by the smtp message guid.
        /// </summary>
        /// <param name="messageguid">The messageguid.</param>
        /// <returns></returns>
        public static List<TicketMessageEntity> GetBySmtpMessageGuid(string messageguid)
        {
            return GetListFromQuery("select * from " + TableName + " where SmtpMessageGuid = @tn order by DateReceivedUTC desc",
                new SqlParameter("@tn", messageguid));
        }

        /// <summary>
        /// Gets the first message for ticket id.
        /// </summary>
        /// <param name="TicketID">The ticket ID.</param>
        /// <returns></returns>
        public static int GetFirstMessageIDForTicket(int TicketID)
        {
            // TicketMessageID is a tie-breaker among messages received at the same time, so the
            // same row is always picked as the first message.
            return DataLayerShortcut.ExecuteScalar(QueryTools.Limit("select TicketMessageID from " + TableName +
                " where TicketID = @tn order by DateReceivedUTC, TicketMessageID", 1),
                new SqlParameter("@tn", TicketID));
        }

        /// <summary>
        /// Gets the default message to reply to for ticket.
        /// </summary>
        /// <param name="TicketID">The ticket ID.</param>
        /// <returns></returns>
        public static TicketMessageEntity GetDefaultMessageToReplyToForTicket(int TicketID)
        {

            // Ordering by direction puts customer messages (0) ahead of outgoing ones (1); within
            // each direction the newest message comes first.
            return GetItemFromQuery(QueryTools.Limit("select * from " +  TableName + " where TicketID = @tn order by MessageDirection, DateReceivedUTC desc", 1),
                new SqlParameter("@tn", TicketID));
        }

        /// <summary>
        /// Gets the by ticket.
        /// </summary>
        /// <param name="TicketID">The ticket ID.</param>
        /// <param name="desc">if set to <c>true</c> [desc].</param>
        /// <returns></returns>
        public static List<TicketMessageEntity> GetByTicket(int TicketID, bool desc)
        {
            string sql = String.Format("select * from " + TableName + " where TicketID = @TicketID order by DateReceivedUTC {0}",
                (desc) ? "desc" : String.Empty);

            return GetListFromQuery(sql, new SqlParameter("@TicketID", TicketID));
        }

        /// <summary>
        /// Gets the messages of the ticket and of its linked secondary tickets, ordered descending.
        /// </summary>
        /// <param name="TicketID">The ticket ID.</param>
        /// <param name="desc">if set to <c>true</c> [desc].</param>
        /// <returns></returns>
        public static List<TicketMessageEntity> GetByTicketWithSecondaries(int TicketID, bool desc)
        {
            List<TicketMessageEntity> returnMessages = TicketMessageEntity.GetListFromQuery("select * from " + TableName + " where TicketID = @TicketID", new SqlParameter("@TicketID", TicketID));

            List<TicketLinkEntity> secondaries = TicketLinkEntity.GetListFromQuery("select * from " + TicketLinkEntity.TableName + " where TicketID = @TicketID", new SqlParameter("@TicketID", TicketID));
            foreach (TicketLinkEntity l in secondaries)
            {
                returnMessages.AddRange(TicketMessageEntity.GetListFromQuery("select * from " + TableName + " where TicketID = @TicketSecondaryID", new SqlParameter("@TicketSecondaryID", l.TicketID_Secondary)));
            }
            // The direction flag is ignored here; messages from the primary and secondary tickets
            // are always merged and returned newest first.
            return new List<TicketMessageEntity>(returnMessages.OrderByDescending(p => p.DateReceivedUTC));
        }

        /// <summary>
        /// Gets the unindexed.
        /// </summary>
        /// <param name="numTickets">The num tickets.</param>
        /// <returns></returns>
        public static List<TicketMessageEntity> GetUnindexed(int numTickets)
        {
            // Any tickets that dont have messages in them are already indexed because they are empty
            DateTime dt = DateTimeProxy.UtcNow.AddSeconds(-30); // give some time for the ticket messages to be written
            // Tickets with no messages at all are flagged as indexed, but only after 30 idle
            // seconds, so a ticket whose messages are still being written is not caught.
            string query = "update " + TicketEntity.TableName + " set IsIndexed = 1 " +
                " where (select count(*) from " + TicketMessageEntity.TableName +
                " R  where R.TicketID = " + TicketEntity.TableName + ".TicketID) = 0 and IsIndexed = 0 and IdleStartTimeUTC < @dt";
            DataLayerShortcut.ExecuteNonQuery(query, new SqlParameter("@dt", dt));


            if (DataLayerGenerator_Settings.IsSqlServer)
            {
                string joinsql = "select R.* from " + TicketMessageEntity.TableName + " R " +
                    " where R.TicketID in (select top 50 TicketID from " + TicketEntity.TableName + " where IsIndexed = 0 and IsDeleted = 0 and IdleStartTimeUTC < @dt order by TicketID desc)";

                return GetListFromQuery(joinsql, new SqlParameter("@dt", dt));
            }
            else
            {
                List<string> data = QueryRunner.QueryStringList("select TicketID from " + TicketEntity.TableName + " where IsIndexed = 0 and IsDeleted = 0 and IdleStartTimeUTC < @dt order by TicketID desc limit 50",
                    new SqlParameter("@dt", dt));

                if (data != null && data.Count > 0)
                {
                    // These IDs were read from the database as integers, so they are joined
                    // directly into the IN list. An empty result returns an empty list rather than
                    // running "in ()".
                    string nums = String.Join(",", data.ToArray());
                    return GetListFromQuery("select * from " + TicketMessageEntity.TableName + " where TicketID in (" + nums + ")");
                }
                else
                {
                    return new List<TicketMessageEntity>();
                }
            }
        }
    }
}
