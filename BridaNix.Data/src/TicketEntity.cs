using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using EvbeDex.Common.Text;
using BridaNix.Data.Events;
using System.Security.Cryptography;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.SpecialQueries;
using BridaNix.Data.Caching;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
    /// <summary>
    /// Ticket entity that adds save-time logging, count-cache upkeep, event firing, closure rules
    /// and ticket-number handling to the generated base.
    /// </summary>
    [Serializable]
    public class TicketEntity : TicketEntityBase
    {
        /// <summary>  Prototype for event tickets that changes state </summary>
        public delegate void TicketChangeDlg(TicketEntity ticket);
        /// <summary> Fired when a ticket status changes </summary>
        public static event TicketChangeDlg OnTicketChange;
        /// <summary> Types of actions on status changes </summary>
        public enum StatusChangeType
        {
            /// <summary>
            /// Closing checks only the fields that are visible to agents and required for an agent
            /// to close.
            /// </summary>
            Agent,
            /// <summary>
            /// Closing checks only the fields that are visible and required for users.
            /// </summary>
            User,
            /// <summary> A change the system makes itself: neither the agents' nor the users' required fields apply </summary>
            Machine,
        }
        /// <summary> Types of errors set by ChangeStatus() </summary>
        public enum StatusErrorType
        {
            /// <summary> No errors occured changing the status </summary>
            None,
            /// <summary> Agent did not specify the required custom fields that were needed to close the ticket </summary>
            CustomFieldsMissing,
            /// <summary> No resolutions were found that are required to close the ticket </summary>
            ResolutionsMissing,
        }

        /// <summary> Default constructor </summary>
        public TicketEntity()
        {
            //Defaults
            this.UserID = UserEntity.User_Queue;
            // New tickets start in the queue with the internal unassigned department and group
            // until they are routed.
            this.DepartmentID = DepartmentEntity.Department_InternalUnassigned;
            this.GroupID = GroupEntity.Group_InternalUnassigned;
        }

        /// <summary> Gets subject url-decoded. </summary>
        public string DecodedSubject { get { return EvbeDex.Common.Text.Encoder.DecodeHeaderString(this.Subject); } }
        /// <summary> Gets the from address url-decoded </summary>
        public string DecodedFrom { get { return EvbeDex.Common.Text.Encoder.DecodeHeaderString(this.CustomerEmailAddress); } }
        /// <summary> Gets the image used when displaying if a ticket is pinned. </summary>
        public string PinImage { get { return (!IsPinnedToAgent) ? "" : "Pinned.gif"; } }

        /// <summary> Old way of creating a verification hash for a ticket number. </summary>
        public string OldVerificationHash
        {
            get
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                // Unlike VerificationHash, the subject is not lowercased here, and the date text
                // comes from ToShortDateAndTimeString(false).
                byte[] dataToHash = System.Text.Encoding.UTF8.GetBytes(this.DateOpenedUTC.ToShortDateAndTimeString(false) + this.Subject);
                byte[] hashbytes = md5.ComputeHash(dataToHash);
                StringBuilder sBuilder = new StringBuilder();
                // Each of the 16 MD5 bytes becomes two uppercase hex digits, giving 32 characters.
                foreach (byte b in hashbytes)
                    sBuilder.AppendFormat("{0:X2}", b);
                return sBuilder.ToString();
            }
        }

        /// <summary> Gets a verification hash to append to a ticket number so the system can verify that it is a valid ticket number </summary>
        public string VerificationHash
        {
            get
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                // The hash input is DateOpenedUTC as "M/D/YYYY H:m:s" without zero padding,
                // followed by the subject, all lowercased, so subject case does not matter. For
                // example, 2020-03-05 07:08:09 becomes "3/5/2020 7:8:9". Any subject edit changes
                // the hash, and a null Subject throws.
                byte[] dataToHash = System.Text.Encoding.UTF8.GetBytes((this.DateOpenedUTC.Month + "/" + this.DateOpenedUTC.Day + "/" + this.DateOpenedUTC.Year + " " + this.DateOpenedUTC.Hour + ":" + this.DateOpenedUTC.Minute + ":" + this.DateOpenedUTC.Second).ToLowerInvariant() + this.Subject.ToLowerInvariant());
                byte[] hashbytes = md5.ComputeHash(dataToHash);
                StringBuilder sBuilder = new StringBuilder();
                foreach (byte b in hashbytes)
                    sBuilder.AppendFormat("{0:X2}", b);
                return sBuilder.ToString();
            }
        }

        /// <summary> Gets the name of the customer from the UserCache </summary>
        public string CustomerName
        {
            get
            {
                // Empty string when the customer is not in the cache.
                UserEntity customer = UserCache.GetByUserID( this.UserID_Customer );
                if(customer != null)
                    return customer.DisplayName;
                return String.Empty;
            }
        }
        /// <summary> Gets the username of the customer from the UserCache </summary>
        public string CustomerUsername
        {
            get
            {
                UserEntity customer = UserCache.GetByUserID(this.UserID_Customer);
                if (customer != null)
                    return customer.UserName;
                return String.Empty;
            }
        }
        /// <summary>
        /// Do not use. Use Save(int userDoingAction, InterfaceUsedTypes interfaceType) instead.
        /// </summary>
        [Obsolete("Use Save(int userDoingAction) instead", true)]
        public new void Save() { }
        /// <summary>
        /// Save the ticket object to the database, as an action made in the agent web interface
        /// </summary>
        /// <param name="userDoingAction">Specify the agent doing this action, or actionless user (0) for the queue agent.</param>
        public void Save(int userDoingAction)
        {
            // Agent web interface is assumed; use the two-argument overload for other interfaces.
            Save(userDoingAction, InterfaceUsedTypes.AgentWebInterface);
        }
        /// <summary>
        /// Save the ticket object to the database
        /// </summary>
        /// <param name="userDoingAction">Specify the agent doing this action, or actionless user (0) for the queue agent.</param>
        public void Save(int userDoingAction, InterfaceUsedTypes interfaceType)
        {
            //Check to see if any of the special properties ban on savability
            bool isToggleToOpenSignal = this.changeFlag_TicketStatusID;
            // The change flags are copied into locals before base.Save(), so every later step
            // works from what this call set out to change.
            bool isToggleToPinnedSignal = this.changeFlag_TicketPriorityID;
            bool isToggleToPinnedToAgentSignal = this.changeFlag_IsPinnedToAgent;
            bool isToggleToReadOrComposing = this.changeFlag_DepartmentID || this.changeFlag_GroupID || this.changeFlag_UserID;
            // A TicketID of 0 marks a ticket not yet stored. This save then logs Ticket_Created
            // and fires Ticket_Created instead of the per-field events.
            bool isToggleToUndeletedSignal = this.TicketID == 0;
            bool isToggleToHoldStartTimeSignals = this.changeFlag_IsDeleted && this.IsDeleted;

            //Get the current ticket in the database
            TicketEntity oldTicketInDB = null;
            // The stored row is read before base.Save() so the old priority and status written to
            // the event log come from the database, not from the values about to replace them.
            if (!isToggleToUndeletedSignal)
            {
                oldTicketInDB = Get(this.TicketID);
            }

            //Set hold start charge back counter
            if (this.changeFlag_UserID)
            {
                // Hold-start times are reset only when the assigned user really differs from the
                // stored row. Setting UserID to its current value leaves the timers running. The
                // queue user gets DateTime.MinValue, meaning no assignment is being timed.
                if (oldTicketInDB == null || oldTicketInDB.UserID != this.UserID)
                {
                    this.HoldStartAssignedUTC = this.UserID != UserEntity.User_Queue ? DateTime.UtcNow : DateTime.MinValue;
                    this.HoldStartPinnedUTC = DateTime.MinValue;
                    this.HoldStartComposeUTC = DateTime.MinValue;
                    this.HoldStartReadUTC = DateTime.MinValue;
                }
            }
            // This runs after the reassignment reset, so a save that both reassigns and pins keeps
            // a fresh pinned start time.
            if (isToggleToPinnedToAgentSignal && this.IsPinnedToAgent)
            {
                this.HoldStartPinnedUTC = DateTime.UtcNow;
            }

            // CustomerEmailAddress and Subject must not be null here, because .Length throws on
            // null. A subject longer than 1024 characters keeps only its first 1024.
            if (this.CustomerEmailAddress.Length > 1024)
                this.CustomerEmailAddress = this.CustomerEmailAddress.Substring(0, 255);
            if (this.Subject.Length > 1024)
                this.Subject = this.Subject.Substring(0, 1024);

            //Save first so system doesn't capture an inaccurate count
            base.Save();

            //Modify tikcet count cache values for department, user, group, queue counts
            if (userDoingAction == 0) { userDoingAction = UserEntity.User_Queue; }
            // The status ID must resolve in the cache, because the result is not null-checked.
            // Open, non-deleted tickets are added to or updated in the count cache, and their
            // department must resolve too. Closed or deleted tickets are removed, so they drop out
            // of the counts.
            TicketStatusEntity status = TicketStatusCache.Get(this.TicketStatusID);
            if (status.IsOpen && !IsDeleted)
            {
                int brandID = DepartmentCache.Get(DepartmentID).BrandID;
                TicketCountCache.Instance.UpdateTicket(TicketID, brandID, DepartmentID, GroupID, UserID, status.IsActive);
            }
            else
            {
                TicketCountCache.Instance.RemoveTicket(TicketID);
            }

            //Handle events
            if (isToggleToUndeletedSignal)
            {
                // By this point a userDoingAction of 0 has become the queue user, so the log
                // entries name that user.
                TicketEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Ticket_Created, this, userDoingAction, interfaceType);
            }
            else
            {
                if (isToggleToPinnedSignal)
                {
                    var log = TicketEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Ticket_PriorityChanged, this, userDoingAction, interfaceType);
                    // OldTicketPriorityID is filled only when a stored row was found. For a new
                    // ticket only the new value is logged.
                    if (oldTicketInDB != null)
                        log.OldTicketPriorityID = oldTicketInDB.TicketPriorityID;
                    log.TicketPriorityID = this.TicketPriorityID;
                    log.Save();
                }
                if (isToggleToPinnedToAgentSignal)
                {
                    TicketEventLogEntity.StoreEvent(this.IsPinnedToAgent ? EventTypeEntity.EventTypes.Ticket_PinnedToAgent : EventTypeEntity.EventTypes.Ticket_UnpinnedToAgent, this, userDoingAction, interfaceType);
                }
                
                // The log entry is written only when this save sets IsDeleted to true. Clearing
                // IsDeleted logs nothing.
                if (isToggleToHoldStartTimeSignals && this.IsDeleted)
                {
                    TicketEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Ticket_Deleted, this, userDoingAction, interfaceType);
                }
            }
            // This sits outside the new/existing branch, so a status set on a brand-new ticket is
            // logged as well as its creation.
            if (isToggleToOpenSignal)
            {
                var log = TicketEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Ticket_StatusChanged, this, userDoingAction, interfaceType);
                if (oldTicketInDB != null)
                    log.OldTicketStatusID = oldTicketInDB.TicketStatusID;
                log.TicketStatusID = this.TicketStatusID;
                log.Save();
            }
            // Timing follows creation, any department, group or user change, status change and
            // priority change. A pin toggle alone does not reach it. The second argument is
            // open-and-active. The third also requires that no outgoing reply has been sent
            // (ReplyCountOut < 1).
            if (isToggleToUndeletedSignal || isToggleToReadOrComposing || isToggleToOpenSignal || isToggleToPinnedSignal)
            {
                TicketStatusEntity newStatus = TicketStatusCache.Get(this.TicketStatusID);
                TicketTimingEntity.SetCurrentStatus(this, newStatus.IsOpen && newStatus.IsActive, newStatus.IsOpen && newStatus.IsActive && this.ReplyCountOut < 1);
            }

            // Raise event system event after save
            try
            {
                // Created and deleted saves take precedence, so they fire no status or priority
                // event, and OnTicketChange is raised only together with Ticket_StatusChanged. Any
                // exception raised here, including one from a subscriber, is caught and dropped;
                // the row and event log are already written.
                List<EvbeDex.Events.EventArgument> args = this.GetStandardEventSystemArguments(userDoingAction);
                if (isToggleToUndeletedSignal)
                    EventRoot.FireEvent(this.TicketID, EvbeDex.Events.EvreRaEventTypes.Ticket_Created, "", args);
                else if (isToggleToHoldStartTimeSignals && this.IsDeleted)
                    EventRoot.FireEvent(this.TicketID, EvbeDex.Events.EvreRaEventTypes.Ticket_Deleted, "", args);
                else
                {
                    if (isToggleToOpenSignal)
                    {
                        EventRoot.FireEvent(this.TicketID, EvbeDex.Events.EvreRaEventTypes.Ticket_StatusChanged, this.TicketStatusID.ToString(), args);
                        if (OnTicketChange != null) OnTicketChange(this);
                    }
                    if (isToggleToPinnedSignal)
                        EventRoot.FireEvent(this.TicketID, EvbeDex.Events.EvreRaEventTypes.Ticket_PriorityChanged, this.TicketPriorityID.ToString(), args);
                }
            }
            catch
            {
            }
        }

        /// <summary>Gets a list of event arguments that are common to many events</summary>
        /// <param name="SavingUser">User typing the action to cause arguments</param>
        /// <returns>A list of common event arguments</returns>
        public List<EvbeDex.Events.EventArgument> GetStandardEventSystemArguments( int SavingUser)
        {
            string fromEmail = "";
            // Only the first address parsed from CustomerEmailAddress is passed on. When none
            // parses, "customeremail" is the empty string.
            List<string> fromEmailAddresses = EmailParser.GetEmailAddressesWithRegex(this.CustomerEmailAddress ?? "");
            if (fromEmailAddresses != null && fromEmailAddresses.Count > 0)
                fromEmail = fromEmailAddresses[0];

            //Set parameters
            List<EvbeDex.Events.EventArgument> args = new List<EvbeDex.Events.EventArgument>();
            args.Add(new EvbeDex.Events.EventArgumentInt("agentid", SavingUser));
            args.Add(new EvbeDex.Events.EventArgumentInt("ticketid", this.TicketID));
            args.Add(new EvbeDex.Events.EventArgumentString("ticketnumber", this.TicketNumber));
            args.Add(new EvbeDex.Events.EventArgumentInt("departmentid", this.DepartmentID));
            args.Add(new EvbeDex.Events.EventArgumentInt("groupid", this.GroupID));
            args.Add(new EvbeDex.Events.EventArgumentInt("agentassignedid", this.UserID));
            args.Add(new EvbeDex.Events.EventArgumentString("customeremail", fromEmail));
            args.Add(new EvbeDex.Events.EventArgumentString("subject", this.Subject));
            // Whole minutes since IdleStartTimeUTC, truncated: 90.7 minutes idle gives 90.
            args.Add(new EvbeDex.Events.EventArgumentInt("currentidle", (int)(DateTime.UtcNow - this.IdleStartTimeUTC).TotalMinutes));
            args.Add(new EvbeDex.Events.EventArgumentInt("priorityid", this.TicketPriorityID));
            args.Add(new EvbeDex.Events.EventArgumentInt("statusid", this.TicketStatusID));
            args.Add(new EvbeDex.Events.EventArgumentBool("pinned", this.IsPinnedToAgent));
            args.Add(new EvbeDex.Events.EventArgumentInt("messagesout", this.ReplyCountOut));
            args.Add(new EvbeDex.Events.EventArgumentInt("messagesin", this.ReplyCountIn));

            //Department
            DepartmentEntity department = DepartmentCache.Get(this.DepartmentID);
            if (department != null)
                args.Add(new EvbeDex.Events.EventArgumentString("department", department.DisplayName));
            else
                args.Add(new EvbeDex.Events.EventArgumentString("department", ""));

            //Group
            GroupEntity group = GroupCache.Get(this.GroupID);
            if (group != null)
                args.Add(new EvbeDex.Events.EventArgumentString("group", group.GroupName));
            else
                args.Add(new EvbeDex.Events.EventArgumentString("group", ""));

            //Agent (db id==0) or Customer (db id is customer)
            UserEntity user = UserCache.GetByUserID(SavingUser);
            if(user == null)
                args.Add(new EvbeDex.Events.EventArgumentString("agent", "-"));
            else
                args.Add(new EvbeDex.Events.EventArgumentString("agent", user.UserName));

            //Agent
            user = UserCache.GetByUserID(this.UserID);
            if (user == null)
                args.Add(new EvbeDex.Events.EventArgumentString("agentassigned", "-"));
            else
                args.Add(new EvbeDex.Events.EventArgumentString("agentassigned", user.UserName));

            //Priority
            args.Add(new EvbeDex.Events.EventArgumentString("priority", EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(TicketPriorityCache.Get(this.TicketPriorityID).DisplayName)));

            //Status
            args.Add(new EvbeDex.Events.EventArgumentString("status", EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(TicketStatusCache.Get(this.TicketStatusID).DisplayName)));

            return args;
        }

        /// <summary> Statistical ticket information </summary>
        public class TicketStatInfo
        {
            /// <summary> Amount of departments with open tickets from the particular email address for this info </summary>
            public int DepartmentsWithOpenTickets;
            /// <summary> Amount of actively open tickets from the particular email address for this info</summary>
            public int OpenTickets;
        }

        /// <summary> Get statistical counts from a specific email address </summary>
        /// <returns>TicketStatInfo object</returns>
        public TicketStatInfo GetTicketStats()
        {
            TicketStatInfo stats = new TicketStatInfo();
            // The query returns one row per department, so rows are counted as departments and
            // "num" is summed. For example, rows (dept 3, 2) and (dept 5, 1) give OpenTickets 3
            // and DepartmentsWithOpenTickets 2. Only exact matches on this ticket's
            // CustomerEmailAddress count.
            string sql = "select DepartmentID, count(*) as num from " + TicketEntity.TableName + " inner join " + TicketStatusEntity.TableName + " on " + TicketEntity.TableName + ".TicketStatusID = " + TicketStatusEntity.TableName + ".TicketStatusID where CustomerEmailAddress = @v1 and " + TicketStatusEntity.TableName + ".IsActive = 1 and " + TicketStatusEntity.TableName + ".IsOpen = 1 and IsDeleted = 0 group by DepartmentID ";
            QueryRunner.ExecuteReader(delegate(System.Data.IDataReader reader, object otherdata)
            {
                TicketStatInfo data = otherdata as TicketStatInfo;
                int val;
                if (Int32.TryParse(reader["num"].ToString(), out val))
                {
                    data.OpenTickets += val;
                    data.DepartmentsWithOpenTickets++;
                }
            },
                stats, sql, new SqlParameter("@v1", CustomerEmailAddress));

            return stats;
        }

        /// <summary> Returns a dictionary of values that correspond to email as key and number of open tickets as value </summary>
        /// <param name="userID">User to determine visibility</param>
        /// <param name="emails">Emails to check</param>
        /// <returns>Dictionary of open ticket stats for emails</returns>
        public static Dictionary<string, int> GetVisibleOpenTicketsByEmails(int userID, params string[] emails)
        {
            Dictionary<string, int> retVal = new Dictionary<string, int>();
            // Null or empty input returns an empty dictionary without querying.
            if (emails == null || emails.Length == 0) return retVal;

            var groups = GroupEntity.GetVisibleByUser(userID);
            StringBuilder whereClause = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            string sql = "select CustomerEmailAddress, count(*) as num from " + TicketEntity.TableName + " T inner join " + TicketStatusEntity.TableName + " TS on T.TicketStatusID = TS.TicketStatusID ";
            int emailCount = 0;
            // Each address gets its own parameter, @v1 to @vN, joined by "or". For two addresses
            // the clause becomes "where (CustomerEmailAddress = @v1 or CustomerEmailAddress = @v2
            // ) and …". A duplicate address adds a parameter but is collapsed by the group by.
            foreach (string email in emails)
            {
                if (emailCount == 0) whereClause.Append("where (");
                else whereClause.Append("or ");
                emailCount++;
                whereClause.AppendFormat("CustomerEmailAddress = @v{0} ", emailCount);
                parameters.Add(new SqlParameter(String.Format("@v{0}", emailCount), email));
            }

            whereClause.Append(") and TS.IsActive = 1 and TS.IsOpen = 1 and T.IsDeleted = 0  ");
            // A ticket is visible when it is assigned to userID or sits in one of the user's
            // visible groups. The group IDs are integers written into the SQL. With no visible
            // groups, only the user's own tickets count.
            if (groups.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (GroupEntity group in groups)
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append(group.GroupID.ToString());
                }
                whereClause.AppendFormat("and (UserID = @userID or GroupID in ({0})) ", sb);
            }
            else
            {
                whereClause.Append("and (UserID = @userID) ");
            }
            parameters.Add(new SqlParameter("@userID", userID));

            whereClause.Append("group by CustomerEmailAddress ");

            QueryRunner.ExecuteReader(delegate(System.Data.IDataReader reader, object otherdata)
            {
                Dictionary<string, int> data = otherdata as Dictionary<string, int>;
                int val;
                if (Int32.TryParse(reader["num"].ToString(), out val))
                {
                    // Addresses with no matching open tickets get no key at all, rather than a
                    // value of 0. Keys are the addresses as stored in the database.
                    data[reader["CustomerEmailAddress"].ToString()] = val;
                }
            },
                retVal, sql + whereClause.ToString(), parameters.ToArray());

            return retVal;
        }

        /// <summary> Changes the ticket status and reports an error </summary>
        /// <param name="status"> The ticket status to use </param>
        /// <param name="actionType"> The type of modification the action takes </param>
        /// <returns> Boolean representing success on completion of the change </returns>
        public bool ChangeStatus(int status, StatusChangeType actionType)
        {
            string dummy = string.Empty;
            return ChangeStatus(status, actionType, out dummy);
        }
        /// <summary> Changes the ticket status and reports an error </summary>
        /// <param name="status"> The ticket status to use </param>
        /// <param name="actionType"> The type of modification the action takes </param>
        /// <param name="message"> Output string containing a possible error message </param>
        /// <returns> Boolean representing success on completion of the change </returns>
        public bool ChangeStatus(int status, StatusChangeType actionType, out string message)
        {
            message = string.Empty;

            // With no department found for the ticket, the call returns false and leaves message
            // empty. Only resolution-type comments are passed on for the closure check.
            DepartmentEntity department = DepartmentCache.GetByTicket(this.TicketID);
            if (department == null)
            {
                return false;
            }


            TicketStatusParameters parameters = new TicketStatusParameters();
            parameters.Department = department;
            parameters.Comments = new List<TicketCommentEntity>(TicketCommentEntity.GetByTicketID(this.TicketID).Where(p => p.CommentTypeID == (int)CommentTypeEntity.CommentTypes.Resolution));
            parameters.Fields = CustomDataFieldInTicketEntity.GetByTicketID(this.TicketID);
            return ChangeStatus(status, actionType, out message, parameters);
        }

        /// <summary> Changes the ticket status and reports an error </summary>
        /// <param name="status"> The ticket status to use </param>
        /// <param name="actionType"> The type of modification the action takes </param>
        /// <param name="message"> Output string containing a possible error message </param>
        /// <returns> Boolean representing success on completion of the change </returns>
        public bool ChangeStatus(int status, StatusChangeType actionType, out string message, TicketStatusParameters statusParams)
        {
            message = string.Empty;
            // Status 0 is rejected with an empty message and no change.
            if (status == 0) return false;

            // Casting an int to an enum never fails, so any status value passes. Only Closed and
            // PermanentlyClosed are checked against closure requirements; every other status is
            // set unconditionally.
            TicketStatusEntity.TicketStatusTypes ticketStatus = (TicketStatusEntity.TicketStatusTypes)status;

            if (this == null) return false;
            // statusParams must not be null, and when TicketRequireResolution is set its Comments
            // list must not be null either.
            if (statusParams.Department == null) return false;
            StatusErrorType error = StatusErrorType.None;


            //Ensure ticket closure requirements are met
            if (ticketStatus == TicketStatusEntity.TicketStatusTypes.Closed ||
                ticketStatus == TicketStatusEntity.TicketStatusTypes.PermanentlyClosed)
            {
                //Options that apply to resolution tickets to clear up exceptions
                if (statusParams.Department.TicketRequireResolution)
                {
                    // The resolution requirement applies to every StatusChangeType, including
                    // Machine.
                    List<TicketCommentEntity> resolutions = statusParams.Comments;

                    if (resolutions.Count() == 0)
                    {
                        error = StatusErrorType.ResolutionsMissing;
                    }
                }

                //Check each field to ensure requirements are met.
                CustomDataFieldInTicketEntity field;
                foreach (CustomDataFieldInCustomTemplateEntity templatefield in CustomDataFieldInCustomTemplateEntity.GetByCustomTemplateID(statusParams.Department.CustomTemplateID_Ticket))
                {
                    // Agents are held to fields that are visible to agents and required to close.
                    // Users are held to fields that are visible and required. Machine changes
                    // check no fields. A field counts as missing when it is absent from the list
                    // or its DataContent is null or empty.
                    if (actionType == StatusChangeType.Agent && templatefield.IsVisibleToAgents && templatefield.IsRequiredToAgentCloseTicket)
                    {
                        field = CustomDataFieldInTicketEntity.GetFieldInList(statusParams.Fields, templatefield.CustomFieldID);
                        if (field == null || string.IsNullOrEmpty(field.DataContent))
                        {
                            error = StatusErrorType.CustomFieldsMissing;
                        }
                    }
                    else if (actionType == StatusChangeType.User && templatefield.IsVisible && templatefield.IsRequired)
                    {
                        field = CustomDataFieldInTicketEntity.GetFieldInList(statusParams.Fields, templatefield.CustomFieldID);
                        if (field == null || string.IsNullOrEmpty(field.DataContent))
                        {
                            error = StatusErrorType.CustomFieldsMissing;
                        }
                    }

                    // The loop stops at the first field once any error is set, and that includes a
                    // resolution error set before the loop.
                    if (error != StatusErrorType.None)
                        break;
                }
            }//Done checking ticket closures

            bool success = error == StatusErrorType.None;
            if (success)
            {
                // Only the property changes here. Nothing is written until the caller saves the
                // ticket.
                TicketStatusID = status;
            }
            else
            {
                switch (error)
                {
                    case StatusErrorType.ResolutionsMissing:
                        message = EvbeDex.Common.ResourceManager.GetGlobalResourceString("@TicketResolutionsError");
                        break;
                    case StatusErrorType.CustomFieldsMissing:
                        message = EvbeDex.Common.ResourceManager.GetGlobalResourceString("@TicketCustomFieldsError");
                        break;
                    default:
                        break;
                }
            }

            return success;
        }

        /// <summary> Gets All tickets in the queue on a specific group </summary>
        /// <param name="groupid"> The group to find queued tickets for </param>
        /// <returns> List of queued tickets </returns>
        public static List<TicketEntity> GetQueuedTickets(int groupid, bool includeDeleted)
        {
            //Execute Query
            string sql = "select * from " + TicketEntity.TableName + " where GroupID = @groupid and UserID = @qid and IsDeleted = 0 order by IdleStartTimeUTC";

            // Ordered by IdleStartTimeUTC, so the longest-idle queued ticket comes first.
            return GetListFromQuery(sql, new SqlParameter("@groupid", groupid), new SqlParameter("@qid", UserEntity.User_Queue));
        }
        /// <summary> Deletes a ticket from the database and any affiliated information tied to the ticket ( Comments, account links, etc) </summary>
        /// <param name="id"></param>
        public static void PurgeFromDatabase(int id)
        {
            // The ticket row is deleted last, after the rows that refer to it by ticket ID.
            TicketLinkEntity.DeleteAllForTicket(id);
            TicketCountCache.Instance.RemoveTicket(id);
            TicketAttachmentEntity.DeleteByTicketID(id);
            TicketEventLogEntity.DeleteByTicketID(id);
            TicketCommentEntity.DeleteByTicketID(id);
            TicketEntity.Delete(id);
        }
        /// <summary> Removes the ticket links of the tickets and drops them from the ticket count cache </summary>
        /// <param name="ids"></param>
        public static void PurgeFromDatabase(List<int> ids)
        {
            // Unlike the single-ID overload, this removes only links and count-cache entries.
            // Attachments, logs, comments and ticket rows stay.
            TicketLinkEntity.DeleteAllForTickets(ids);
            foreach(int id in ids)
                TicketCountCache.Instance.RemoveTicket(id);
        }
        /// <summary> Completely wipes all deleted tickets by the type specified </summary>
        /// <param name="spamTickets">Spam or legit tickets</param>
        public static void PurgeAllFromDatabase(bool spamTickets)
        {
            List<int> ticketIDs = new List<int>();
            string sql;
            if (spamTickets)
                sql = "select T.TicketID from " + TicketEntity.TableName + " T where IsDeleted = 1 and IsSpam = 1";
            else
                sql = "select T.TicketID from " + TicketEntity.TableName + " T where IsDeleted = 1 and IsSpam = 0";
            QueryRunner.ExecuteReader( delegate(System.Data.IDataReader reader, object otherdata)
            {
                List<int> ids = otherdata as List<int>;
                ids.Add( Convert.ToInt32( reader["TicketID"] ) );
            },
            ticketIDs, sql );
            // The IDs are read completely first, and the deletes run only after the reader has
            // finished.
            foreach (int id in ticketIDs)
            {
                TicketLinkEntity.DeleteAllForTicket(id);
                TicketCountCache.Instance.RemoveTicket(id);
                TicketAttachmentEntity.DeleteByTicketID(id);
                TicketEventLogEntity.DeleteByTicketID(id);
                TicketCommentEntity.DeleteByTicketID(id);
                TicketEntity.Delete(id);
            }
        }

        /// <summary> Returns the ticket from the database following the ticket number string pattern. Specially calles QueryRunner so it can have it's ticketnumber index properly </summary>
        /// <param name="ticketNumber"> ticket number in destucturized form </param>
        /// <returns> The matching ticket to that number </returns>
        public static TicketEntity GetByTicketNumber(string ticketNumber)
        {
            return GetItemFromQuery("select * from " + TicketEntity.TableName + " where TicketNumber = @tn", new SqlParameter("@tn", ticketNumber));
        }
        /// <summary> Gets a list of tickets that are from a certain email ( user is owner or customer ) </summary>
        /// <param name="email"> Email unparsed or parsed </param>
        /// <returns> List of tickets </returns>
        public static List<TicketEntity> GetByFromEmail(string email)
        {
            string sql = string.Format(
                "SELECT T.* from " + TicketEntity.TableName +
                " T inner join " + TicketStatusEntity.TableName +
                " TS on T.TicketStatusID = TS.TicketStatusID " +
                "where (T.CustomerEmailAddress like @email) and T.IsDeleted = 0 order by TS.SortOrder, T.DateOpenedUTC desc");

            return GetListFromQuery(sql, new SqlParameter("@email", "%" + EmailParser.GetEmailAddress(email) + "%"));
        }
        /// <summary> Retrieves all tickets by user id or customer email. Used for AnonymousChat retrieval so website api can get a full list please note: * preceeds </summary>
        /// <param name="email"> Email unparsed or parsed </param>
        /// <returns> List of tickets </returns>
        public static List<TicketEntity> GetByUserIdAndEmail(int userId, string email)
        {
            string sql = string.Format(
                "SELECT T.* from " + TicketEntity.TableName +
                " T inner join " + TicketStatusEntity.TableName +
                " TS on T.TicketStatusID = TS.TicketStatusID " +
                "where (T.UserID_Customer = " + userId + " or T.CustomerEmailAddress like @email) and T.IsDeleted = 0 order by TS.SortOrder, T.DateOpenedUTC desc");
            return GetListFromQuery(sql, new SqlParameter("@email", "%" + EmailParser.GetEmailAddress(email) + "%"));
        }
        /// <summary> Gets a list of tickets associated with a certain customer/user class object </summary>
        /// <param name="userId">Specified customer or user object</param>
        /// <param name="brandId">Brand ID</param>
        /// <returns>List of tickets</returns>
        public static List<TicketEntity> GetByUserIdCustomerAndBrand(int userId, int brandId)
        {
            string sql = string.Format(
                "SELECT T.* from "    + TicketEntity.TableName + " T " +
                "inner join "         + TicketStatusEntity.TableName + " TS on T.TicketStatusID = TS.TicketStatusID " + //Get ticket status for sorting below
                "inner join "         + DepartmentEntity.TableName + " D on T.DepartmentID = D.DepartmentID " + 
                "inner join "         + BrandEntity.TableName + " B on D.BrandID = B.BrandID "  + //Get brand for sorting below
                "where T.UserID_Customer = @userId and T.IsDeleted = 0 and B.BrandID = @brandId order by TS.SortOrder, T.DateOpenedUTC desc");
            return GetListFromQuery(sql, new SqlParameter("@userId", userId), new SqlParameter("@brandId", brandId));
        }
        /// <summary> Retrieves all tickets by user id or customer email. Used for AnonymousChat retrieval so website api can get a full list please note: * preceeds </summary>
        /// <param name="userId">Specified customer or user object</param>
        /// <param name="email"> Email unparsed or parsed </param>
        /// <param name="brandId">Brand ID</param>
        /// <returns>List of tickets</returns>
        public static List<TicketEntity> GetByUserIdAndEmailAndBrand(int userId, string email, int brandId)
        {
            string sql = string.Format(
                "SELECT T.* from "    + TicketEntity.TableName + " T " +
                "inner join "         + TicketStatusEntity.TableName + " TS on T.TicketStatusID = TS.TicketStatusID " + //Get ticket status for sorting below
                "inner join "         + DepartmentEntity.TableName + " D on T.DepartmentID = D.DepartmentID "   + 
                "inner join "         + BrandEntity.TableName + " B on D.BrandID = B.BrandID " + //Get brand for sorting below
                "where (T.UserID_Customer = " + userId + " or T.CustomerEmailAddress like @email) and T.IsDeleted = 0 and B.BrandID = @brandId order by TS.SortOrder, T.DateOpenedUTC desc");
            return GetListFromQuery(sql, new SqlParameter("@email", "%" + EmailParser.GetEmailAddress(email) + "%"), new SqlParameter("@brandId", brandId));
        }

        /// <summary> Gets open tickets where the group and the agent match</summary>
        /// <param name="userID">Optional agent limiter</param>
        /// <param name="groupID">Optional group limiter</param>
        /// <param name="includeWaiting">Include status's thats are active = 0</param>
        /// <returns> The list of open tickets specific to the agent and group</returns>
        public static List<TicketEntity> GetOpenByUser(int userID, int groupID, bool includeWaiting)
        {
            StringBuilder parts = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // Every condition is appended with a leading " and". A userID or groupID of 0 adds no
            // filter for it.
            parts.Append(" and (IsDeleted = 0)");

            if (groupID != 0)
            {
                parts.Append(" and (GroupID = @groupid)");
                parameters.Add(new SqlParameter("@groupid", groupID));
            }
            if (userID != 0)
            {
                parts.Append(" and (UserID = @UserID)");
                parameters.Add(new SqlParameter("@UserID", userID));
            }

            // Get Open Ticket Statuses
            StringBuilder statusIDs = new StringBuilder();
            foreach (TicketStatusEntity status in TicketStatusCache.GetAll())
            {
                if (status.IsOpen && (includeWaiting || status.IsActive))
                {
                    if (statusIDs.Length > 0) statusIDs.Append(",");
                    statusIDs.Append(status.TicketStatusID);
                }
            }
            // Only statuses that are open and also active, or waiting when includeWaiting is set,
            // are included. When no status qualifies, the status filter is left out entirely.
            if (statusIDs.Length > 0)
                parts.AppendFormat(" and TicketStatusID in ({0})", statusIDs);

            // This strips the first " and" (4 characters). For example, " and (IsDeleted = 0) and
            // (GroupID = @groupid)" becomes " (IsDeleted = 0) and (GroupID = @groupid)".
            if (parts.Length > 4)
                parts.Remove(0, 4);

            //Execute Queries
            return GetListFromQuery("SELECT * FROM " + TicketEntity.TableName + " where " + parts, parameters.ToArray());
        }

        /// <summary> Gets all tickets that are attached to a chat </summary>
        /// <param name="chatId">the chat ID in question</param>
        /// <returns>List of tickets that are attached to a chat</returns>
        public static List<TicketEntity> GetAttachedToChat(int chatId)
        {
            string sql = "SELECT T.* FROM " + TicketEntity.TableName + " T INNER JOIN " + TicketLinkEntity.TableName + " TC ON T.TicketID = TC.TicketID WHERE TC.ChatID = @chatId ORDER BY DateOpenedUTC";
            return GetListFromQuery(sql, new SqlParameter("@chatId", chatId));
        }

        /// <summary> Gets the primary ticket that a ticket is associated to </summary>
        /// <param name="ticketId">The ID of the secondary ticket</param>
        /// <returns>The primary ticket that the secondary ticket is attached to</returns>
        public static TicketEntity GetPrimaryTicket(int ticketId)
        {
            // The join is on the link's primary TicketID, filtered by the given secondary ID, so
            // the row returned is the primary ticket.
            string sql = "SELECT T.* FROM " + TicketEntity.TableName + " T INNER JOIN " + TicketLinkEntity.TableName + " TC ON T.TicketID = TC.TicketID WHERE TC.TicketID_Secondary = @ticketId ORDER BY DateOpenedUTC";
            return GetItemFromQuery(sql, new SqlParameter("@ticketId", ticketId));
        }

        /// <summary> Gets the secondary tickets attached to this ticket </summary>
        /// <param name="ticketId">The ID of the primary ticket</param>
        /// <returns>List of tickets that are attached to a primary ticket</returns>
        public static List<TicketEntity> GetSecondaryTickets(int ticketId)
        {
            string sql = "SELECT T.* FROM " + TicketEntity.TableName + " T INNER JOIN " + TicketLinkEntity.TableName + " TC ON T.TicketID = TC.TicketID_Secondary WHERE TC.TicketID = @ticketId ORDER BY DateOpenedUTC";
            return GetListFromQuery(sql, new SqlParameter("@ticketId", ticketId));
        }

        /// <summary> Gets all tickets assigned to the queue (on all groups) </summary>
        /// <returns> List of tickets </returns>
        public static List<TicketEntity> GetCurrentQueueContents()
        {
            // Only IsOpen is required, so tickets with inactive (waiting) statuses are included
            // too.
            string sql = "select T.* from " + TicketEntity.TableName + " T inner join " + TicketStatusEntity.TableName + " TS on T.TicketStatusID = TS.TicketStatusID where T.UserID = @qid and TS.IsOpen = 1 and T.IsDeleted = 0";
            return GetListFromQuery(sql, new SqlParameter("@qid", UserEntity.User_Queue));
        }
        
        /// <summary> Gets all tickets assigned to the queue on a specific group </summary>
        /// <param name="groupID">The group to get tickets for</param>
        /// <returns>List of tickets</returns>
        public static List<TicketEntity> GetCurrentQueueContents(int groupID)
        {
            string sql = "select T.* from " + TicketEntity.TableName + " T inner join " + TicketStatusEntity.TableName + " TS on T.TicketStatusID = TS.TicketStatusID where T.UserID = @qid and TS.IsOpen = 1 and T.IsDeleted = 0 and T.GroupID=@grp";
            return GetListFromQuery(sql, new SqlParameter("@grp", groupID), new SqlParameter("@qid", UserEntity.User_Queue));
        }

        /// <summary> Gets ticket IDs that will be auto closed according to the dataset cutoff of the department matching </summary>
        /// <param name="cutoff">Time to buffer against</param>
        /// <returns>A List of ticket IDs</returns>
		public static List<int> GetTicketIDsToAutoClose(DateTime cutoff, int DepartmentID)
        {
            List<int> ticketIDs = new List<int>();
            // A ticket qualifies when its newest event-log entry is older than the cutoff, its
            // status is open but not active, and it is not deleted. Tickets with no event-log rows
            // never qualify, because of the inner join.
            string sql = string.Format( "select T.TicketID\r\n                from " +
                TicketEntity.TableName + " T \r\n" +
                "	inner join "           + TicketStatusEntity.TableName + " TS on T.TicketStatusID = TS.TicketStatusID\r\n" +
                "	inner join "           + TicketEventLogEntity.TableName + " E on T.TicketID = E.TicketID\r\n" +
                "where T.DepartmentID = @deptid\r\n"+
                "group by T.TicketID, TS.IsOpen, TS.IsActive, T.IsDeleted\r\n" +
                "having max(e.EventDateUTC) < @cutoff and "+
                "TS.IsOpen = 1 and " +
                "TS.IsActive = 0 and " +
                "T.IsDeleted = 0" );
            QueryRunner.ExecuteReader(GetTicketIDsToAutoClose_readerLoopDelegate , ticketIDs, sql, new SqlParameter("@cutoff", cutoff), new SqlParameter("@deptid", DepartmentID));
            return ticketIDs;
        }
        /// <summary> reader delegate for getting a ticket by list of ticket ids </summary>
		private static void GetTicketIDsToAutoClose_readerLoopDelegate(System.Data.IDataReader reader, object otherdata)
        {
            List<int> ids = otherdata as List<int>;
            ids.Add( Convert.ToInt32( reader["TicketID"] ) );
        }

        /// <summary> Gets ticket IDs that will be auto deleted according to the dataset cutoff of the department matching </summary>
        /// <param name="cutoff">Time to buffer against</param>
        /// <returns>A List of ticket IDs</returns>
		public static List<int> GetTicketIDsToAutoDelete(DateTime cutoff, bool includeTicketsWithResolutions, int DepartmentID)
        {
            List<int> ticketIDs = new List<int>();
            string sql;
            if (includeTicketsWithResolutions)
            {
                sql = string.Format("select T.TicketID\r\n                    from " +
                    TicketEntity.TableName + " T \r\n" +
                    "	    inner join "           + TicketStatusEntity.TableName + " TS on T.TicketStatusID = TS.TicketStatusID\r\n" +
                    "	    inner join "           + TicketEventLogEntity.TableName + " E on T.TicketID = E.TicketID\r\n" +
                    "where T.DepartmentID = @deptid\r\n" +
                    "group by T.TicketID, TS.IsOpen, TS.IsActive, T.IsDeleted\r\n" +
                    "having max(e.EventDateUTC) < @cutoff and " +
                    "TS.IsOpen = 0 and " +
                    "T.IsDeleted = 0");
            }
            else
            {
                // The left join keeps tickets that have no comment of type @CT. count(TC.TicketID)
                // = 0 then keeps only those tickets. Both variants require a closed status (IsOpen
                // = 0).
                sql = string.Format("select T.TicketID\r\n                    from " +
                    TicketEntity.TableName + " T \r\n" +
                    "	    inner join "           + TicketStatusEntity.TableName + " TS on T.TicketStatusID = TS.TicketStatusID\r\n" +
                    "	    inner join "           + TicketEventLogEntity.TableName + " E on T.TicketID = E.TicketID\r\n" +
                    "       left join "            + TicketCommentEntity.TableName + " TC on T.TicketID = TC.TicketID and CommentTypeID = @CT\r\n" +
                    "where T.DepartmentID = @deptid\r\n" +
                    "group by T.TicketID, TS.IsOpen, TS.IsActive, T.IsDeleted\r\n" +
                    "having max(e.EventDateUTC) < @cutoff and " +
                    "TS.IsOpen = 0 and " +
                    "count(TC.TicketID) = 0 and " +
                    "T.IsDeleted = 0");
            }
            QueryRunner.ExecuteReader(GetTicketIDsToAutoDelete_readerLoopDelegate, ticketIDs, sql,
                new SqlParameter("@cutoff", cutoff), new SqlParameter("@deptid", DepartmentID), new SqlParameter("@CT", (object)2));
            return ticketIDs;
        }
        /// <summary> reader delegate for getting a ticket by list of ticket ids </summary>
		private static void GetTicketIDsToAutoDelete_readerLoopDelegate(System.Data.IDataReader reader, object otherdata)
        {
            List<int> ids = otherdata as List<int>;
            ids.Add(Convert.ToInt32(reader["TicketID"]));
        }

        /// <summary> Gets ticket IDs that will be auto purged according to the dataset cutoff of the department matching </summary>
        /// <param name="cutoff">Time to buffer against</param>
        /// <returns>A List of ticket IDs</returns>
        public static List<int> GetTicketIDsToAutoPurge(DateTime cutoff, bool spamTickets, int deptid)
        {
            List<int> ticketIDs = new List<int>();
            string sql;
            if (spamTickets) //just send the deleted tickets
                sql = "select T.TicketID from " + TicketEntity.TableName + " T where T.DepartmentID = @deptid and IsDeleted = 1 and DateDeletedUTC < @cutoff and IsSpam = 1";
            else //check closed tickets
                sql = "select T.TicketID from " + TicketEntity.TableName + " T where T.DepartmentID = @deptid and IsDeleted = 1 and DateDeletedUTC < @cutoff and IsSpam = 0";
            // This reuses the auto-delete reader, since both read only TicketID. Age is measured
            // from DateDeletedUTC, not from the event log.
            QueryRunner.ExecuteReader(GetTicketIDsToAutoDelete_readerLoopDelegate, ticketIDs, sql, new SqlParameter("@deptid", deptid), new SqlParameter("@cutoff", cutoff));
            return ticketIDs;
        }

        /// <summary> Ticket number matching regular expression with named groups </summary>
        public static Regex rexTicketNumber = new Regex(@"\[(?<ticketnumber>[\da-fA-F]{3}-[\da-fA-F]{8}-[\da-fA-F]{4})\]", RegexOptions.IgnoreCase);
        /// <summary> Multiple spaces matching regular expression </summary>
        public static Regex rexMultipleSpaces = new Regex(@"\s+", RegexOptions.IgnoreCase);

        private static readonly Random r = new Random();

        /// <summary> Parses the ticket number out of the ticket's subject </summary>
        /// <param name="subject"> Subject is the email subject </param>
        /// <returns> The Unique ticket string </returns>
        public static string ParseOutTicketNumber(string subject)
        {
            string retVal = String.Empty;
            // Only the first bracketed number is returned, without its brackets and uppercased. If
            // there is none, the result is the empty string. For example, "Re: [0ff-259e9d80-1000]
            // Hi" gives "0FF-259E9D80-1000".
            MatchCollection mcol = rexTicketNumber.Matches(subject ?? "");
            Group g;

            foreach (Match m in mcol)
            {
                g = m.Groups["ticketnumber"];
                if (g != null && g.Value.Length > 0)
                {
                    retVal = g.Value;
                    break;
                }
            }
            return retVal.ToUpperInvariant();
        }
        /// <summary> Replaces the ticket number within brackets with nothing, deleting brackets and ticket number </summary>
        /// <param name="subject">Subject is the email subject</param>
        /// <returns> Modified subject string with ticket number removed </returns>
        public static string RemoveTicketNumberFromSubject(string subject)
        {
            // Every bracketed number is removed, and each run of whitespace, including tabs and
            // line breaks, becomes one space. The ends are not trimmed: "[0FF-259E9D80-1000] Hi"
            // gives " Hi".
            string retVal = rexTicketNumber.Replace(subject ?? "", "");
            retVal = rexMultipleSpaces.Replace(retVal ?? "", " ");
            return retVal;
        }
        /// <summary> Generates a ticket number given a time return format(000-00000000-0000)</summary>
        /// <param name="dt">Time in UTC format that the ticket was opened</param>
        /// <returns> The unique generated ticket number </returns>
        public static string GenerateTicketNumber(DateTime dt)
        {
            // The parts are milliseconds 0–999 as 3 hex digits, whole seconds since 2000-01-01 as
            // at least 8 hex digits, and a random 0–65534 as 4 hex digits. For example, 2020-01-01
            // 00:00:00 UTC is 631152000 seconds, which is "259E9D80". Millisecond 255 and random
            // 4096 then give "0FF-259E9D80-1000". The seconds part stays at 8 digits until early
            // 2136.
            TimeSpan ts = DateTimeProxy.UtcNow - new DateTime(2000, 1, 1);
            long secs = (long)ts.TotalSeconds;
            return DateTimeProxy.UtcNow.Millisecond.ToString("X3") + "-" + secs.ToString("X8") + "-" + r.Next(65535).ToString("X4");
        }
        /// <summary> Verifies that the trimmed ticket number ( 17 chars) for legitimacy ( all numbers valid) and then checks if it exists in the database </summary>
        /// <param name="s">Ticket number</param>
        /// <returns> Did ticket number validate</returns>
        public static bool VerifyTicketNumber(string s)
        {
            // s must not be null, because Trim runs outside the try. A part that is not hex makes
            // Convert.ToInt32 throw, and the catch turns that into false. An 8-digit value such as
            // "FFFFFFFF" parses as -1 rather than overflowing.
            s = s.Trim();
            if (s.Length != 17) //000-00000000-0000
                return false;
            // The number is uppercased before the lookup, matching the uppercase form that
            // generation and ParseOutTicketNumber produce.
            s = s.ToUpperInvariant();
            //This is a verification back-check where we make the ticket number XXX-XXXXXXXX-XXXX and verify if hexidecimal.
            if (s[3] == '-' && s[12] == '-')
            {
                try
                {
                    System.Convert.ToInt32(s.Substring(0, 3), 16);
                    System.Convert.ToInt32(s.Substring(4, 8), 16);
                    System.Convert.ToInt32(s.Substring(13, 4), 16);
                    return TicketEntity.VerifyTicketNumberInDB(s);
                }
                catch
                {
                }
            }
            return false;
        }
        /// <summary> Verifies that the trimmed ticket number ( 17 chars) for legitimacy ( all numbers valid) </summary>
        /// <param name="s">Ticket number</param>
        /// <returns> Did ticket number validate</returns>
        public static bool VerifyTicketNumberNoDBCheck(string s)
        {
            s = s.Trim();
            if (s.Length != 17) //000-00000000-0000
                return false;
            s = s.ToUpperInvariant();
            //This is a verification back-check where we make the ticket number XXX-XXXXXXXX-XXXX and verify if hexidecimal.
            if (s[3] == '-' && s[12] == '-')
            {
                try
                {
                    System.Convert.ToInt32(s.Substring(0, 3), 16);
                    System.Convert.ToInt32(s.Substring(4, 8), 16);
                    System.Convert.ToInt32(s.Substring(13, 4), 16);
                    return true;
                }
                catch
                {
                }
            }
            return false;
        }
        /// <summary>Verifies that a ticket exists in the database via ticket number</summary>
        /// <param name="ticketNum">The ticket number in unparsed form</param>
        /// <returns>A value indicating if the ticket number is in the database </returns>
        public static bool VerifyTicketNumberInDB(string ticketNum)
        {
            string sql = "SELECT COUNT(*) AS n FROM " + TicketEntity.TableName + " WHERE (TicketNumber = @ticketnum)";

            //Db result
            int result = DataLayerShortcut.ExecuteScalar(sql, new SqlParameter("@ticketnum", ticketNum));

            // An exact match on TicketNumber. Any count above zero counts as present.
            return result != 0;
        }

        /// <summary>
        /// Sets the ticket as de-indexed
        /// </summary>
        public void SetToUnindexed()
        {
            // The in-memory flag is always cleared. The database is updated only for tickets that
            // are already stored (TicketID non-zero).
            this.IsIndexed = false;
            if (this.TicketID != 0)
            {
                DataLayerShortcut.ExecuteScalar("update " + TicketEntity.TableName + " set IsIndexed = 0 where TicketID = @tid", new SqlParameter("@tid", this.TicketID));
            }
        }
        /// <summary>
        /// Gets the total number of items in the database that require indexing
        /// </summary>
        /// <returns></returns>
        public static int CountOfUnindexedItems()
        {
            return DataLayerShortcut.ExecuteScalar("select count(*) from " + TicketEntity.TableName + " where IsIndexed = 0 and IsDeleted = 0");
        }
        /// <summary>
        /// Gets the total number of items in the database that are able to be indexed
        /// </summary>
        /// <returns></returns>
        public static int CountOfIndexedItems()
        {
            return DataLayerShortcut.ExecuteScalar("select count(*) from " + TicketEntity.TableName + " where IsIndexed != 0 and IsDeleted = 0");
        }
        /// <summary>
        /// Gets the next {count} number of unindexed objects.
        /// </summary>
        /// <returns>List of Tickets that require indexing.</returns>
        public static List<TicketEntity> GetNextUnindexed(int count)
        {
            // Newest tickets first by TicketID, with deleted tickets excluded, at most count rows.
            string query = QueryTools.Limit("select * from " + TicketEntity.TableName + " where IsIndexed = 0 and IsDeleted = 0 order by TicketID desc", count);
            return GetListFromQuery(query);
        }

        /// <summary> Count information specific to the user </summary>
        public static class CountsByUser
        {
            /// <summary> Gets count of open and active tickets </summary>
            public static int OpenAndActiveTickets(int userID, bool includePinnedTickets)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("select count(*) from " + TicketEntity.TableName + " T inner join " + TicketStatusEntity.TableName + " TS on T.TicketStatusID = TS.TicketStatusID where TS.IsOpen = 1 and TS.IsActive = 1 and T.IsDeleted = 0 and T.UserID=@UserID ");
                // Pinned tickets are excluded unless includePinnedTickets is true.
                if (!includePinnedTickets)
                    sb.Append("and T.IsPinnedToAgent = 0 ");
                return DataLayerShortcut.ExecuteScalar(sb.ToString(), new SqlParameter("@UserID", userID));
            }
        }

        /// <summary> Gets the number of open tickets per group for a particular agent via userid </summary>
        /// <returns>Dictionary object that has a GroupID as the key, and OpenTicket count as the value for that group</returns>
        public static Dictionary<int, int> GetGroupOpenTicketCountsByUser(int userID)
        {
            Dictionary<int, int> retval = new Dictionary<int, int>();
            string sql = "select T.GroupID, count(*) as opentickets "+
                "from " + TicketEntity.TableName + " T " +
                "inner join " + TicketStatusEntity.TableName + " TS on T.TicketStatusID = TS.TicketStatusID\r\n" +
                "where T.UserID = @userID and TS.IsOpen = 1 and TS.IsActive = 1 and T.IsDeleted = 0\r\n" +
                "group by T.GroupID";
            QueryRunner.ExecuteReader(delegate(System.Data.IDataReader reader, object otherdata)
            {
                Dictionary<int, int> data = otherdata as Dictionary<int, int>;
                int groupID, openTickets;
                // Groups with no open, active tickets for the user get no key.
                if (Int32.TryParse(reader["GroupID"].ToString(), out groupID) && Int32.TryParse(reader["opentickets"].ToString(), out openTickets))
                {
                    data[groupID] = openTickets;
                }
            },
                retval, sql, new SqlParameter("@userID", userID));
            return retval;
        }
    }
}
