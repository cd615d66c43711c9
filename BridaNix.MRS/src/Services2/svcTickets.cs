using System;
using System.Linq;
using System.Web.Services;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using BridaNix.Business.Tickets;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Services;
using EvbeDex.Common.ExtensionMethods;
using EvbeDex.Common.TimeZone;

namespace BridaNix.MRS.Services2
{
    public partial class svcTickets : System.Web.Services.WebService
    {

        /// <summary>
        /// Sets the provided property values of the specified ticket
        /// </summary>
        /// <param name="authUserName">The username for authentication</param>
        /// <param name="authPassword">The password for authentication</param>
        /// <param name="ticketNumber">The textual unique number associated to a ticket.</param>
        /// <param name="ticketPropertyValues">A list of &#39;key=value&#39; pairs of data to set.  Possible key names are: <ul><li>BodyContent</li><li>BodyContentRaw</li><li>BodyHTML</li><li>CCAddress</li><li>CustomerEmailAddress</li><li>DateDeletedUTC</li><li>DateOpenedUTC</li><li>DateReceivedUTC</li><li>DepartmentID</li><li>FileIDRawContent</li><li>FromAddress</li><li>GroupID</li><li>IdleStartTimeUTC</li><li>IsDeleted</li><li>IsIndexed</li><li>IsPinnedToAgent</li><li>IsSpam</li><li>PinImage</li><li>ReplyCountIn</li><li>ReplyCountOut</li><li>Subject</li><li>TicketID</li><li>TicketNumber</li><li>TicketPriorityID</li><li>TicketStatusID</li><li>ToAddress</li><li>ToCustomer</li><li>UserID</li></ul></param>
        /// <returns>A generic result type</returns>
        [WebMethod(Description = "Sets the provided property values of the specified ticket")]
        [WebMethodInput("ticketNumber", "The textual unique number associated to a ticket.")]
        [WebMethodInput("ticketPropertyValues", "A list of 'key=value' pairs of data to set.  Possible key names are: <ul><li>BodyContent</li><li>BodyContentRaw</li><li>BodyHTML</li><li>CCAddress</li><li>CustomerEmailAddress</li><li>DateDeletedUTC</li><li>DateOpenedUTC</li><li>DateReceivedUTC</li><li>DepartmentID</li><li>FileIDRawContent</li><li>FromAddress</li><li>GroupID</li><li>IdleStartTimeUTC</li><li>IsDeleted</li><li>IsIndexed</li><li>IsPinnedToAgent</li><li>IsSpam</li><li>PinImage</li><li>ReplyCountIn</li><li>ReplyCountOut</li><li>Subject</li><li>TicketID</li><li>TicketNumber</li><li>TicketPriorityID</li><li>TicketStatusID</li><li>ToAddress</li><li>ToCustomer</li><li>UserID</li></ul>")]
        public GenericResult SetTicketProperties(string authUserName, string authPassword, string ticketNumber, string[] ticketPropertyValues)
        {
            // Results start as success. Each failure path below overwrites all three fields.
            // Result code -20 means the credentials failed, and -2 means the operation itself
            // failed.
            GenericResult retResult = new GenericResult { ResultCode = 0, Message = "", Result = true };
            int mgtUserID;

            // The authenticating user name is also passed as the user being checked. Its ID comes
            // back in mgtUserID and is recorded as the actor on every save below.
            if (!UserVerification.VerifyUser(authUserName, authPassword, authUserName, out mgtUserID))
            {
                retResult.ResultCode = -20;
                retResult.Message    = "Invalid Permissions";
                retResult.Result     = false;
                return retResult;
            }

            TicketDebugLog.Append("WebService SetTicketProperties() called for ticket number {0}", ticketNumber);   

            try
            {
                TicketEntity     ticket   = TicketEntity.GetByTicketNumber(ticketNumber);
                // Only the first message returned for the ticket is edited, so message-level keys
                // such as BodyHtml or ToAddress change that one message. A ticket with no messages
                // makes the index throw, and the catch below reports it as result code -2.
                TicketMessageEntity message = TicketMessageEntity.GetByTicketID(ticket.TicketID)[0];

                foreach (string line in ticketPropertyValues)
                {
                    string propName = "";
                    string propValue = "";

                    // A line splits at its first '=' only, so "Subject=a=b" sets the subject to "a=b".
                    // "Subject" with no '=' gives one part; the name stays empty, no case matches,
                    // and the line still triggers the saves below.
                    string[] lineSplit = line.Split(new char[] { '=' }, 2);
                    if (lineSplit.Length == 2)
                    {
                        propName = lineSplit[0];
                        propValue = lineSplit[1];
                    }

                    // Key matching ignores case, so "BodyHTML" and "bodyhtml" reach the same case.
                    // Unknown keys are skipped without an error. Several keys listed in the
                    // service description have no case here and are ignored as well.
                    switch (propName.ToLowerInvariant())
                    {               
                        case "bodyhtml":
                            message.BodyHtml = propValue;
                            break;
                        case "ccaddress":
                            message.CcAddresses = propValue;
                            break;
                        case "customeremailaddress":
                            ticket.CustomerEmailAddress = propValue;
                            break;
                        case "datedeletedutc":
                            DateTime date;
                            // A value that fails to parse leaves the field unchanged.
                            // DateTime.MinValue acts as a "keep current value" sentinel rather
                            // than a date that gets stored. DateTime.TryParse uses the server's
                            // current culture, so the accepted date formats depend on the host.
                            if (DateTime.TryParse(propValue, out date))
                                ticket.DateDeletedUTC = date != DateTime.MinValue ? date : ticket.DateDeletedUTC;
                            break;
                        case "dateopenedutc":
                            DateTime opened;
                            if (DateTime.TryParse(propValue, out opened))
                                ticket.DateOpenedUTC = opened != DateTime.MinValue ? opened : ticket.DateOpenedUTC;
                            break;
                        case "datereceivedutc":
                            DateTime received;
                            if (DateTime.TryParse(propValue, out received))
                                message.DateReceivedUTC = received != DateTime.MinValue ? received : message.DateReceivedUTC;
                            break;
                        case "departmentid":
                            int departmentID;
                            // For every numeric key, -1 means "keep the current value", and
                            // unparsable text is ignored. Any other integer, including 0 or other
                            // negatives, is stored without checking that it refers to an existing
                            // department.
                            if (int.TryParse(propValue, out departmentID))
                                ticket.DepartmentID = departmentID != -1 ? departmentID : ticket.DepartmentID;
                            break;
                        case "fileidrawcontent":
                            int fileID;
                            if (int.TryParse(propValue, out fileID))
                                message.FileIDRawContent = fileID != -1 ? fileID : message.FileIDRawContent;
                            break;
                        case "fromaddress":
                            message.FromAddress = propValue;
                            break;
                        case "groupid":
                            int groupID;
                            if (int.TryParse(propValue, out groupID))
                                ticket.GroupID = groupID != -1 ? groupID : ticket.GroupID;
                            break;
                        case "idlestarttimeutc":
                            DateTime idleStartUTC;
                            if (DateTime.TryParse(propValue, out idleStartUTC))
                                ticket.IdleStartTimeUTC = idleStartUTC != DateTime.MinValue ? idleStartUTC : ticket.IdleStartTimeUTC;
                            break;
                        case "isdeleted":
                            bool deleted;
                            // bool.TryParse accepts only "true" or "false" in any casing, with
                            // surrounding whitespace allowed. Values such as "1" or "yes" leave
                            // the flag unchanged.
                            if (bool.TryParse(propValue, out deleted))
                                ticket.IsDeleted = deleted;
                            break;
                        case "isindexed":
                            bool indexed;
                            if (bool.TryParse(propValue, out indexed))
                                ticket.IsIndexed = indexed;
                            break;
                        case "ispinnedtoagent":
                            bool pinned;
                            if (bool.TryParse(propValue, out pinned))
                                ticket.IsPinnedToAgent = pinned;
                            break;
                        case "isspam":
                            bool spam;
                            if (bool.TryParse(propValue, out spam))
                                ticket.IsSpam = spam;
                            break;
                        case "replycountin":
                            int replyCountIn;
                            if (int.TryParse(propValue, out replyCountIn))
                                ticket.ReplyCountIn = replyCountIn != -1 ? replyCountIn : ticket.ReplyCountIn;
                            break;
                        case "replycountout":
                            int replyCountOut;
                            if (int.TryParse(propValue, out replyCountOut))
                                ticket.ReplyCountOut = replyCountOut != -1 ? replyCountOut : ticket.ReplyCountOut;
                            break;
                        case "subject":
                            ticket.Subject = propValue;
                            break;
                        case "ticketpriorityid":
                            int priorityID;
                            if (int.TryParse(propValue, out priorityID))
                                ticket.TicketPriorityID = priorityID != -1 ? priorityID : ticket.TicketPriorityID;
                            break;
                        case "ticketstatusid":
                            int statusID;
                            if (int.TryParse(propValue, out statusID))
                            {
                                ticket.TicketStatusID = statusID != -1 ? statusID : ticket.TicketStatusID;
                                // The status logged is the ticket's status after the change, so -1
                                // logs the kept status. If the cache returns nothing for that ID,
                                // reading DisplayName throws and the whole call fails with -2.
                                // Any changes already saved by earlier lines are kept.
                                TicketDebugLog.Append("Ticket status changed from web service - ticket number {0} - new status {1}", ticket.TicketNumber, BridaNix.Data.Caching.TicketStatusCache.Get(ticket.TicketStatusID).DisplayName);
                            }
                            break;
                        case "toaddress":
                            message.ToAddress = propValue;
                            break;
                        case "tocustomer":
                            bool toCustomer;
                            if (bool.TryParse(propValue, out toCustomer))
                                message.ToCustomer = toCustomer;
                            break;
                        case "userid":
                            int userID;
                            if (int.TryParse(propValue, out userID))
                                ticket.UserID = userID != -1 ? userID : ticket.UserID;
                            break;
                    }

                    // The saves run once per key/value line, not once after the loop. Ten property
                    // lines cause ten ticket saves, ten message saves and ten unindex calls. Each
                    // save persists every change applied so far in this call.
                    ticket.Save(mgtUserID, InterfaceUsedTypes.WebService);
                    // The ticket is passed by ref, so this save may replace the local ticket
                    // reference. Later lines in the loop then edit whatever instance this call
                    // leaves behind.
                    message.Save(mgtUserID, InterfaceUsedTypes.WebService, out ticket);
                    // Each write marks the ticket unindexed so its stored content is indexed again
                    // from the new values.
                    ticket.SetToUnindexed();
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to set the ticket properties for ticket number '" + ticketNumber + "'");
                retResult.ResultCode = -2;
                retResult.Message    = "Failed to set the ticket properties for ticket number '" + ticketNumber + "'";
                retResult.Result     = false;
            }

            return retResult;
        }

        /// <summary>
        /// Transfers the specified ticket to the group and agent provided (ticket will be placed in queue if an agent is not specified)
        /// </summary>
        /// <param name="authUserName">The username for authentication</param>
        /// <param name="authPassword">The password for authentication</param>
        /// <param name="ticketNumber">The textual unique number associated to a ticket.</param>
        /// <param name="targetGroupID">The numeric ID of the group to transfer to.</param>
        /// <param name="targetAgentID">The numeric ID of the user to transfer to.</param>
        /// <param name="transferComment">If specified, adds a transfer note to the ticket.</param>
        /// <param name="ticketStatus">The new status for the ticket.  Possible values are: <ul><li>Open</li><li>Waiting</li><li>Closed</li></ul></param>
        /// <returns>A generic result type</returns>
        [WebMethod(Description = "Transfers the specified ticket to the group and agent provided (ticket will be placed in queue if an agent is not specified)")]
        [WebMethodInput("ticketNumber", "The textual unique number associated to a ticket.")]
        [WebMethodInput("targetGroupID", "The numeric ID of the group to transfer to.")]
        [WebMethodInput("targetAgentID", "The numeric ID of the user to transfer to.")]
        [WebMethodInput("transferComment", "If specified, adds a transfer note to the ticket.")]
        [WebMethodInput("ticketStatus", "The new status for the ticket.  Possible values are: <ul><li>Open</li><li>Waiting</li><li>Closed</li></ul>")]
        public GenericResult TransferTicket(string authUserName, string authPassword, string ticketNumber, int targetGroupID, int targetAgentID, string transferComment, string ticketStatus)
        {
            GenericResult retResult = new GenericResult { ResultCode = 0, Message = "", Result = true };
            int mgtUserID;

            if (!UserVerification.VerifyUser(authUserName, authPassword, authUserName, out mgtUserID))
            {
                retResult.ResultCode = -20;
                retResult.Message    = "Invalid Permissions";
                retResult.Result     = false;
                return retResult;
            }
            TicketDebugLog.Append("WebService TransferTicket() called for ticket number {0}", ticketNumber);   

            try
            {
                // Get the ticket
                TicketEntity ticket        = TicketEntity.GetByTicketNumber(ticketNumber);
                // The agent is captured before the transfer, so a change of agent can be detected
                // afterwards and the new agent notified.
                int originalTicketAgentID = ticket.UserID;

                //Add the note
                if (transferComment.Trim() != "")
                    TicketHandling.AddComment(ticket.TicketID, mgtUserID, CommentTypeEntity.CommentTypes.Note, transferComment);

                //Update the ticket
                GroupEntity targetGroup = BridaNix.Data.Caching.GroupCache.Get(targetGroupID);

                TicketAssignments.TransferTicket(ticket, mgtUserID, targetGroup.DepartmentID, targetGroupID, targetAgentID, InterfaceUsedTypes.WebService, null);

                int toTicketStatusID = -1;
                // Status names are matched ignoring case, and "active" is accepted as a synonym
                // for "open". Any other value, including an empty string or none (null), leaves
                // the status alone.
                switch ((ticketStatus ?? "").ToLowerInvariant())
                {
                    case "active":
                        toTicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open;
                        break;
                    case "open":
                        toTicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open;
                        break;
                    case "waiting":
                        toTicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.WaitingForCustomer;
                        break;
                    case "closed":
                        toTicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Closed;
                        TicketDebugLog.Append("Ticket closed during web service transfer call - ticket number {0}", ticket.TicketNumber);
                        break;
                }

                if (toTicketStatusID != -1 && ticket.TicketStatusID != toTicketStatusID)
                {
                    // The ticket is reloaded first, so the status save starts from the state the
                    // transfer wrote instead of overwriting it with the stale instance loaded
                    // earlier.
                    ticket = TicketEntity.Get(ticket.TicketID);
                    ticket.TicketStatusID = toTicketStatusID;
                    ticket.Save(mgtUserID, InterfaceUsedTypes.WebService);
                }

                // If the agent has changed, send a forward to the new agent
                if (ticket.UserID != originalTicketAgentID)
                {
                    TicketHandling.SendForwardToAgent(ticket);
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to transfer ticket number '" + ticketNumber + "'");
                retResult.ResultCode = -2;
                retResult.Message    = "Failed to transfer ticket number '" + ticketNumber + "'";
                retResult.Result     = false;
            }

            return retResult;
        }


        /// <summary>
        /// Transfers the specified ticket to the group and agent provided in another instance of BridaNix (ticket will be placed in queue if an agent is not specified).
        /// </summary>
        /// <param name="authUserName">The username for authentication</param>
        /// <param name="authPassword">The password for authentication</param>
        /// <param name="ticketNumber">The textual unique number associated to a ticket.</param>
        /// <param name="transferServerID">The numeric ID of the server to transfer to.</param>
        /// <param name="targetDepartmentID">The numeric ID of the department to transfer to.  This is the department ID that exists in the other installation’s database and not the local database.</param>
        /// <param name="targetDepartmentName">The ticket’s new department display name in the installation you are transferring to. This is the department display name that exists in the other installation’s database and not the local database.</param>
        /// <param name="targetGroupID">The numeric ID of the group to transfer to.  This is the group ID that exists in the other installation’s database and not the local database</param>
        /// <param name="targetGroupName">The ticket’s new group display name in the installation you are transferring to. This is the group display name that exists in the other installation’s database and not the local database.</param>
        /// <param name="targetAgentID">The numeric ID of the user to transfer to.  This is the agent ID that exists in the other installation’s database and not the local database.</param>
        /// <param name="targetUserName">The ticket’s new agent username in the installation you are transferring to. This is the user name that exists in the other installation’s database and not the local database.</param>
        /// <param name="transferComment">If specified, adds a transfer note to the ticket.</param>
        /// <param name="ticketStatus">The new status for the ticket.  Possible values are: <ul><li>Open</li><li>Waiting</li><li>Closed</li></ul></param>
        /// <returns>A generic result type</returns>
        [WebMethod(Description = "Transfers the specified ticket to the group and agent provided in another instance of BridaNix (ticket will be placed in queue if an agent is not specified).")]
        [WebMethodInput("ticketNumber", "The textual unique number associated to a ticket.")]
        [WebMethodInput("transferServerID", "The numeric ID of the server to transfer to.")]
        [WebMethodInput("targetDepartmentID", "The numeric ID of the department to transfer to.  This is the department ID that exists in the other installation’s database and not the local database.")]
        [WebMethodInput("targetDepartmentName", "The ticket’s new department display name in the installation you are transferring to. This is the department display name that exists in the other installation’s database and not the local database.")]
        [WebMethodInput("targetGroupID", "The numeric ID of the group to transfer to.  This is the group ID that exists in the other installation’s database and not the local database")]
        [WebMethodInput("targetGroupName", "The ticket’s new group display name in the installation you are transferring to. This is the group display name that exists in the other installation’s database and not the local database.")]
        [WebMethodInput("targetAgentID", "The numeric ID of the user to transfer to.  This is the agent ID that exists in the other installation’s database and not the local database.")]
        [WebMethodInput("targetUserName", "The ticket’s new agent username in the installation you are transferring to. This is the user name that exists in the other installation’s database and not the local database.")]
        [WebMethodInput("transferComment", "If specified, adds a transfer note to the ticket.")]
        [WebMethodInput("ticketStatus", "The new status for the ticket.  Possible values are: <ul><li>Open</li><li>Waiting</li><li>Closed</li></ul>")]
        public GenericResult TransferTicketToInstance(string authUserName, string authPassword, string ticketNumber, int transferServerID, int targetDepartmentID, string targetDepartmentName, int targetGroupID, string targetGroupName, int targetAgentID, string targetUserName, string transferComment, string ticketStatus)
        {
            GenericResult retResult = new GenericResult { ResultCode = 0, Message = "", Result = true };
            int mgtUserID;

            if (!UserVerification.VerifyUser(authUserName, authPassword, authUserName, out mgtUserID))
            {
                retResult.ResultCode = -20;
                retResult.Message    = "Invalid Permissions";
                retResult.Result     = false;
                return retResult;
            }
            TicketDebugLog.Append("WebService TransferTicketToInstance() called for ticket number {0}", ticketNumber);

            try
            {
                // The caller's user record supplies the time zone passed to the transfer thread. A
                // missing record returns -2 before anything is changed.
                UserEntity adminUser = BridaNix.Data.Caching.UserCache.GetByUserID(mgtUserID);
                if (adminUser == null)
                {
                    retResult.ResultCode = -2;
                    retResult.Message    = "Failed to retrieve the administrative user for this web service call";
                    retResult.Result     = false;
                    return retResult;
                }

                // Get the ticket
                TicketEntity ticket       = TicketEntity.GetByTicketNumber(ticketNumber);

                TransferServerEntity transferServer = TransferServerEntity.Get(transferServerID);
                if (transferServer == null)
                {
                    retResult.ResultCode = -2;
                    retResult.Message = "Failed to retrieve the transfer server for this web service call";
                    retResult.Result = false;
                    return retResult;
                }

                int originalTicketStatus = ticket.TicketStatusID;
                // The ticket is moved to status 4 locally before the background transfer starts.
                // The original status is kept so the thread receives it. If the status change is
                // refused, nothing is transferred and the call reports -2.
                bool updateSuccess       = ticket.ChangeStatus(4, TicketEntity.StatusChangeType.Agent);
                if (updateSuccess)
                {
                    // This save is attributed to the management user, not the caller. The caller's
                    // ID goes to the thread as UserID.
                    ticket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.WebService);

                    int toTicketStatusID = -1;
                    // A missing (null) ticketStatus is taken as an unknown one, so the status is
                    // left to the target and the transfer still starts.
                    switch ((ticketStatus ?? "").ToLowerInvariant())
                    {
                        case "active":
                        case "open":
                            toTicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open;
                            break;
                        case "waiting":
                            toTicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.WaitingForCustomer;
                            break;
                        case "closed":
                            toTicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Closed;
                            TicketDebugLog.Append("Ticket closed during web service transfer call - ticket number {0}", ticket.TicketNumber);
                            break;
                    }

                    // The display name is "Department / Group" when both are given, for example
                    // "Sales / Tier 2". Otherwise it is whichever one is present, or NA when
                    // neither is given.
                    var groupName = GlobalStrings.NA;
                    if (!targetGroupName.IsNullOrEmpty() && !targetDepartmentName.IsNullOrEmpty())
                        groupName = string.Format("{0} / {1}", targetDepartmentName, targetGroupName);
                    else if (!targetDepartmentName.IsNullOrEmpty())
                        groupName = targetDepartmentName;
                    else if (!targetGroupName.IsNullOrEmpty())
                        groupName = targetGroupName;

                    EvbeDex.Common.TimeZone.TimeZoneInfo adminTimeZone = TimeZoneImporter.GetValidTimeZone(adminUser.TimeZone, false);
                    TransferTicketThread transferThread = new TransferTicketThread(transferServer, ticket, adminTimeZone, originalTicketStatus)
                    {
                        UserID = mgtUserID,
                        TransferNote = transferComment,
                        TargetDepartmentID = targetDepartmentID,
                        TargetGroupID = targetGroupID,
                        TargetGroupName = groupName ?? GlobalStrings.NA,
                        TargetAgentName = targetUserName ?? GlobalStrings.NA,
                        TargetUserID = targetAgentID,
                        TargetStatusID = toTicketStatusID,
                        TargetPriorityID = 0,
                        Pin = false
                    };

                    // The transfer runs on its own thread, so a success result only means it was
                    // started. Failures inside the thread never reach this call's result.
                    transferThread.Start();
                }
                else
                {
                    retResult.ResultCode = -2;
                    retResult.Message    = "Failed to transfer ticket number '" + ticketNumber + "'";
                    retResult.Result     = false;
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to transfer ticket number '" + ticketNumber + "'");
                retResult.ResultCode = -2;
                retResult.Message = "Failed to transfer ticket number '" + ticketNumber + "'";
                retResult.Result = false;
            }

            return retResult;
        }


        /// <summary>
        /// Retrieves a URL that can be used to direct users to view a ticket in 
        /// the portal.
        /// </summary>
        /// <param name="authUserName">The username for authentication</param>
        /// <param name="authPassword">The password for authentication</param>
        /// <param name="ticketNumber">The textual unique number associated to a ticket.</param>
        /// <returns>A string generic result type</returns>
        [WebMethod(Description="Retrieves a URL that can be used to direct users to view a ticket in the portal.")]
        [WebMethodInput("ticketNumber", "The textual unique number associated to a ticket.")]
        public StringRequestResult GetTicketURL(string authUserName, string authPassword, string ticketNumber)
        {
            StringRequestResult retResult = new StringRequestResult { ResultCode = 0, Message = "", Result = true };
            int mgtUserID;

            if (!UserVerification.VerifyUser(authUserName, authPassword, authUserName, out mgtUserID))
            {
                retResult.ResultCode = -20;
                retResult.Message    = "Invalid Permissions";
                retResult.Result     = false;
                return retResult;
            }

            try
            {
                TicketEntity ticket = TicketEntity.GetByTicketNumber(ticketNumber);
                // A missing ticket is turned into an exception so it takes the same -2 path as
                // lookup failures. That path reuses a "status" message even though this call
                // builds a URL.
                if (ticket != null)
                {
                    // The site root is the default. It is replaced by the brand's root URL only
                    // when both the department and its brand are found in the cache.
                    string webPath = EvbeDex.Web.WebPath.HttpAbsoluteRootPath;

                    DepartmentEntity department = BridaNix.Data.Caching.DepartmentCache.Get(ticket.DepartmentID);
                    if (department != null)
                    {
                        BrandEntity brand = BridaNix.Data.Caching.BrandCache.Get(department.BrandID);

                        if (brand != null)
                        {
                            webPath = brand.GetLongestRootUrl(GlobalSettings.Settings.HttpAbsolutePath);
                        }
                    }

                    // The customer email is URL-encoded because it can contain characters such as
                    // '+' or '@'. The ticket number and hash are inserted as they are.
                    retResult.RequestResult = EvbeDex.Web.WebPath.Combine(webPath,            string.Format("Main/frmTicket.aspx?ticketnumber={0}&email={1}&h={2}", ticket.TicketNumber, System.Web.HttpUtility.UrlEncode(ticket.CustomerEmailAddress), ticket.VerificationHash));
                }
                else
                {
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                retResult.ResultCode = -2;
                retResult.Message    = "Failed to retrieve the status of ticket number '" + ticketNumber + "'";
                retResult.Result     = false;
            }

            return retResult;
        }

        /// <summary>
        /// Appends data to an existing attachment.
        /// </summary>
        /// <param name="authUserName">The username for authentication</param>
        /// <param name="authPassword">The password for authentication</param>
        /// <param name="ticketAttachmentId">The numeric ID of the attachment to add to.</param>
        /// <param name="data">The bytes of data to add to the attachment.  If data is long, it may be necessary to call this function multiple times.</param>
        /// <returns>A generic result type</returns>
        [WebMethod(Description="Appends data to an existing attachment.")]
        [WebMethodInput("ticketAttachmentId", "The numeric ID of the attachment to add to.")]
        [WebMethodInput("data", "The bytes of data to add to the attachment.  If data is long, it may be necessary to call this function multiple times.")]
        public GenericResult AppendToTicketAttachment(string authUserName, string authPassword, int ticketAttachmentId, byte[] data)
        {
            GenericResult retResult = new GenericResult { ResultCode = 0, Message = "", Result = true };
            int mgtUserID;

            if (!UserVerification.VerifyUser(authUserName, authPassword, authUserName, out mgtUserID))
            {
                retResult.ResultCode = -20;
                retResult.Message    = "Invalid Permissions";
                retResult.Result     = false;
                return retResult;
            }

            try
            {
                // The data is appended to the file the attachment already uses on disk. Calling
                // this repeatedly with successive chunks builds up a large upload.
                TicketAttachmentEntity attachment = TicketAttachmentEntity.Get(ticketAttachmentId);
                // The attachment record itself is not updated by this call.
                using (System.IO.FileStream stream = new System.IO.FileStream(AttachmentStore.GetFullPhysicalPathCurrent(attachment), System.IO.FileMode.Append))
                    stream.Write(data, 0, data.Length);
            }
            catch (Exception ex)
            {
                retResult.Result = false;
                retResult.ResultCode = -2;
                // Unlike the other methods, the exception text is passed back to the caller here.
                retResult.Message = string.Format("Failed to append data to ticket attachment with id '{0}'. Error: {1}", ticketAttachmentId, ex.Message);
            }

            return retResult;
        }
    }
}
