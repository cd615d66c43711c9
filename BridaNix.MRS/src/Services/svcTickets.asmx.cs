/*
 * Exposes ticket operations as ASMX web methods: create inbound or outbound tickets, add notes and
 * messages, close, transfer, and read or write ticket properties and custom field values. Every
 * public method first checks the agent's credentials with UserVerification.VerifyUser, then does
 * its work inside a try block and reports the outcome in one of the result structs at the bottom
 * of the class instead of throwing to the caller. Tickets are looked up by ticket number, changed
 * in memory and written back through Save calls tagged with InterfaceUsedTypes.WebService, the
 * verified agent's ID being recorded as the author. Notes share the AddNote helper and custom
 * field reads share GetFieldControls, while CreateOutboundTicket also builds a MIME message and
 * writes it to the outbound spool directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.Services;

using BridaNix.Business.Tickets;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.Utilities;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;
using EvbeDex.Web;

namespace BridaNix.MRS.Services
{
    /// <summary>
    /// The Namespace value is the XML namespace of the service's SOAP contract, so changing it
    /// alters the messages that existing client proxies expect.
    /// </summary>
    [WebService(Namespace = "http://www.evbedex.com/Products/BridaNix/Services/svcTickets")]

    public class svcTickets : System.Web.Services.WebService
    {
        /// <summary>
        /// Holds designer-managed components; Dispose releases it only when it has been set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// ASP.NET creates an instance of the service for each call, so instance fields carry no
        /// state from one request to the next.
        /// </summary>
        public svcTickets()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Disposes the component container, when there is one, before letting the base WebService
        /// dispose itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The note text is HTML-encoded by AddNote before it is stored, so markup sent by the
        /// caller is shown literally rather than rendered.
        /// </summary>
        [WebMethod(Description = "Adds a messages to the specified ticket (encodes text and does not allow Html)")]
        public GenericResult AddTicketNote(string agentUsername, string agentPassword, string ticketNumber, string messageType, string notetext)
        {
            return AddTicketNoteInternal(agentUsername, agentPassword, ticketNumber, messageType, notetext, false);
        }

        /// <summary>
        /// The note text is stored exactly as sent, so any HTML in it is kept and rendered wherever
        /// the comment is displayed.
        /// </summary>
        [WebMethod(Description = "Adds a messages to the specified ticket (does not encode text - Html allowed)")]
        public GenericResult AddTicketNoteHtml(string agentUsername, string agentPassword, string ticketNumber, string messageType, string notetext)
        {
            return AddTicketNoteInternal(agentUsername, agentPassword, ticketNumber, messageType, notetext, true);
        }

        /// <summary>
        /// Shared body of AddTicketNote and AddTicketNoteHtml; isHtml is the only difference
        /// between the two and decides whether AddNote encodes the text.
        /// </summary>
        private GenericResult AddTicketNoteInternal(string agentUsername, string agentPassword, string ticketNumber, string messageType, string notetext, bool isHtml)
        {
            // The result starts out as success, and each failure path overwrites all three fields
            // so that the caller never sees a mixed state.
            GenericResult result = new GenericResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            // VerifyUser yields the agent's userID through the out parameter; that ID becomes the
            // author of the note, so a failed check must return before any lookup runs.
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                // -20 is the code every method in this service returns for credentials that fail
                // verification.
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            // Logged only after verification succeeds, so rejected calls leave no entry in the
            // ticket debug log.
            TicketDebugLog.Append("WebService AddTicketNote() called for ticket number {0}", ticketNumber);

            try
            {
                // If the ticket number matches nothing and the lookup returns null, reading
                // TicketID throws and the catch turns that into result code -2.
                UserEntity user = UserCache.GetByUserID(userID);
                TicketEntity ticketEntity = TicketEntity.GetByTicketNumber(ticketNumber);
                // messageType picks the comment type inside AddNote; an unrecognised value is
                // stored as a plain note rather than rejected.
                AddNote(user.UserID, ticketEntity.TicketID, notetext, messageType, isHtml);
            }
            catch (Exception ex)
            {
                // The exception goes to the problem report along with the ticket number, while the
                // caller gets only the same message text without the exception details.
                ProblemHandler.ReportProblem(ex, "Failed to add the note to ticket number '" + ticketNumber + "'", true);
                result.ResultCode = -2;
                result.Message = "Failed to add the note to ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// The ticket is closed and, when closingComment has content, a note naming the closing
        /// agent is added first; both are written under the verified agent's ID.
        /// </summary>
        [WebMethod(Description = "Adds a closing note (if provided) and closes the ticket specified")]
        public GenericResult CloseTicket(string agentUsername, string agentPassword, string ticketNumber, string closingComment)
        {
            GenericResult result = new GenericResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            TicketDebugLog.Append("WebService CloseTicket() called for ticket number {0}", ticketNumber);

            try
            {
                UserEntity user = UserCache.GetByUserID(userID);
                TicketEntity ticketEntity = TicketEntity.GetByTicketNumber(ticketNumber);
                // The status is changed only in memory here; nothing reaches storage until Save
                // below, so a failure in AddNote leaves the ticket open.
                ticketEntity.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Closed;
                // Whitespace-only comments add no note; a null closingComment makes Trim throw,
                // which lands in the catch and returns -2 without closing the ticket.
                if (closingComment.Trim() != "")
                {
					string messageText = string.Format("This ticket has been closed by {0} through web services.", user.DisplayName);
					// The note is typed "note" and passed with isHtml false, so the caller's
					// comment is HTML-encoded; with comment "Done" the stored text ends in a blank
					// line followed by "Message: Done".
					AddNote(user.UserID, ticketEntity.TicketID, messageText + "\r\n\r\nMessage: " + closingComment, "note", false);
                }
                // This single Save writes the Closed status chosen above.
                ticketEntity.Save(user.UserID, InterfaceUsedTypes.WebService);
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to close ticket number '" + ticketNumber + "'", true);
                result.ResultCode = -2;
                result.Message = "Failed to close ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Reports the status as one of three words: CLOSED, OPEN or WAITING.
        /// </summary>
        [WebMethod(Description = "Returns the status of the ticket specified")]
        public StringRequestResult GetTicketStatus(string agentUsername, string agentPassword, string ticketNumber)
        {
            StringRequestResult result = new StringRequestResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            try
            {
                // Unlike the other lookups, this method writes nothing to the debug log, and its
                // catch reports no problem; any failure, including an unknown ticket number, just
                // yields -2.
                TicketEntity ticketEntity = TicketEntity.GetByTicketNumber(ticketNumber);
                TicketStatusEntity ticketStatus = TicketStatusCache.Get(ticketEntity.TicketStatusID);
                // A status that is not open is reported as CLOSED whatever its other flags; an
                // open status is OPEN when active and WAITING otherwise.
                if (!ticketStatus.IsOpen)
                    result.RequestResult = "CLOSED";
                else
                    result.RequestResult = ticketStatus.IsActive ? "OPEN" : "WAITING";
            }
            catch (Exception)
            {
                result.ResultCode = -2;
                result.Message = "Failed to retrieve the status of ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Creates an inbound ticket as if the customer at fromAddress had written in, and returns
        /// the new ticket number in RequestResult.
        /// </summary>
        [WebMethod(Description = "Creates a new inbound ticket and returns it's ticket number")]
        public StringRequestResult CreateTicket(string agentUsername, string agentPassword, int departmentID, string fromAddress, string subject, string body, bool isHtml, bool sendAutoResponder)
        {
            StringRequestResult result = new StringRequestResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            TicketDebugLog.Append("WebService CreateTicket() called");

            try
            {
                // A department missing from the cache stops the call with -4 before anything is
                // written.
                DepartmentEntity department = DepartmentCache.Get(departmentID);
                if (department == null)
                {
                    result.ResultCode = -4;
                    result.Message = "Department " + departmentID + " not found";
                    result.Result = false;
                    return result;
                }

                // Inbound tickets are placed in the department's front-line group; without one the
                // call stops with -3 and nothing is saved.
                GroupEntity group = GroupCache.GetFrontLineGroup(departmentID);
                if (group == null)
                {
                    result.ResultCode = -3;
                    // The department's display name is run through the translation helper before
                    // it appears in the error message.
                    result.Message = "Department " + TranslationHelper.GetTranslation(department.DisplayName) + " must have a front-line group to use this web service";
                    result.Result = false;
                    return result;
                }

                TicketEntity ticket = new TicketEntity();
                // This one UTC timestamp is reused for the ticket number, the idle start time and
                // the message's received date, so all three agree.
                ticket.DateOpenedUTC = DateTime.UtcNow;
                ticket.TicketNumber = TicketEntity.GenerateTicketNumber(ticket.DateOpenedUTC);
                ticket.DepartmentID = group.DepartmentID;
                ticket.GroupID = group.GroupID;
                ticket.IdleStartTimeUTC = ticket.DateOpenedUTC;
                ticket.Subject = subject;
                ticket.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open;
                ticket.CustomerEmailAddress = fromAddress;
                // ReplyCountIn starts at 1 because the body passed in is counted as the customer's
                // first incoming message.
                ticket.ReplyCountIn = 1;
                ticket.TicketPriorityID = (int)TicketPriorityEntity.TicketPriorityTypes.Normal;
                // Saving and assigning happen here, before CreateDefaultTicketFields and the
                // message are built, since both of those read ticket.TicketID.
                TicketAssignments.SaveAndAssignTicketToAvailableAgent(ticket, userID, InterfaceUsedTypes.WebService);

                TicketHelperFunctions.CreateDefaultTicketFields(ticket.TicketID, fromAddress);

                TicketDebugLog.Append(" - ticket number {0}", ticket.TicketNumber);

                TicketMessageEntity tm = new TicketMessageEntity();
                // Both body forms are always filled: an HTML body gets a plain-text form derived
                // from it, and a plain body gets an HTML form in which each CRLF becomes "<br>"
                // plus CRLF, so "a\r\nb" turns into "a<br>\r\nb"; bare LF breaks are left alone.
                if (isHtml)
                {
                    tm.BodyHtml = body;
                    tm.BodyText = HtmlConverter.HtmlToPlainText(body);
                }
                else
                {
                    tm.BodyText = body;
                    tm.BodyHtml = body.Replace("\r\n", "<br>\r\n");
                }
                tm.DateReceivedUTC = ticket.DateOpenedUTC;
                tm.Subject = subject;
                tm.FromAddress = fromAddress;
                // For an inbound message the To field holds the department's translated display
                // name, not an email address.
                tm.ToAddress = TranslationHelper.GetTranslation(department.DisplayName);
                // ToCustomer false marks the message as coming from the customer rather than going
                // to them.
                tm.ToCustomer = false;
                tm.TicketID = ticket.TicketID;
                tm.IsFirstMessageOfTicket = true;
                // The ticket is saved again, then the message; the message's Save hands back a
                // ticket through its out parameter, and every later step uses that instance in
                // place of the one built above.
                ticket.Save(userID, InterfaceUsedTypes.WebService);
                tm.Save(userID, InterfaceUsedTypes.WebService, out ticket);
                // Marks the ticket as unindexed now that it has a new message.
                ticket.SetToUnindexed();
                // The auto-responder runs only when the caller asks for it; the forward to the
                // assigned agent below runs on every successful call.
                if (sendAutoResponder)
                    TicketHandling.SendAutoResponderIfNeeded(department, tm, "");
                TicketHandling.SendForwardToAgent(ticket);
                // The ticket number is set only after every step has succeeded; any exception
                // along the way leaves RequestResult unset and returns -2.
                result.RequestResult = ticket.TicketNumber;
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to create ticket through web service", true);
                result.ResultCode = -2;
                result.Message = "Failed to create the ticket";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Creates a ticket that begins with a message from the department to toAddress, saves it,
        /// and writes that message as an email file to the outbound spool directory.
        /// </summary>
        [WebMethod(Description = "Creates a new outbound ticket and returns it's ticket number.  Passing userIdOfAgent of 0 will auto-assign.")]
        public StringRequestResult CreateOutboundTicket(string agentUsername, string agentPassword, int departmentID, int userIdOfAgent, string toAddress, string subject, string body, bool isHtml, bool setWaiting)
        {
            StringRequestResult result = new StringRequestResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            TicketDebugLog.Append("WebService CreateOutboundTicket() called");

            try
            {
                DepartmentEntity department = DepartmentCache.Get(departmentID);
                if (department == null)
                {
                    result.ResultCode = -4;
                    result.Message = "Department " + departmentID + " not found";
                    result.Result = false;
                    return result;
                }

                // The department's SMTP account must exist and have a server name, or the call
                // returns -5; the order of checks means -4 is reported before -5, and -5 before
                // -3.
                SmtpAccountEntity smtpAccount = SmtpAccountEntity.Get(department.SmtpAccountID);
                if (smtpAccount == null || !smtpAccount.ServerName.HasValue())
                {
                    result.ResultCode = -5;
                    result.Message = "Department " + departmentID + " needs SMTP settings established to use this web service";
                    result.Result = false;
                    return result;
                }

                GroupEntity group = GroupCache.GetFrontLineGroup(departmentID);
                if (group == null)
                {
                    result.ResultCode = -3;
                    result.Message = "Department " + TranslationHelper.GetTranslation(department.DisplayName) + " must have a front-line group to use this web service";
                    result.Result = false;
                    return result;
                }

                // Assignment starts at the queue user and is narrowed step by step: the requested
                // agent, then the calling agent, then the best user for the group.
                int assignedUserID = UserEntity.User_Queue;
                // A requested agent is kept only if they are a member of the front-line group;
                // membership is the only thing checked, so an inactive member is still assigned.
                if (userIdOfAgent != 0)
                {
                    assignedUserID = userIdOfAgent;
                    UserInGroupEntity ting = UserInGroupCache.GetByGroupAndUserID(group.GroupID, assignedUserID);
                    if (ting == null)
                        assignedUserID = UserEntity.User_Queue;
                }

                // When no usable agent was requested, the caller takes the ticket if active for
                // tickets with a TicketWeight above 0; otherwise GetBestUser chooses, and if it
                // returns null the ticket stays with the queue. For example, userIdOfAgent 0 with
                // a caller whose weight is 0 falls through to GetBestUser.
                if (assignedUserID == UserEntity.User_Queue)
                {
                    UserInGroupEntity ting2 = UserInGroupCache.GetByGroupAndUserID(group.GroupID, userID);
                    if (ting2 != null && ting2.IsActiveForTickets && ting2.TicketWeight > 0)
                        assignedUserID = userID;
                    else
                    {
                        UserEntity user = TicketAssignments.GetBestUser(group.GroupID);
                        if (user != null)
                            assignedUserID = user.UserID;
                    }
                }

                DateTime dateOpened = DateTime.UtcNow;
                TicketEntity ticket = new TicketEntity();
                ticket.TicketNumber = TicketEntity.GenerateTicketNumber(dateOpened);
                ticket.DepartmentID = group.DepartmentID;
                ticket.GroupID = group.GroupID;
                ticket.DateOpenedUTC = dateOpened;
                ticket.IdleStartTimeUTC = dateOpened;
                ticket.Subject = subject;
                // setWaiting opens the ticket as WaitingForCustomer, so it starts out waiting for
                // the customer's reply; otherwise it is Open.
                ticket.TicketStatusID = setWaiting ? (int)TicketStatusEntity.TicketStatusTypes.WaitingForCustomer : (int)TicketStatusEntity.TicketStatusTypes.Open;
                ticket.CustomerEmailAddress = toAddress;
                // ReplyCountOut starts at 1 because the first message goes out to the customer.
                ticket.ReplyCountOut = 1;
                // The chosen user is written directly onto the ticket here rather than through
                // SaveAndAssignTicketToAvailableAgent as in CreateTicket.
                ticket.UserID = assignedUserID;
                ticket.TicketPriorityID = (int)TicketPriorityEntity.TicketPriorityTypes.Normal;
                ticket.Save(userID, InterfaceUsedTypes.WebService);
                TicketDebugLog.Append(" - ticket number {0}", ticket.TicketNumber);

                // The assignment is counted for the group, and this runs even when the ticket was
                // left with the queue user.
                UserInGroupEntity.CountTicketAssigned(group.GroupID, assignedUserID);

                // Default custom fields are created from the recipient address, since in an
                // outbound ticket that address is the customer's.
                TicketHelperFunctions.CreateDefaultTicketFields(ticket.TicketID, toAddress);

                TicketMessageEntity tm = new TicketMessageEntity();
                tm.BodyHtml = isHtml ? body : body.Replace("\r\n", "<br>\r\n");
                tm.BodyText = isHtml ? HtmlConverter.HtmlToPlainText(body) : body;
                tm.DateReceivedUTC = dateOpened;
                tm.Subject = subject;
                // The sender shown on the stored message is the department's translated name,
                // while UserID_From records which agent made the call.
                tm.FromAddress = TranslationHelper.GetTranslation(department.DisplayName);
                tm.UserID_From = userID;
                tm.ShowAllMessageContent = true;
                tm.ToAddress = toAddress;
                // ToCustomer true marks this as an outgoing reply; the body forms are derived the
                // same way as in CreateTicket.
                tm.ToCustomer = true;
                tm.TicketID = ticket.TicketID;
                tm.IsFirstMessageOfTicket = true;
                // Same save order as CreateTicket: ticket, then message, and the message's Save
                // replaces the local ticket with the instance it hands back.
                ticket.Save(userID, InterfaceUsedTypes.WebService);
                tm.Save(userID, InterfaceUsedTypes.WebService, out ticket);

                // Now format like an email and send it
                Encoding enc = GlobalSettings.Settings.EmailTextEncoding;
                // The email is built from the body forms stored on the message, so it matches what
                // the ticket shows.
                string bodyText = tm.BodyText;
                string bodyHtml = tm.BodyHtml;
                // Stays null for plain-text tickets; it is read only inside the isHtml branches.
                EvbeDex.Common.Text.EncodedResult bodyHtmlResult = null;
                string emailsTo = tm.ToAddress.Trim();

                // The plain body is encoded every time, since both message shapes carry a
                // text/plain part; the result bundles the encoded text, the encoding used and the
                // transfer encoding chosen.
                EvbeDex.Common.Text.EncodedResult bodyEncodedResult = EvbeDex.Common.Text.Encoder.EncodeBodyString(bodyText, enc);
                bodyText = bodyEncodedResult.text;
                if (isHtml)
                {
                    bodyHtmlResult = EvbeDex.Common.Text.Encoder.EncodeBodyString(bodyHtml, enc);
                    bodyHtml = bodyHtmlResult.text;
                }

                Abderaware.Net.Mime.Message message;
                if (isHtml)
                {
                    // For HTML the message is multipart/alternative with the plain part added
                    // before the HTML part, the order in which MIME readers treat the last part as
                    // the preferred form.
                    message = new Abderaware.Net.Mime.Message("multipart", "alternative");

                    Abderaware.Net.Mime.Part textPart = new Abderaware.Net.Mime.Part("text", "plain");
                    textPart.Body = bodyText;
                    // The existing charset parameter is removed before the encoder's charset is
                    // added, so the part ends up with exactly one.
                    textPart.ContentSubtypeParameters.Remove("charset");
                    textPart.ContentSubtypeParameters.Add("charset", bodyEncodedResult.encoding.BodyName);
                    // The transfer-encoding header follows the encoder's choice: quoted-printable
                    // when it picked that, otherwise 7bit.
                    textPart.Headers["Content-Transfer-Encoding"] = new Abderaware.Net.Mime.Header("Content-Transfer-Encoding", (bodyEncodedResult.transferEncoding == EvbeDex.Common.Text.EncodedResult.TransferEncodings.QuotedPrintable) ? "quoted-printable" : "7bit");
                    message.Parts.Add(textPart);

                    Abderaware.Net.Mime.Part htmlPart = new Abderaware.Net.Mime.Part("text", "html");
                    htmlPart.Body = bodyHtml;
                    htmlPart.ContentSubtypeParameters.Remove("charset");
                    htmlPart.ContentSubtypeParameters.Add("charset", bodyHtmlResult.encoding.BodyName);
                    // The HTML part takes its charset and transfer encoding from its own encoding
                    // result, which may differ from the plain part's.
                    htmlPart.Headers["Content-Transfer-Encoding"] = new Abderaware.Net.Mime.Header("Content-Transfer-Encoding", (bodyHtmlResult.transferEncoding == EvbeDex.Common.Text.EncodedResult.TransferEncodings.QuotedPrintable) ? "quoted-printable" : "7bit");
                    message.Parts.Add(htmlPart);
                }
                else
                {
                    // Plain-text tickets send a single-part text/plain message carrying the same
                    // charset and transfer-encoding rules as the text part above.
                    message = new Abderaware.Net.Mime.Message("text", "plain");
                    message.Body = bodyText;
                    message.ContentSubtypeParameters.Remove("charset");
                    message.ContentSubtypeParameters.Add("charset", bodyEncodedResult.encoding.BodyName);
                    message.Headers["Content-Transfer-Encoding"] = new Abderaware.Net.Mime.Header("Content-Transfer-Encoding", (bodyEncodedResult.transferEncoding == EvbeDex.Common.Text.EncodedResult.TransferEncodings.QuotedPrintable) ? "quoted-printable" : "7bit");
                }

                EvbeDex.Common.Text.EncodedResult subjectResult = EvbeDex.Common.Text.Encoder.EncodeHeaderString(subject, enc, "Subject: ");
                // The subject is prefixed with the ticket number in brackets, so ticket number N
                // with subject "Hi" is sent as "[N] Hi".
                message.Subject = string.Format("[{0}] {1}", ticket.TicketNumber, subjectResult.text);

                EvbeDex.Common.Text.EncodedResult displayNameResult = EvbeDex.Common.Text.Encoder.EncodeHeaderString(smtpAccount.FromFriendlyName, enc, "From: \"", false);
                // From and Reply-To both use the SMTP account's address with its encoded friendly
                // name, so customer replies go to that account's address.
                message.From = StringUtilities.ToFriendlyEmail(smtpAccount.FromAddress, displayNameResult.text, new string[] { "", "" });
                message.ReplyTo = StringUtilities.ToFriendlyEmail(smtpAccount.FromAddress, displayNameResult.text);
                // The recipient list is taken from the trimmed To address stored on the message.
                message.To = MailHelper.GetEmails(emailsTo);
                // The Date header is written from local time, DateTime.Now, in RFC 822 format,
                // unlike the UTC values stored on the ticket.
                message.Date = Abderaware.Net.Mime.Rfc822DateTime.ToString(DateTime.Now);

                string domainInFromAddress = "";
                try
                {
                    domainInFromAddress = MailHelper.GetEmailAddress(smtpAccount.FromAddress);
                    // The domain part keeps its "@", so "x@y" gives "@y"; with no "@", IndexOf
                    // returns -1, Substring throws, and the catch leaves the domain empty.
                    domainInFromAddress = domainInFromAddress.Substring(domainInFromAddress.IndexOf("@"));
                }
                catch
                {
                    domainInFromAddress = "";
                }

                // The Message-ID is a GUID with its dashes removed followed by the domain part,
                // such as "<32 hex digits@y>", or just the hex digits in angle brackets when no
                // domain was found.
                Abderaware.Net.Mime.Header messageIDHeader = new Abderaware.Net.Mime.Header()
                { Name = "Message-ID", Value = string.Format("<{0}{1}>", Guid.NewGuid().ToString().Replace("-", ""), domainInFromAddress) };

                message.Headers.Add(messageIDHeader);
                // These x-st headers carry the department ID, the recipient list and the saved
                // message's TicketMessageID, which exists only after tm.Save above.
                message.Headers.Add(new Abderaware.Net.Mime.Header("x-st-department", department.DepartmentID.ToString()));
                message.Headers.Add(new Abderaware.Net.Mime.Header("x-st-recipients", GetRecipientsXHeaderValue(emailsTo, "", "")));
                message.Headers.Add(new Abderaware.Net.Mime.Header("x-st-replyid", tm.TicketMessageID.ToString()));

                // The email is not sent here: a randomly named .eml file is written to the
                // outbound spool directory, so two calls never write to the same file.
                string randomFileName = Guid.NewGuid().ToString().Replace("-", "") + ".eml";
                string filePath = System.IO.Path.Combine(GlobalSettings.DynamicSiteInfo.SpoolDirectoryOut, randomFileName);
                message.WriteToFile(filePath);
                message.Dispose();

                // By the time the file is written, the ticket and message are already saved, so a
                // failure while building or writing the email still returns -2 although the ticket
                // exists.
                result.RequestResult = ticket.TicketNumber;
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to create ticket through web service", true);
                result.ResultCode = -2;
                result.Message = "Failed to create the ticket";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Gathers To, CC and BCC into one array, pulls the individual addresses out of the three
        /// strings and formats them as the x-st-recipients value; CreateOutboundTicket passes empty
        /// CC and BCC.
        /// </summary>
        private static string GetRecipientsXHeaderValue(string emailsTo, string emailsCC, string emailsBCC)
        {
            string[] emails = new string[] { emailsTo, emailsCC, emailsBCC };
            List<string> recipientEmailAddresses = MailHelper.ExtractEmailAddresses(emails);
            return MailHelper.GetXRecipientHeaderValue(recipientEmailAddresses);
        }

        /// <summary>
        /// Counts the calling agent's open tickets; the credentials decide whose tickets are
        /// counted, since no other agent can be named.
        /// </summary>
        [WebMethod(Description = "Returns the total number of open tickets for the specified agent")]
        public IntRequestResult GetTicketCount(string agentUsername, string agentPassword)
        {
            IntRequestResult result = new IntRequestResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            try
            {
                List<TicketEntity> openTickets = TicketEntity.GetOpenByUser(userID, 0, false);
                // A null list from GetOpenByUser counts as 0 rather than failing.
                result.RequestResult = (openTickets == null ? 0 : openTickets.Count);
            }
            catch (Exception)
            {
                result.ResultCode = -2;
                result.Message = "Failed to retrieve the ticket count for this agent";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns one block of text per group the agent belongs to, each grouped under the agent's
        /// departments and counting the agent's own open tickets in that group.
        /// </summary>
        [WebMethod(Description = "Returns the number of active tickets per group for the specified agent")]
        public SettingsRequestResult GetGroupTicketInfo(string agentUsername, string agentPassword)
        {
            SettingsRequestResult result = new SettingsRequestResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            try
            {
                List<string> resultList = new List<string>();
                // The agent's open tickets, departments and groups are all fetched once, then
                // matched in memory.
                List<TicketEntity> openTickets = TicketEntity.GetOpenByUser(userID, 0, false);
                List<DepartmentEntity> agentDepartments = DepartmentCache.GetByUser(userID);
                List<GroupEntity> agentGroups = GroupCache.GetByUser(userID, false);

                // Departments form the outer loop, so results come out department by department; a
                // group whose department is not in the agent's department list gets no entry.
                foreach (DepartmentEntity d in agentDepartments)
                {
                    foreach (GroupEntity g in agentGroups)
                    {
                        if (g.DepartmentID == d.DepartmentID)
                        {
                            // Each entry is a block of CRLF-separated "Key=Value" lines ending
                            // with ActiveTickets and no trailing newline; with two open tickets in
                            // group 7 and none in group 9 of the same department, group 7 reports
                            // ActiveTickets=2 and group 9 reports ActiveTickets=0.
                            StringBuilder sb = new StringBuilder();
                            sb.AppendFormat("DepartmentID={0}\r\n", d.DepartmentID);
                            sb.AppendFormat("DepartmentName={0}\r\n", TranslationHelper.GetTranslation(d.DisplayName));
                            sb.AppendFormat("GroupID={0}\r\n", g.GroupID);
                            sb.AppendFormat("GroupName={0}\r\n", TranslationHelper.GetTranslation(g.GroupName));

                            int activeCount = 0;
                            // Only the agent's own open tickets are counted, not every ticket in
                            // the group; a null list here throws and ends in the catch, unlike
                            // GetTicketCount.
                            foreach (TicketEntity ticket in openTickets)
                            {
                                if (ticket.GroupID == g.GroupID)
                                    activeCount++;
                            }

                            sb.AppendFormat("ActiveTickets={0}", activeCount);
                            resultList.Add(sb.ToString());
                        }
                    }
                }
                result.RequestResults = resultList.ToArray();
            }
            catch
            {
                result.ResultCode = -2;
                result.Message = "Failed to retrieve the ticket information for this agent";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Adds a message to an existing ticket, updating the reply counters and idle time, then
        /// makes sure the ticket has an assigned agent.
        /// </summary>
        [WebMethod(Description = "Adds a new message to the ticket specified")]
        public GenericResult AddMessageToTicket(string agentUsername, string agentPassword, string ticketNumber, string fromAddress, string toAddress, string ccAddress, string subject, string body, bool isHtml, bool toCustomer, bool sendEmail)
        {
            GenericResult result = new GenericResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            try
            {
                TicketDebugLog.Append("WebService AddMessageToTicket() called for ticket number {0}", ticketNumber);
                TicketEntity ticket = TicketEntity.GetByTicketNumber(ticketNumber);

                // The body forms follow the same rule as ticket creation: one form is derived from
                // the other depending on isHtml.
                TicketMessageEntity tm = new TicketMessageEntity()
                {
                    DateReceivedUTC = DateTime.UtcNow,
                    Subject = subject,
                    BodyHtml = isHtml ? body : body.Replace("\r\n", "<br>\r\n"),
                    BodyText = isHtml ? HtmlConverter.HtmlToPlainText(body) : body,
                    ToCustomer = toCustomer,
                    TicketID = ticket.TicketID,
                    UserID_From = userID,
                    ToAddress = toAddress,
                    FromAddress = fromAddress,
                    CcAddresses = ccAddress
                };
                // toCustomer decides which counter moves: messages to the customer raise
                // ReplyCountOut, while all others raise ReplyCountIn.
                if (toCustomer)
                    ticket.ReplyCountOut += 1;
                else
                    ticket.ReplyCountIn += 1;
                // A new message restarts the ticket's idle clock.
                ticket.IdleStartTimeUTC = DateTime.UtcNow;
                ticket.Save(userID, InterfaceUsedTypes.WebService);
                // As elsewhere, the message's Save replaces the local ticket instance, and the
                // unindex and assignment steps act on the instance it returned.
                tm.Save(userID, InterfaceUsedTypes.WebService, out ticket);
                ticket.SetToUnindexed();
                // Called after the saves, so assignment works with the ticket as it now stands.
                TicketHandling.EnsureTicketAssigned(ticket, null);
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to add the message to ticket number '" + ticketNumber + "'", true);
                result.ResultCode = -2;
                result.Message = "Failed to add the message to ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Lists every custom field value stored on the ticket as "DisplayName=value", in the order
        /// the stored values come back.
        /// </summary>
        [WebMethod(Description = "Returns a list of all custom field properties and values for the specified ticket")]
        public SettingsRequestResult GetTicketCustomFieldsList(string agentUsername, string agentPassword, string ticketNumber)
        {
            SettingsRequestResult result = new SettingsRequestResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            try
            {
                List<string> resultList = new List<string>();
                // Field definitions are indexed by CustomFieldID, so each stored value can be
                // matched to its field's display name.
                Dictionary<int, FieldControl> cdfList = GetFieldControls();
                TicketEntity ticket = TicketEntity.GetByTicketNumber(ticketNumber);
                List<CustomDataFieldInTicketEntity> cdfitList = CustomDataFieldInTicketEntity.GetByTicketID(ticket.TicketID);
                foreach (CustomDataFieldInTicketEntity cdfit in cdfitList)
                {
                    FieldControl fieldControl;
                    // Stored values whose field ID has no definition are skipped rather than
                    // reported.
                    if (cdfList.TryGetValue(cdfit.CustomFieldID, out fieldControl) && fieldControl != null)
                        resultList.Add(fieldControl.Field.DisplayName + "=" + cdfit.DataContent);
                }
                result.RequestResults = resultList.ToArray();
            }
            catch (Exception)
            {
                result.ResultCode = -2;
                result.Message = "Failed to get the custom fields list for ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Works like GetTicketCustomFieldsList, but keeps only fields whose display name is in
        /// requestedValues.
        /// </summary>
        [WebMethod(Description = "Returns a list of custom field values from the list of properties provided for the specified ticket")]
        public SettingsRequestResult GetTicketCustomFields(string agentUsername, string agentPassword, string ticketNumber, string[] requestedValues)
        {
            SettingsRequestResult result = new SettingsRequestResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            try
            {
                List<string> resultList = new List<string>();
                // A null requestedValues makes the List constructor throw, which the catch turns
                // into -2.
                List<string> requestList = new List<string>(requestedValues);
                Dictionary<int, FieldControl> cdfList = GetFieldControls();
                TicketEntity ticket = TicketEntity.GetByTicketNumber(ticketNumber);
                List<CustomDataFieldInTicketEntity> cdfitList = CustomDataFieldInTicketEntity.GetByTicketID(ticket.TicketID);
                foreach (CustomDataFieldInTicketEntity cdfit in cdfitList)
                {
                    FieldControl fieldControl;
                    if (cdfList.TryGetValue(cdfit.CustomFieldID, out fieldControl) && fieldControl != null)
                    {
                        // List.Contains compares strings ordinally and case-sensitively, so
                        // "color" does not match a field named "Color"; names that match no stored
                        // value are left out, and a repeated name still gives one entry per stored
                        // value.
                        if (requestList.Contains(fieldControl.Field.DisplayName))
                            resultList.Add(fieldControl.Field.DisplayName + "=" + cdfit.DataContent);
                    }
                }
                result.RequestResults = resultList.ToArray();
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to get the requested custom fields for ticket number '" + ticketNumber + "'", true);
                result.ResultCode = -2;
                result.Message = "Failed to get the requested custom fields for ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Takes "name=value" strings and writes each value to the custom field with that
        /// translated display name, updating the ticket's existing value or creating a new one.
        /// </summary>
        [WebMethod(Description = "Sets the values of the provided custom field properties for the specified ticket")]
        public GenericResult SetTicketCustomFields(string agentUsername, string agentPassword, string ticketNumber, string[] customFieldValues)
        {
            GenericResult result = new GenericResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            TicketDebugLog.Append("WebService SetTicketCustomFields() called for ticket number {0}", ticketNumber);

            try
            {
                Dictionary<string, string> cdfUpdateList = new Dictionary<string, string>();
                foreach (string vals in customFieldValues)
                {
                    // The split happens at the first "=" only, so "Note=a=b" sets Note to "a=b";
                    // entries with no "=" are dropped, and when a name repeats, its last value
                    // wins.
                    string[] keyvals = vals.Split(new char[] { '=' }, 2);
                    if (keyvals.Length == 2)
                    {
                        cdfUpdateList[keyvals[0]] = keyvals[1];
                    }
                }
                // Field definitions come from the cache as a dictionary keyed by CustomFieldID, so
                // each stored value can be matched to its definition by ID.
                Dictionary<int, CustomDataFieldEntity> cdfList = CustomDataFieldCache.GetDictionary();
                TicketEntity ticket = TicketEntity.GetByTicketNumber(ticketNumber);
                List<CustomDataFieldInTicketEntity> cdfitList = CustomDataFieldInTicketEntity.GetByTicketID(ticket.TicketID);
                foreach (KeyValuePair<string, string> keyVal in cdfUpdateList)
                {
                    bool isUpdated = false;
                    // The first existing value on the ticket whose field's translated display name
                    // matches the key is updated and saved, and the search stops there.
                    foreach (CustomDataFieldInTicketEntity cdfit in cdfitList)
                    {
                        CustomDataFieldEntity cdf;
                        if (cdfList.TryGetValue(cdfit.CustomFieldID, out cdf) && cdf != null)
                        {
                            if (cdf.TranslatedDisplayName.EqualsInvariant(keyVal.Key))
                            {
                                cdfit.DataContent = keyVal.Value;
                                cdfit.Save();
                                isUpdated = true;
                                break;
                            }
                        }
                    }

                    // With no existing value, a new record is created for the first field
                    // definition whose name matches; a name that matches no field is ignored, and
                    // the call still reports success.
                    if (!isUpdated)
                    {
                        foreach (CustomDataFieldEntity cdf in cdfList.Values)
                        {
                            if (cdf.TranslatedDisplayName.EqualsInvariant(keyVal.Key))
                            {
                                CustomDataFieldInTicketEntity cdfit = new CustomDataFieldInTicketEntity();
                                cdfit.TicketID = ticket.TicketID;
                                cdfit.CustomFieldID = cdf.CustomFieldID;
                                cdfit.DataContent = keyVal.Value;
                                cdfit.Save();
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to set the custom fields for ticket number '" + ticketNumber + "'", true);
                result.ResultCode = -2;
                result.Message = "Failed to set the custom fields for ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns a fixed set of "name=value" strings built from the ticket and from the message
        /// at index 0 of its message list, using the same lowercase names that GetTicketProperties
        /// and SetTicketProperties accept.
        /// </summary>
        [WebMethod(Description = "Returns a list of all properties for the specified ticket")]
        public SettingsRequestResult GetTicketPropertiesList(string agentUsername, string agentPassword, string ticketNumber)
        {
            SettingsRequestResult result = new SettingsRequestResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            try
            {
                List<string> resultList = new List<string>();
                TicketEntity ticket = TicketEntity.GetByTicketNumber(ticketNumber);
                // A ticket with no messages makes the [0] index throw, so the whole call returns
                // -2 and no properties at all.
                TicketMessageEntity tm = TicketMessageEntity.GetByTicketID(ticket.TicketID)[0];

                resultList.Add("bodycontent=" + tm.BodyContent);
                resultList.Add("bodycontentraw=" + tm.BodyContentRaw);
                resultList.Add("bodyhtml=" + tm.BodyHtml);
                resultList.Add("ccaddress=" + tm.CcAddresses);
                resultList.Add("customeremailaddress=" + ticket.CustomerEmailAddress);
                // Dates are written as the server's short date and short time, so seconds are
                // dropped and the format follows the server's culture.
                resultList.Add("datedeletedutc=" + ticket.DateDeletedUTC.ToShortDateString() + " " + ticket.DateDeletedUTC.ToShortTimeString());
                resultList.Add("dateopenedutc=" + ticket.DateOpenedUTC.ToShortDateString() + " " + ticket.DateOpenedUTC.ToShortTimeString());
                resultList.Add("datereceivedutc=" + tm.DateReceivedUTC.ToShortDateString() + " " + tm.DateReceivedUTC.ToShortTimeString());
                resultList.Add("departmentid=" + ticket.DepartmentID);
                resultList.Add("fileidrawcontent=" + tm.FileIDRawContent);
                resultList.Add("fromaddress=" + tm.FromAddress);
                resultList.Add("groupid=" + ticket.GroupID);
                resultList.Add("idlestarttimeutc=" + ticket.IdleStartTimeUTC.ToShortDateString() + " " + ticket.IdleStartTimeUTC.ToShortTimeString());
                // Booleans are written through their default string form, "True" or "False", which
                // bool.TryParse in SetTicketProperties reads back.
                resultList.Add("isdeleted=" + ticket.IsDeleted);
                resultList.Add("isindexed=" + ticket.IsIndexed);
                resultList.Add("ispinnedtoagent=" + ticket.IsPinnedToAgent);
                resultList.Add("isspam=" + ticket.IsSpam);
                resultList.Add("pinimage=" + ticket.PinImage);
                resultList.Add("replycountin=" + ticket.ReplyCountIn);
                resultList.Add("replycountout=" + ticket.ReplyCountOut);
                resultList.Add("subject=" + ticket.Subject);
                resultList.Add("ticketid=" + ticket.TicketID);
                resultList.Add("ticketnumber=" + ticket.TicketNumber);
                resultList.Add("ticketpriorityid=" + ticket.TicketPriorityID);
                resultList.Add("ticketstatusid=" + ticket.TicketStatusID);
                resultList.Add("toaddress=" + tm.ToAddress);
                resultList.Add("tocustomer=" + tm.ToCustomer);
                resultList.Add("userid=" + ticket.UserID);

                result.RequestResults = resultList.ToArray();
            }
            catch (Exception)
            {
                result.ResultCode = -2;
                result.Message = "Failed to get the ticket properties list for ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns only the properties named in requestedValues, in the order asked for, using the
        /// same keys and formats as GetTicketPropertiesList.
        /// </summary>
        [WebMethod(Description = "Returns a list of requested properties for the ticket specified")]
        public SettingsRequestResult GetTicketProperties(string agentUsername, string agentPassword, string ticketNumber, string[] requestedValues)
        {
            SettingsRequestResult result = new SettingsRequestResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            try
            {
                List<string> resultList = new List<string>();
                TicketEntity ticket = TicketEntity.GetByTicketNumber(ticketNumber);
                TicketMessageEntity tm = TicketMessageEntity.GetByTicketID(ticket.TicketID)[0];

                foreach (string property in requestedValues)
                {
                    // Names are compared in lower case, so "TicketID" and "ticketid" both match;
                    // unknown names are skipped, repeated names give repeated entries, and a null
                    // entry throws, which ends in -2.
                    switch (property.ToLowerInvariant())
                    {
                        case "bodycontent":
                            resultList.Add("bodycontent=" + tm.BodyContent); break;
                        case "bodycontentraw":
                            resultList.Add("bodycontentraw=" + tm.BodyContentRaw); break;
                        case "bodyhtml":
                            resultList.Add("bodyhtml=" + tm.BodyHtml); break;
                        case "ccaddress":
                            resultList.Add("ccaddress=" + tm.CcAddresses); break;
                        case "customeremailaddress":
                            resultList.Add("customeremailaddress=" + ticket.CustomerEmailAddress); break;
                        case "datedeletedutc":
                            resultList.Add("datedeletedutc=" + ticket.DateDeletedUTC.ToShortDateString() + " " + ticket.DateDeletedUTC.ToShortTimeString()); break;
                        case "dateopenedutc":
                            resultList.Add("dateopenedutc=" + ticket.DateOpenedUTC.ToShortDateString() + " " + ticket.DateOpenedUTC.ToShortTimeString()); break;
                        case "datereceivedutc":
                            resultList.Add("datereceivedutc=" + tm.DateReceivedUTC.ToShortDateString() + " " + tm.DateReceivedUTC.ToShortTimeString()); break;
                        case "departmentid":
                            resultList.Add("departmentid=" + ticket.DepartmentID); break;
                        case "fileidrawcontent":
                            resultList.Add("fileidrawcontent=" + tm.FileIDRawContent); break;
                        case "fromaddress":
                            resultList.Add("fromaddress=" + tm.FromAddress); break;
                        case "groupid":
                            resultList.Add("groupid=" + ticket.GroupID); break;
                        case "idlestarttimeutc":
                            resultList.Add("idlestarttimeutc=" + ticket.IdleStartTimeUTC.ToShortDateString() + " " + ticket.IdleStartTimeUTC.ToShortTimeString()); break;
                        case "isdeleted":
                            resultList.Add("isdeleted=" + ticket.IsDeleted); break;
                        case "isindexed":
                            resultList.Add("isindexed=" + ticket.IsIndexed); break;
                        case "ispinnedtoagent":
                            resultList.Add("ispinnedtoagent=" + ticket.IsPinnedToAgent); break;
                        case "isspam":
                            resultList.Add("isspam=" + ticket.IsSpam); break;
                        case "pinimage":
                            resultList.Add("pinimage=" + ticket.PinImage); break;
                        case "replycountin":
                            resultList.Add("replycountin=" + ticket.ReplyCountIn); break;
                        case "replycountout":
                            resultList.Add("replycountout=" + ticket.ReplyCountOut); break;
                        case "subject":
                            resultList.Add("subject=" + ticket.Subject); break;
                        case "ticketid":
                            resultList.Add("ticketid=" + ticket.TicketID); break;
                        case "ticketnumber":
                            resultList.Add("ticketnumber=" + ticket.TicketNumber); break;
                        case "ticketpriorityid":
                            resultList.Add("ticketpriorityid=" + ticket.TicketPriorityID); break;
                        case "ticketstatusid":
                            resultList.Add("ticketstatusid=" + ticket.TicketStatusID); break;
                        case "toaddress":
                            resultList.Add("toaddress=" + tm.ToAddress); break;
                        case "tocustomer":
                            resultList.Add("tocustomer=" + tm.ToCustomer); break;
                        case "userid":
                            resultList.Add("userid=" + ticket.UserID); break;
                    }
                }

                result.RequestResults = resultList.ToArray();
            }
            catch (Exception)
            {
                result.ResultCode = -2;
                result.Message = "Failed to get the requested properties for ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Applies "name=value" pairs to the ticket and to the message at index 0 of its message
        /// list; bodycontent, bodycontentraw, pinimage, ticketid and ticketnumber can be read but
        /// have no case here.
        /// </summary>
        [WebMethod(Description = "Sets the provided property values of the specified ticket")]
        public GenericResult SetTicketProperties(string agentUsername, string agentPassword, string ticketNumber, string[] ticketPropertyValues)
        {
            GenericResult result = new GenericResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            TicketDebugLog.Append("WebService SetTicketProperties() called for ticket number {0}", ticketNumber);

            try
            {
                TicketEntity ticket = TicketEntity.GetByTicketNumber(ticketNumber);
                TicketMessageEntity tm = TicketMessageEntity.GetByTicketID(ticket.TicketID)[0];
                foreach (string keyValPair in ticketPropertyValues)
                {
                    string propertyName = "";
                    string propertyValue = "";
                    // The split happens at the first "=" only; a pair with no "=" leaves the name
                    // empty, which matches no case, but the save below still runs for it.
                    string[] splitVal = keyValPair.Split(new char[] { '=' }, 2);
                    if (splitVal.Length == 2)
                    {
                        propertyName = splitVal[0];
                        propertyValue = splitVal[1];
                    }
                    switch (propertyName.ToLowerInvariant())
                    {
                        case "bodyhtml":
                            tm.BodyHtml = propertyValue;
                            break;
                        case "ccaddress":
                            tm.CcAddresses = propertyValue;
                            break;
                        case "customeremailaddress":
                            ticket.CustomerEmailAddress = propertyValue;
                            break;
                        case "datedeletedutc":
                            DateTime dateDeletedUTC;
                            // A date that fails to parse changes nothing, and DateTime.MinValue
                            // means keep the current value; the short date-and-time form that the
                            // getters return parses back here, but without its seconds.
                            if (DateTime.TryParse(propertyValue, out dateDeletedUTC))
                                ticket.DateDeletedUTC = (dateDeletedUTC == DateTime.MinValue ? ticket.DateDeletedUTC : dateDeletedUTC);
                            break;
                        case "dateopenedutc":
                            DateTime dateOpenedUTC;
                            if (DateTime.TryParse(propertyValue, out dateOpenedUTC))
                                ticket.DateOpenedUTC = (dateOpenedUTC == DateTime.MinValue ? ticket.DateOpenedUTC : dateOpenedUTC);
                            break;
                        case "datereceivedutc":
                            DateTime dateReceivedUTC;
                            if (DateTime.TryParse(propertyValue, out dateReceivedUTC))
                                tm.DateReceivedUTC = (dateReceivedUTC == DateTime.MinValue ? tm.DateReceivedUTC : dateReceivedUTC);
                            break;
                        case "departmentid":
                            int departmentID;
                            // For integer properties, -1 means keep the current value and text
                            // that is not a number changes nothing; this holds for every integer
                            // case below.
                            if (int.TryParse(propertyValue, out departmentID))
                                ticket.DepartmentID = (departmentID == -1 ? ticket.DepartmentID : departmentID);
                            break;
                        case "fileidrawcontent":
                            int fileIDRawContent;
                            if (int.TryParse(propertyValue, out fileIDRawContent))
                                tm.FileIDRawContent = (fileIDRawContent == -1 ? tm.FileIDRawContent : fileIDRawContent);
                            break;
                        case "fromaddress":
                            tm.FromAddress = propertyValue;
                            break;
                        case "groupid":
                            int groupID;
                            if (int.TryParse(propertyValue, out groupID))
                                ticket.GroupID = (groupID == -1 ? ticket.GroupID : groupID);
                            break;
                        case "idlestarttimeutc":
                            DateTime dateIdleStartUTC;
                            if (DateTime.TryParse(propertyValue, out dateIdleStartUTC))
                                ticket.IdleStartTimeUTC = (dateIdleStartUTC == DateTime.MinValue ? ticket.IdleStartTimeUTC : dateIdleStartUTC);
                            break;
                        case "isdeleted":
                            bool isDeleted;
                            // Boolean properties accept only what bool.TryParse understands, such
                            // as "true" or "False"; anything else leaves the flag unchanged.
                            if (bool.TryParse(propertyValue, out isDeleted))
                                ticket.IsDeleted = isDeleted;
                            break;
                        case "isindexed":
                            bool isIndexed;
                            if (bool.TryParse(propertyValue, out isIndexed))
                                ticket.IsIndexed = isIndexed;
                            break;
                        case "ispinnedtoagent":
                            bool isPinnedToAgent;
                            if (bool.TryParse(propertyValue, out isPinnedToAgent))
                                ticket.IsPinnedToAgent = isPinnedToAgent;
                            break;
                        case "isspam":
                            bool isSpam;
                            if (bool.TryParse(propertyValue, out isSpam))
                                ticket.IsSpam = isSpam;
                            break;
                        case "replycountin":
                            int replyCountIn;
                            if (int.TryParse(propertyValue, out replyCountIn))
                                ticket.ReplyCountIn = (replyCountIn == -1 ? ticket.ReplyCountIn : replyCountIn);
                            break;
                        case "replycountout":
                            int replyCountOut;
                            if (int.TryParse(propertyValue, out replyCountOut))
                                ticket.ReplyCountOut = (replyCountOut == -1 ? ticket.ReplyCountOut : replyCountOut);
                            break;
                        case "subject":
                            ticket.Subject = propertyValue;
                            break;
                        case "ticketpriorityid":
                            int ticketPriorityID;
                            if (int.TryParse(propertyValue, out ticketPriorityID))
                                ticket.TicketPriorityID = (ticketPriorityID == -1 ? ticket.TicketPriorityID : ticketPriorityID);
                            break;
                        case "ticketstatusid":
                            int ticketStatusID;
                            if (int.TryParse(propertyValue, out ticketStatusID))
                            {
                                // A new status ID is applied only when it parses and is not -1,
                                // and the change is logged with the status's display name.
                                ticket.TicketStatusID = (ticketStatusID == -1 ? ticket.TicketStatusID : ticketStatusID);
                                TicketDebugLog.Append("Ticket status changed from web service - ticket number {0} - new status {1}", ticket.TicketNumber, TicketStatusCache.Get(ticket.TicketStatusID).DisplayName);
                            }
                            break;
                        case "toaddress":
                            tm.ToAddress = propertyValue;
                            break;
                        case "tocustomer":
                            bool isToCustomer;
                            if (bool.TryParse(propertyValue, out isToCustomer))
                                tm.ToCustomer = isToCustomer;
                            break;
                        case "userid":
                            int userIDAssigned;
                            if (int.TryParse(propertyValue, out userIDAssigned))
                                ticket.UserID = (userIDAssigned == -1 ? ticket.UserID : userIDAssigned);
                            break;
                    }

                    // Saving happens once per pair inside the loop, so pairs already applied stay
                    // saved if a later one throws; because the message's Save hands back a ticket,
                    // the next pair is applied to that returned instance.
                    ticket.Save(userID, InterfaceUsedTypes.WebService);
                    tm.Save(userID, InterfaceUsedTypes.WebService, out ticket);
                    ticket.SetToUnindexed();
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to set the ticket properties for ticket number '" + ticketNumber + "'", true);
                result.ResultCode = -2;
                result.Message = "Failed to set the ticket properties for ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Moves the ticket to targetGroupID, and to targetAgentID if given, optionally adds a
        /// transfer note and sets a new status, then forwards the ticket to its agent if the
        /// assignee changed.
        /// </summary>
        [WebMethod(Description = "Transfers the specified ticket to the group and agent provided (ticket will be placed in queue if an agent is not specified)")]
        public GenericResult TransferTicket(string agentUsername, string agentPassword, string ticketNumber, int targetGroupID, int targetAgentID, string transferComment, string ticketStatus)
        {
            GenericResult result = new GenericResult() { ResultCode = 0, Message = "", Result = true };

            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            TicketDebugLog.Append("WebService TransferTicket() called for ticket number {0}", ticketNumber);

            try
            {
                TicketEntity ticket = TicketEntity.GetByTicketNumber(ticketNumber);
                // The assignee before the transfer is kept so the forward to the agent below fires
                // only when the assignee actually changed.
                int oldAgentID = ticket.UserID;
                // The transfer note is added before the transfer itself, so it stays even if a
                // later step fails; a null transferComment throws at Trim and nothing is
                // transferred.
                if (transferComment.Trim() != "")
                    TicketHandling.AddComment(ticket.TicketID, userID, CommentTypeEntity.CommentTypes.TransferNote, transferComment);
                // If the target group is not in the cache and the lookup returns null, reading
                // DepartmentID throws and the call returns -2.
                GroupEntity targetGroup = GroupCache.Get(targetGroupID);

                TicketAssignments.TransferTicket(ticket, userID, targetGroup.DepartmentID, targetGroupID, targetAgentID, InterfaceUsedTypes.WebService, null);
                int intTicketStatus = -1;
                // A missing (null) status leaves the status alone, as an unknown one does.
                switch ((ticketStatus ?? "").ToLowerInvariant())
                {
                    case "open":
                        intTicketStatus = (int)TicketStatusEntity.TicketStatusTypes.Open;
                        break;
                    case "waiting":
                        intTicketStatus = (int)TicketStatusEntity.TicketStatusTypes.WaitingForCustomer;
                        break;
                    case "closed":
                        intTicketStatus = (int)TicketStatusEntity.TicketStatusTypes.Closed;
                        TicketDebugLog.Append("Ticket closed during web service transfer call - ticket number {0}", ticket.TicketNumber);
                        break;
                }

                // A status is written only when the text was recognised and differs from the
                // current one; the ticket is read again by ID first, so the change is applied to
                // the stored record as it stands after the transfer.
                if (intTicketStatus != -1 && ticket.TicketStatusID != intTicketStatus)
                {
                    ticket = TicketEntity.Get(ticket.TicketID);
                    ticket.TicketStatusID = intTicketStatus;
                    ticket.Save(userID, InterfaceUsedTypes.WebService);
                }
                // When no status change happened, ticket is still the instance passed to
                // TransferTicket, and its UserID is compared with the assignee captured before the
                // transfer.
                if (ticket.UserID != oldAgentID)
                    TicketHandling.SendForwardToAgent(ticket);
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to transfer ticket number '" + ticketNumber + "'", true);
                result.ResultCode = -2;
                result.Message = "Failed to transfer ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Builds a link to the portal's ticket page for the customer, using the brand's root URL
        /// when the ticket's department and brand are found.
        /// </summary>
        [WebMethod(Description = "Retrieves a URL to view the specified ticket through the portal interface")]
        public StringRequestResult GetTicketURL(string agentUsername, string agentPassword, string ticketNumber)
        {
            StringRequestResult result = new StringRequestResult() { ResultCode = 0, Message = "", Result = true };
            int userID;
            if (!UserVerification.VerifyUser(agentUsername, agentPassword, agentUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            try
            {
                TicketEntity ticketEntity = TicketEntity.GetByTicketNumber(ticketNumber);
                // A lookup that returns null is turned into an exception on purpose, so it reaches
                // the same -2 result as any other failure.
                if (ticketEntity != null)
                {
                    // Starts from the site's absolute root path and is replaced only when both the
                    // department and its brand are found in the caches.
                    string disclaimeraddress = WebPath.HttpAbsoluteRootPath;

                    DepartmentEntity department = DepartmentCache.Get(ticketEntity.DepartmentID);
                    if (department != null)
                    {
                        BrandEntity brand = BrandCache.Get(department.BrandID);
                        if (brand != null)
                        {
                            // The brand chooses among its root URLs through GetLongestRootUrl,
                            // given the configured absolute HTTP path.
                            disclaimeraddress = brand.GetLongestRootUrl(GlobalSettings.Settings.HttpAbsolutePath);
                        }
                    }

                    // Only the customer's email is URL-encoded; the ticket number and
                    // VerificationHash are placed in the query string as they are, and the hash
                    // goes in as the h parameter.
                    string url = WebPath.Combine(disclaimeraddress, string.Format(@"Main/frmTicket.aspx?ticketnumber={0}&email={1}&h={2}",
						ticketEntity.TicketNumber, System.Web.HttpUtility.UrlEncode(ticketEntity.CustomerEmailAddress), ticketEntity.VerificationHash));
					result.RequestResult = url;
                }
                else
                    throw new Exception();

            }
            catch (Exception)
            {
                result.ResultCode = -2;
                result.Message = "Failed to retrieve the status of ticket number '" + ticketNumber + "'";
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Builds a fresh FieldControl for every cached custom field definition on each call, keyed
        /// by CustomFieldID; if two definitions share an ID, the later one replaces the earlier.
        /// </summary>
        private Dictionary<int, FieldControl> GetFieldControls()
        {
            Dictionary<int, FieldControl> fieldControls = new Dictionary<int, FieldControl>();
            List<CustomDataFieldEntity> fields = CustomDataFieldCache.GetAll();
            foreach (CustomDataFieldEntity cdf in fields)
            {
                FieldControl fc = new FieldControl(cdf);
                fieldControls[cdf.CustomFieldID] = fc;
            }
            return fieldControls;
        }

        /// <summary>
        /// Stores a ticket comment by agentID, HTML-encoding the text unless IsHtml is set, so
        /// "a&lt;b" is saved as "a&amp;lt;b".
        /// </summary>
        private void AddNote(int agentID, int ticketID, string noteText, string messageType, bool IsHtml)
        {
            // New comments start with IsIndexed false and the current UTC time.
            TicketCommentEntity tce = new TicketCommentEntity()
            {
                UserID = agentID,
                CommentText = IsHtml ? noteText : System.Web.HttpUtility.HtmlEncode(noteText),
                DateEnteredUTC = DateTime.UtcNow,
                IsIndexed = false,
                TicketID = ticketID
            };

			// The type name is matched case-insensitively to Note, Resolution or TransferNote, and
			// anything else becomes Note; a null messageType throws here, before anything is
			// saved.
			switch (messageType.ToLowerInvariant())
			{
				case "note":
					tce.CommentTypeID = (int)CommentTypeEntity.CommentTypes.Note;
					break;
				case "resolution":
					tce.CommentTypeID = (int)CommentTypeEntity.CommentTypes.Resolution;
					break;
				case "transfernote":
					tce.CommentTypeID = (int)CommentTypeEntity.CommentTypes.TransferNote;
					break;
				default:
					tce.CommentTypeID = (int)CommentTypeEntity.CommentTypes.Note;
					break;
			}

            tce.Save(agentID);
        }

        #region Public Structures

        /// <summary>
        /// Result shape shared by all methods: ResultCode 0 is success, -2 a failure caught by the
        /// method, -3 a department without a front-line group, -4 an unknown department, -5 missing
        /// SMTP settings and -20 failed credentials; Result is false exactly when the code is not
        /// 0.
        /// </summary>
        public struct GenericResult
        {
            /// <summary>
            /// Empty on success, and a text for humans on failure; callers should branch on
            /// ResultCode rather than this text.
            /// </summary>
            public string Message;
            public bool Result;
            public int ResultCode;
        }

        public struct StringRequestResult
        {
            public string Message;
            /// <summary>
            /// Holds the ticket number, status word or URL on success, and stays null when the call
            /// fails.
            /// </summary>
            public string RequestResult;
            public bool Result;
            public int ResultCode;
        }

        public struct IntRequestResult
        {
            public string Message;
            /// <summary>
            /// Holds the count on success; on failure it keeps its default of 0, which is only told
            /// apart from a real zero by Result and ResultCode.
            /// </summary>
            public int RequestResult;
            public bool Result;
            public int ResultCode;
        }

        public struct SettingsRequestResult
        {
            public string Message;
            /// <summary>
            /// One entry per property, field or group block on success, and null when the call
            /// fails.
            /// </summary>
            public string[] RequestResults;
            public bool Result;
            public int ResultCode;
        }

        #endregion
    }
}
