using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Mail;
using System.Web.Services;
using EvbeDex.Common.ExtensionMethods;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using EvbeDex.Web;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Translation;
using BridaNix.Business.Tickets;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Services2
{
    /// <summary>
    /// This web service contains methods that add, edit, or delete tickets within BridaNix.
    /// </summary>
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem( false )]
    [WebService(Namespace = "http://www.vendor.example/BridaNix/Services2/svcTickets.asmx",
        Description="This web service contains methods that add, edit, or delete tickets within BridaNix.")]
    public partial class svcTickets : WebService
    {
        #region PRIVATE IMPLEMENTATION

        /// <summary>
        /// Creates a new ticket within BridaNix.
        /// </summary>
        /// <param name="authUserName">The username of the agent calling the web service.  This is used for authentication.</param>
        /// <param name="authPassword">The password of the agent calling the web service.  This is used for authentication.</param>
        /// <param name="departmentID">The ID of the department in which you want the ticket to be created.</param>
        /// <param name="groupId">The ID of the group you would like for the ticket to be assigned to.  This group must be a primary group of the department, meaning that it isn't a backup group.  IDs of primary groups can be retrieved via the GetGroupsOfDepartment method.</param>
        /// <param name="userIdOfAgent">The ID of the agent that will be assigned too the ticket.  If unspecified, the default value is zero, which means that the ticket will go to the queue.</param>
        /// <param name="toAddress">The email address of the person or entity to whom the ticket should be sent.  This is the same as a normal To address inside of an email.</param>
        /// <param name="subject">The default subject line for initial message of the ticket.</param>
        /// <param name="body">The body of the initial message of the ticket.  Either plain text or HTML can be sent depending on the value of the isHtml parameter.</param>
        /// <param name="isHtml">True if the previous body parameter is in HTML format, false otherwise.</param>
        /// <param name="setWaiting">True if the ticket should be set to the Waiting status right away when it is created, false to have it be set to Open on creation.</param>
        /// <param name="sendEmail">True to send an email notification to the recipient, false if the email should not be sent, and only created internally in BridaNix.</param>
        /// <param name="dateOpenedUTC">If specified, this gives an exact date when the ticket was opened.  This eliminates the need to wait after the call in order to be sure that the ticket actually has a date of when it was created on the server.</param>
        /// <param name="dateFirstMessageReceived">If specified, this gives an exact date when the first message of the ticket was received.  This eliminates the need to wait after the call in order to be sure that the ticket actually has a date of when the first message was created on the server.</param>
        /// <returns>A StringRequestResult class giving the ticket number of the new ticket and details about any exceptions that occurred.
        /// The following resultCodes can be returned by the function:
        /// <ul>
        /// <li>-20: Invalid Permissions</li>
        /// <li>-4: The ticket could not be created because the departmentID is invalid</li>
        /// <li>-5: The ticket could not be created because the SMTP account for the department is not properly configured</li>
        /// <li>-3: The ticket could not be created because the department does not have a front-line group configured or the groupId was bad</li>
        /// <li>-2: A general failure occurred while creating the ticket.  This may be an internal error of some kind</li>
        /// </ul>
        /// </returns>
        private StringRequestResult AddTicket(string authUserName, string authPassword, int departmentID, int groupId, int userIdOfAgent, string toAddress, string subject, string body, bool isHtml, bool setWaiting, bool sendEmail, DateTime? dateOpenedUTC, DateTime? dateIdleStartTime, DateTime? dateFirstMessageReceived)
        {
            // initialize the return structure
            StringRequestResult result = new StringRequestResult()
            {
                ResultCode = 0,
                Message = "",
                Result = true
            };
            // Make sure the user has the right permissions
            int userId;
            if (!MRS.Services.UserVerification.VerifyUser(authUserName, authPassword, authUserName, out userId))
            {
                result.ResultCode=-20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            TicketDebugLog.Append("WebService CreateOutboundTicket() called");

            try
            {
                DepartmentEntity department = BridaNix.Data.Caching.DepartmentCache.Get(departmentID);
                if (department == null)
                {
                    return new StringRequestResult()
                    {
                        ResultCode = -4,
                        Message = "Department " + departmentID + " not found",
                        Result = false
                    };
                }

                SmtpAccountEntity smtpAccount = SmtpAccountEntity.Get(department.SmtpAccountID);
                if (sendEmail)
                {
                    if (smtpAccount == null || !smtpAccount.ServerName.HasValue())
                    {
                        return new StringRequestResult()
                        {
                            ResultCode = -5,
                            Message = "Department " + departmentID + " needs SMTP settings established to use this web service",
                            Result = false
                        };
                    }
                }

                GroupEntity group = BridaNix.Data.Caching.GroupCache.Get(groupId);
                if (group == null)
                {
                    return new StringRequestResult()
                    {
                        ResultCode = -3,
                        Message = "Department " + TranslationHelper.GetTranslation(department.DisplayName) + " must have a front-line group to use this web service",
                        Result = false
                    };
                }

                int userToChargeToId = UserEntity.User_Queue;
                if (userIdOfAgent != 0)
                {
                    // Default behavior of web servive before Tigris is to assign to the specified user.
                    userToChargeToId = userIdOfAgent;
                    UserInGroupEntity agent = BridaNix.Data.Caching.UserInGroupCache.GetByGroupAndUserID(group.GroupID, userIdOfAgent);
                    // With Tigris, if that user can't handle tickets for the group.  Assign to the queue now.
                    if (agent == null)
                    {
                        userToChargeToId = UserEntity.User_Queue;
                    }
                }

                // We will start by creating the ticket header
                DateTime now = DateTime.UtcNow;
                TicketEntity newTicket = new TicketEntity();
                newTicket.TicketNumber = TicketEntity.GenerateTicketNumber(now);
                newTicket.DepartmentID = group.DepartmentID;
                newTicket.GroupID = group.GroupID;
                newTicket.DateOpenedUTC = dateOpenedUTC ?? now;
                newTicket.IdleStartTimeUTC = dateIdleStartTime ?? now;
                newTicket.Subject = subject;
                newTicket.TicketStatusID = setWaiting ? (int)TicketStatusEntity.TicketStatusTypes.WaitingForCustomer : (int)TicketStatusEntity.TicketStatusTypes.Open;
                newTicket.CustomerEmailAddress = toAddress;
                newTicket.ReplyCountOut = 1;
                newTicket.UserID = userToChargeToId;
                newTicket.TicketPriorityID = (int)TicketPriorityEntity.TicketPriorityTypes.Normal;
                newTicket.Save(userId, InterfaceUsedTypes.WebService);
                TicketDebugLog.Append(" - ticket number {0}", newTicket.TicketNumber);

                if (!setWaiting)
                {
                   UserInGroupEntity.CountTicketAssigned(group.GroupID, userToChargeToId);
                }

                // Go setup the ticket fields which the customer is required to enter.
                TicketHelperFunctions.CreateDefaultTicketFields(newTicket.TicketID, toAddress);

                TicketMessageEntity newMessage = new TicketMessageEntity();
                newMessage.DateReceivedUTC = dateFirstMessageReceived ?? now;
                newMessage.Subject = subject;
                newMessage.FromAddress = TranslationHelper.GetTranslation(department.DisplayName);
                newMessage.UserID_From = userId;
                newMessage.ShowAllMessageContent = true;
                newMessage.ToAddress = toAddress;
                newMessage.ToCustomer = true;
                newMessage.TicketID = newTicket.TicketID;
                newMessage.IsFirstMessageOfTicket = true;

                // The HTMLConverted will strip out any formatting that you would want. 
                // So just save it in its raw format in one field and the plain text it puts in the other field.
                if (isHtml)
                {
                    newMessage.BodyText = HtmlConverter.HtmlToPlainText(body);
                    newMessage.BodyHtml = body;
                }
                else
                {
                    newMessage.BodyText = System.Web.HttpUtility.HtmlEncode(body);
                    newMessage.BodyHtml = HtmlConverter.PlainTextToHtml(body);
                }

                // Save the ticket and message
                newTicket.Save(userId, InterfaceUsedTypes.WebService);
                newMessage.Save(userId, InterfaceUsedTypes.WebService, out newTicket);

                // Go ahead and attempt to send the message out
                if (sendEmail)
                {
                    SendTicketResponseEmail(newTicket, newMessage, smtpAccount, isHtml);
                }

                result.RequestResult = newTicket.TicketNumber;
                return result;
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to create ticket through web service");

                result.ResultCode = -2;
                result.Message = "Failed to create the ticket";
                result.Result = false;
                return result;
            }

        }

        /// <summary>
        /// Adds a message to an existing ticket.
        /// </summary>
        /// <param name="authUserName">The username of the agent calling the web service.  This is used for authentication.</param>
        /// <param name="authPassword">The password of the agent calling the web service.  This is used for authentication.</param>
        /// <param name="ticketNumber">The ticket number of the ticket to which you would like to add a message.</param>
        /// <param name="fromAddress">The from address of the message to be added to the ticket.  Only assignable if the message will be sent to the requester.  For messages between agents (toCustomer will be false) it is always the address of the agent calling the method.</param>
        /// <param name="toAddress">The email address of the person or entity to whom the message should be sent.  This is the same as a normal To address inside of an email.</param>
        /// <param name="ccAddress">The email address of any people or entities who should be send a copy of the message.  You may specify multiple addresses separated by semicolons.  This is the same as a normal CC address inside of an email.</param>
        /// <param name="subject">The subject line for message.</param>
        /// <param name="body">The body of the message.  Either plain text or HTML can be sent depending on the value of the isHtml parameter.</param>
        /// <param name="isHtml">True if the previous body parameter is in HTML format, false otherwise.</param>
        /// <param name="toCustomer">True if this message should be sent to the customer of the ticket, meaning that it would be part of the conversation.  False if this message should only be sent to other agents as an internal memorandum.</param>
        /// <param name="sendEmail">True to send an email notification to the recipient, false if the email should not be sent, and only created internally in BridaNix.</param>
        /// <param name="dateMessageReceived">If specified, this gives an exact date when the message was received.  This eliminates the need to wait after the call in order to be sure that the ticket actually has a date of when the message was created on the server.</param>
        /// <returns>A TicketPartInfoResult class which contains details about the part which was created as well as further details about any exceptions that occurred.  The following resultCodes can be returned by the function:
        /// <ul>
        /// <li>-20: Invalid Permissions</li>
        /// <li>-5: The message could not be sent because the SMTP account for the department is not properly configured</li>
        /// <li>-2: Failed to add the message to the ticket.  This could be due to the ticket number being incorrect or some other internal error</li>
        /// </ul>
        /// </returns>
        private TicketPartInfoResult AddTicketMessage(string authUserName, string authPassword, string ticketNumber, string fromAddress, string toAddress, string ccAddress, string subject, string body, bool isHtml, bool toCustomer, bool sendEmail, DateTime? dateMessageReceived)
        {
            // initialize the return structure
            TicketPartInfoResult result = new TicketPartInfoResult()
            {
                ResultCode = 0,
                Message = "",
                Result = true
            };
            // Make sure the user has the right permissions
            int userId;
            if (!MRS.Services.UserVerification.VerifyUser(authUserName, authPassword, authUserName, out userId))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            try
            {
                TicketDebugLog.Append("WebService AddMessageToTicket() called for ticket number {0}", ticketNumber);

                TicketEntity parentTicket = TicketEntity.GetByTicketNumber(ticketNumber);
                DepartmentEntity parentDepartment = BridaNix.Data.Caching.DepartmentCache.Get(parentTicket.DepartmentID);
                SmtpAccountEntity accountToUse = SmtpAccountEntity.Get(parentDepartment.SmtpAccountID);
                if (sendEmail)
                {
                    if (accountToUse == null || !accountToUse.ServerName.HasValue())
                    {
                        return new TicketPartInfoResult()
                        {
                            ResultCode = -5,
                            Message = "Department " + parentTicket.DepartmentID + " needs SMTP settings established to use this web service with sendEmail set to true ",
                            Result = false
                        };
                    }
                }

                if (toCustomer && !fromAddress.HasValue() && accountToUse != null)
                {
                    fromAddress = accountToUse.FromAddress;
                }

                // Create a new message to add to the DB
                TicketMessageEntity newMessage = new TicketMessageEntity()
                {
                    Subject = subject,
                    ToCustomer = toCustomer,
                    TicketID = parentTicket.TicketID,
                    UserID_From = userId,
                    ToAddress = toAddress,
                    FromAddress = fromAddress,
                    CcAddresses = ccAddress,
                    DateReceivedUTC = dateMessageReceived ?? DateTime.UtcNow,
                };

                // The HTMLConverted will strip out any formatting that you would want. 
                // So just save it in its raw format in one field and the plain text it puts in the other field.
                if (isHtml)
                {
                    newMessage.BodyText = HtmlConverter.HtmlToPlainText(body);
                    newMessage.BodyHtml = body;
                }
                else
                {
                    newMessage.BodyText = System.Web.HttpUtility.HtmlEncode(body);
                    newMessage.BodyHtml = HtmlConverter.PlainTextToHtml(body);
                }

                // Update the ticket bookeeping to keep track of its activity
                if (toCustomer)
                {
                    parentTicket.ReplyCountOut++;
                }
                else
                {
                    parentTicket.ReplyCountIn++;
                }
                // Here we bump up the idle time since we know there is new activity.
                parentTicket.IdleStartTimeUTC = DateTime.UtcNow;

                // Save the items to the DB
                parentTicket.Save(userId, InterfaceUsedTypes.WebService);
                newMessage.Save(userId, InterfaceUsedTypes.WebService, out parentTicket);

                // when the external body of a ticket part changes, the ticket needs to be updated in the ticket index
                parentTicket.SetToUnindexed();
                // Make sure that the ticket is assigned to the correct agent since assignments are customer triggered.
                TicketHandling.EnsureTicketAssigned(parentTicket, null);

                if (sendEmail)
                {
                    SendTicketResponseEmail(parentTicket, newMessage, accountToUse, isHtml);
                }

                result.Part = new TicketPartInfo()
                {
                    PartId = newMessage.TicketMessageID,
                    CreationDateUtc = newMessage.DateReceivedUTC,
                    Sender = newMessage.FromAddress,
                    Recipient = newMessage.ToAddress,
                    Description = TicketHelperFunctions.StripDownEmailSubject(newMessage.Subject, true),
                    Direction = newMessage.MessageDirection,
                    Type = TicketPartInfo.PartType.Message
                };
                return result;
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to add the message to ticket number '" + ticketNumber + "'");
                result.ResultCode = -2;
                result.Message = "Failed to add the message to ticket number '" + ticketNumber + "'";
                result.Result = false;
                return result;
            }
        }

        /// <summary>
        /// Edits a note/comment in the ticket
        /// </summary>
        /// <param name="commentId">The id of the comment/note</param>
        /// <param name="agentId">The id of the agent</param>
        /// <param name="ticketId">The id of the ticket to which the note is attached</param>
        /// <param name="noteText">The new note text</param>
        /// <param name="messageType">The new message type</param>
        private void EditNote(int commentId, int agentId, int ticketId, string noteText, string messageType)
        {
            TicketCommentEntity currentNote = null;
            
            if (commentId != 0)
            {
                currentNote = TicketCommentEntity.GetByTicketCommentID(commentId);
            }

            //do not edit the comment if the agent doesn't have access to it
            if (currentNote == null || agentId != currentNote.UserID)
            {
                return;
            }

            currentNote.CommentText = System.Web.HttpUtility.HtmlEncode(noteText);
            switch (messageType.ToLowerInvariant())
            {
                case "note":
                    currentNote.CommentTypeID = (int)CommentTypeEntity.CommentTypes.Note;
                    break;
                case "resolution":
                    currentNote.CommentTypeID = (int)CommentTypeEntity.CommentTypes.Resolution;
                    break;
                case "transfernote":
                    currentNote.CommentTypeID = (int)CommentTypeEntity.CommentTypes.TransferNote;
                    break;
                default:
                    currentNote.CommentTypeID = (int)CommentTypeEntity.CommentTypes.Note;
                    break;
            }
            currentNote.IsIndexed = false;
            currentNote.Save(UserHelper.ManagementUser.UserID);
        }


        public static bool AgentCanModifyComment(UserEntity currentUser, TicketEntity ticket, TicketCommentEntity comment, List<UserInGroupEntity> adminrelations)
        {
            if (currentUser.IsPrimaryAdmin || currentUser.UserID == comment.UserID)
            {
                return true;
            }
            UserInGroupEntity adminRelation = adminrelations.Where(ac => ac.GroupID == ticket.GroupID).FirstOrDefault();
            if (adminRelation != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a message of the ticket to its recipients through the outgoing spool, from the
        /// given SMTP account of the ticket's department.
        /// </summary>
        private static void SendTicketResponseEmail(TicketEntity ticket, TicketMessageEntity message, SmtpAccountEntity smtpAccount, bool isHtml)
        {
            DepartmentEntity department = BridaNix.Data.Caching.DepartmentCache.Get(ticket.DepartmentID);
            string from = BridaNix.Data.Utilities.StringUtilities.ToFriendlyEmail(smtpAccount.FromAddress, smtpAccount.FromFriendlyName);
            BridaNix.HelperClasses.Email.MailHelper.AddMessageToSpool(ticket.TicketNumber, message.TicketMessageID.ToString(), department, message.ToAddress, from,
                message.Subject, message.CcAddresses, string.Empty, isHtml ? message.BodyHtml : message.BodyText, isHtml, (TicketAttachmentEntity[])null, BridaNix.HelperClasses.Email.MessageType.TicketReply);
        }

        /// <summary>
        /// get the x rescipient header value using the to,cc, and bcc addresses
        /// </summary>
        /// <param name="emailsTo"></param>
        /// <param name="emailsCC"></param>
        /// <param name="emailsBCC"></param>
        /// <returns></returns>
        private static string GetRecipientsXHeaderValue(string emailsTo, string emailsCC, string emailsBCC)
        {
            string[] emailGroups = new string[] {
                emailsTo,
                emailsCC,
                emailsBCC
            };

            // collects email addresses into list and return them in string format for the X-Recipients header
            List<string> emailAddresses = BridaNix.HelperClasses.Email.MailHelper.ExtractEmailAddresses(emailGroups);
            return BridaNix.HelperClasses.Email.MailHelper.GetXRecipientHeaderValue(emailAddresses);
        }

        #endregion

        #region STRUCTS

        /// <summary>
        /// Just contains a common Message and Result container for the web service
        /// </summary>
        [Serializable()]
        public struct GenericResult
        {
            /// <summary>
            /// A text message explaining the results of the operation, including the reason for any failures.
            /// </summary>
            [WebServiceDescription("A text message explaining the results of the operation, including the reason for any failures.")]
            public string Message;
            /// <summary>
            /// Returns true if the function call was successful.
            /// </summary>
            [WebServiceDescription("Returns true if the function call was successful.")]
            public bool Result;
            /// <summary>
            /// A result code, which differs by function.
            /// </summary>
            [WebServiceDescription("A result code, which differs by function.")]
            public int ResultCode;
        }

        /// <summary>
        /// The status of a read array operation against the web service, returning an array of integers if successful.
        /// </summary>
        [Serializable()]
        public struct IntRequestResult
        {
            /// <summary>
            /// A text message explaining the results of the operation, including the reason for any failures.
            /// </summary>
            [WebServiceDescription("A text message explaining the results of the operation, including the reason for any failures.")]
            public string Message;
            /// <summary>
            /// Results of the function, as an integer.
            /// </summary>
            [WebServiceDescription("Results of the function, as an integer.")]
            public int RequestResult;
            /// <summary>
            /// Returns true if the function call was successful.
            /// </summary>
            [WebServiceDescription("Returns true if the function call was successful.")]
            public bool Result;
            /// <summary>
            /// A result code, which differs by function.
            /// </summary>
            [WebServiceDescription("A result code, which differs by function.")]
            public int ResultCode;
        }

        /// <summary>
        /// The status of a read array operation against the web service, returning an array of strings if successful.
        /// </summary>
        [Serializable()]
        public struct StringRequestResult
        {
            /// <summary>
            /// A text message explaining the results of the operation, including the reason for any failures.
            /// </summary>
            [WebServiceDescription("A text message explaining the results of the operation, including the reason for any failures.")]
            public string Message;
            /// <summary>
            /// Results of the function, as a string.
            /// </summary>
            [WebServiceDescription("Results of the function, as a string.")]
            public string RequestResult;
            /// <summary>
            /// Returns true if the function call was successful.
            /// </summary>
            [WebServiceDescription("Returns true if the function call was successful.")]
            public bool Result;
            /// <summary>
            /// A result code, which differs by function.
            /// </summary>
            [WebServiceDescription("A result code, which differs by function.")]
            public int ResultCode;
        }

        /// <summary>
        /// The status of a read array operation against the web service, returning an array of strings if successful.
        /// </summary>
        [Serializable()]
        public struct SettingsRequestResult
        {
            /// <summary>
            /// A text message explaining the results of the operation, including the reason for any failures.
            /// </summary>
            [WebServiceDescription("A text message explaining the results of the operation, including the reason for any failures.")]
            public string Message;
            /// <summary>
            /// Results of the function, as a list of strings.
            /// </summary>
            [WebServiceDescription("Results of the function, as a list of strings.")]
            public string[] RequestResults;
            /// <summary>
            /// Returns true if the function call was successful.
            /// </summary>
            [WebServiceDescription("Returns true if the function call was successful.")]
            public bool Result;
            /// <summary>
            /// A result code, which differs by function.
            /// </summary>
            [WebServiceDescription("A result code, which differs by function.")]
            public int ResultCode;
        }
        
        /// <summary>
        /// Contains information of how many of a given ticket status are available within a given scope.
        /// </summary>
        [Serializable()]
        public struct TicketCountInfo
        {
            /// <summary>
            /// The numer of open and active tickets.
            /// </summary>
            [WebServiceDescription("The numer of open and active tickets.")]
            public int ActiveTicketCount;
            /// <summary>
            /// The number of tickets in follow-up status.
            /// </summary>
            [WebServiceDescription("The number of tickets in follow-up status.")]
            public int FollowUpTicketCount;
            /// <summary>
            /// The numer of open but waiting tickets.
            /// </summary>
            [WebServiceDescription("The numer of open but waiting tickets.")]
            public int WaitingTicketCount;
            /// <summary>
            /// The numeric ID of the brand associated to this record.
            /// </summary>
            [WebServiceDescription("The numeric ID of the brand associated to this record.")]
            public int BrandId;
            /// <summary>
            /// The numeric ID of the department associated to this record.
            /// </summary>
            [WebServiceDescription("The numeric ID of the department associated to this record.")]
            public int DepartmentId;
            /// <summary>
            /// The numeric ID of the group associated to this record.
            /// </summary>
            [WebServiceDescription("The numeric ID of the group associated to this record.")]
            public int GroupId;
            /// <summary>
            /// The numeric ID of the agent associated to this record.
            /// </summary>
            [WebServiceDescription("The numeric ID of the agent associated to this record.")]
            public int UserId;
        }

        /// <summary>
        /// Contains information about the status of the service.
        /// </summary>
        [Serializable()]
        public struct IsAvailableResult
        {
            /// <summary>
            /// True if the service is available.  False if it is not.
            /// </summary>
            [WebServiceDescription("True if the service is available.  False if it is not.")]
            public bool IsAvailable;
        }

        /// <summary>
        /// Contains information about whether a given agent is receiving tickets for a given department-group combination.
        /// </summary>
        [Serializable()]
        public struct ReceivingStatusInfo
        {
            /// <summary>
            /// The friendly name of the department associated to this record.
            /// </summary>
            [WebServiceDescription("The friendly name of the department associated to this record.")]
            public string DepartmentName;
            /// <summary>
            /// The numeric ID of the department associated to this record.
            /// </summary>
            [WebServiceDescription("The numeric ID of the department associated to this record.")]
            public int DepartmentId;
            /// <summary>
            /// The friendly name of the group associated to this record.
            /// </summary>
            [WebServiceDescription("The friendly name of the group associated to this record.")]
            public string GroupName;
            /// <summary>
            /// The numeric ID of the group associated to this record.
            /// </summary>
            [WebServiceDescription("The numeric ID of the group associated to this record.")]
            public int GroupId;
            /// <summary>
            /// True if the agent is receiving tickets for this department/group combination.
            /// </summary>
            [WebServiceDescription("True if the agent is receiving tickets for this department/group combination.")]
            public bool IsReceiving;
        }

        /// <summary>
        /// Contains a list of agent receiving statuses for given department-group pairs, as well as
        /// a result code and message about the details of the operation.
        /// </summary>
        [Serializable()]
        public struct ReceivingStatusInfoArrayResult
        {
            /// <summary>
            /// Returns true if the function call was successful.
            /// </summary>
            [WebServiceDescription("Returns true if the function call was successful.")]
            public bool Result;
            /// <summary>
            /// A result code, which differs by function.
            /// </summary>
            [WebServiceDescription("A result code, which differs by function.")]
            public int ResultCode;
            /// <summary>
            /// A text message explaining the results of the operation, including the reason for any failures.
            /// </summary>
            [WebServiceDescription("A text message explaining the results of the operation, including the reason for any failures.")]
            public string Message;
            /// <summary>
            /// A list of status details, as defined in the ReceivingStatusInfo class.
            /// </summary>
            [WebServiceDescription("A list of status details, as defined in the ReceivingStatusInfo class.")]
            public ReceivingStatusInfo[] ReceivingStatus;
        }

        /// <summary>
        /// Contains details about a custom field of a template associated to a ticket department.
        /// </summary>
        [Serializable()]
        public struct CustomFieldInfo
        {
            /// <summary>
            /// The numeric ID of the custom field.
            /// </summary>
            [WebServiceDescription("The numeric ID of the custom field.")]
            public int CustomFieldId;
            /// <summary>
            /// The numeric ID of the custom field template.
            /// </summary>
            [WebServiceDescription("The numeric ID of the custom field template.")]
            public int CustomTemplateId;
            /// <summary>
            /// The display name of the custom field.
            /// </summary>
            [WebServiceDescription("The display name of the custom field.")]
            public string DisplayName;
            /// <summary>
            /// True if end users are shown this custom field when submitting a ticket.
            /// </summary>
            [WebServiceDescription("True if end users are shown this custom field when submitting a ticket.")]
            public bool IsVisibleToUsers;
            /// <summary>
            /// True if agents are shown this custom field in the management interface.
            /// </summary>
            [WebServiceDescription("True if agents are shown this custom field in the management interface.")]
            public bool IsVisibleToAgents;
            /// <summary>
            /// True if end users are required to fill out this custom field when submitting a ticket.
            /// </summary>
            [WebServiceDescription("True if end users are required to fill out this custom field when submitting a ticket.")]
            public bool IsRequiredByUsers;
            /// <summary>
            /// True if agents are requried to fill out this custom field when replying to a ticket.
            /// </summary>
            [WebServiceDescription("True if agents are requried to fill out this custom field when replying to a ticket.")]
            public bool IsRequiredByAgents;
            /// <summary>
            /// True if agents are requried to fill out this custom field before closing a ticket.
            /// </summary>
            [WebServiceDescription("True if agents are requried to fill out this custom field before closing a ticket.")]
            public bool IsRequiredByAgentsToClose;
            /// <summary>
            /// Order all CustomFieldInfo results by the SortOrder field to ensure they appear in proper order.
            /// </summary>
            [WebServiceDescription("Order all CustomFieldInfo results by the SortOrder field to ensure they appear in proper order.")]
            public int SortOrder;
        }

        /// <summary>
        /// Contains a list of custom field details, as well as
        /// a result code and message about the details of the operation.
        /// </summary>
        [Serializable()]
        public struct CustomFieldInfoArrayResult
        {
            /// <summary>
            /// Returns true if the function call was successful.
            /// </summary>
            [WebServiceDescription("Returns true if the function call was successful.")]
            public bool Result;
            /// <summary>
            /// A result code, which differs by function.
            /// </summary>
            [WebServiceDescription("A result code, which differs by function.")]
            public int ResultCode;
            /// <summary>
            /// A text message explaining the results of the operation, including the reason for any failures.
            /// </summary>
            [WebServiceDescription("A text message explaining the results of the operation, including the reason for any failures.")]
            public string Message;
            /// <summary>
            /// A list of custom field details, as defined in the CustomFieldInfo class.
            /// </summary>
            [WebServiceDescription("A list of custom field details, as defined in the CustomFieldInfo class.")]
            public CustomFieldInfo[] CustomFields;
        }

        /// <summary>
        /// Contains details about an attachment associated to a ticket.
        /// </summary>
        [Serializable()]
        public struct TicketAttachmentInfo
        {
            /// <summary>
            /// The numeric ID of the attachment.
            /// </summary>
            [WebServiceDescription("The numeric ID of the attachment.")]
            public int fileId;
            /// <summary>
            /// The filename as it is stored on the hard disk by BridaNix.
            /// </summary>
            [WebServiceDescription("The filename as it is stored on the hard disk by BridaNix.")]
            public string fileNameOnDisk;
            /// <summary>
            /// The filename as it appeared originally outside of BridaNix.
            /// </summary>
            [WebServiceDescription("The filename as it appeared originally outside of BridaNix.")]
            public string fileNameOriginal;
            /// <summary>
            /// The numeric ID of the user that uploaded the file.
            /// </summary>
            [WebServiceDescription("The numeric ID of the user that uploaded the file.")]
            public int senderUserId;
            /// <summary>
            /// The display name of the user that uploaded the file.
            /// </summary>
            [WebServiceDescription("The display name of the user that uploaded the file.")]
            public string sender;
            /// <summary>
            /// The write date and time on the file, in GMT.
            /// </summary>
            [WebServiceDescription("The write date and time on the file, in GMT.")]
            public DateTime fileDateUtc;
            /// <summary>
            /// The size of the file, in bytes.
            /// </summary>
            [WebServiceDescription("The size of the file, in bytes.")]
            public long fileSizeInBytes;
            /// <summary>
            /// The URL that can be used to directly download the file from BridaNix.
            /// </summary>
            [WebServiceDescription("The URL that can be used to directly download the file from BridaNix.")]
            public string downloadUrl;
        }

        /// <summary>
        /// Contains details about an attachment associated to a message in a ticket, as well as
        /// a result code and message about the details of the operation.
        /// </summary>
        [Serializable()]
        public struct TicketAttachmentInfoResult
        {
            /// <summary>
            /// Returns true if the function call was successful.
            /// </summary>
            [WebServiceDescription("Returns true if the function call was successful.")]
            public bool Result;
            /// <summary>
            /// A result code, which differs by function.
            /// </summary>
            [WebServiceDescription("A result code, which differs by function.")]
            public int ResultCode;
            /// <summary>
            /// A text message explaining the results of the operation, including the reason for any failures.
            /// </summary>
            [WebServiceDescription("A text message explaining the results of the operation, including the reason for any failures.")]
            public string Message;
            /// <summary>
            /// Details about the attachment, as defined in the TicketAttachmentInfo class.
            /// </summary>
            [WebServiceDescription("Details about the attachment, as defined in the TicketAttachmentInfo class.")]
            public TicketAttachmentInfo File;
        }

        /// <summary>
        /// Contains a list of attachment details, as well as
        /// a result code and message about the details of the operation.
        /// </summary>
        [Serializable()]
        public struct TicketAttachmentInfoArrayResult
        {
            /// <summary>
            /// Returns true if the function call was successful.
            /// </summary>
            [WebServiceDescription("Returns true if the function call was successful.")]
            public bool Result;
            /// <summary>
            /// A result code, which differs by function.
            /// </summary>
            [WebServiceDescription("A result code, which differs by function.")]
            public int ResultCode;
            /// <summary>
            /// A text message explaining the results of the operation, including the reason for any failures.
            /// </summary>
            [WebServiceDescription("A text message explaining the results of the operation, including the reason for any failures.")]
            public string Message;
            /// <summary>
            /// A list of attachment details, as defined in the TicketAttachmentInfo class.
            /// </summary>
            [WebServiceDescription("A list of attachment details, as defined in the TicketAttachmentInfo class.")]
            public TicketAttachmentInfo[] Files;
        }

        /// <summary>
        /// Contains details about a comment associated to a ticket.
        /// </summary>
        [Serializable()]
        public struct TicketCommentInfo
        {
            /// <summary>
            /// The numeric ID of the comment.
            /// </summary>
            [WebServiceDescription("The numeric ID of the comment.")]
            public int CommentId;
            /// <summary>
            /// The type of comment.  Possible values are: <ul><li>Note</li><li>Resolution</li><li>TransferNote</li><li>FollowUp</li></ul>
            /// </summary>
            [WebServiceDescription("The type of comment.  Possible values are: <ul><li>Note</li><li>Resolution</li><li>TransferNote</li><li>FollowUp</li></ul>")]
            public string CommentType;
            /// <summary>
            /// The body text of the comment.
            /// </summary>
            [WebServiceDescription("The body text of the comment.")]
            public string CommentText;
            /// <summary>
            /// The date and time the comment was created, in GMT.
            /// </summary>
            [WebServiceDescription("The date and time the comment was created, in GMT.")]
            public DateTime DateEnteredUTC;
            /// <summary>
            /// The numeric ID of the ticket to which this comment is attached.
            /// </summary>
            [WebServiceDescription("The numeric ID of the ticket to which this comment is attached.")]
            public int TicketId;
            /// <summary>
            /// The numeric ID of the user that added the comment.
            /// </summary>
            [WebServiceDescription("The numeric ID of the user that added the comment.")]
            public int UserId;
        }

        /// <summary>
        /// Contains details about a comment in a ticket, as well as
        /// a result code and message about the details of the operation.
        /// </summary>
        [Serializable()]
        public struct TicketCommentInfoResult
        {
            /// <summary>
            /// Returns true if the function call was successful.
            /// </summary>
            [WebServiceDescription("Returns true if the function call was successful.")]
            public bool Result;
            /// <summary>
            /// A result code, which differs by function.
            /// </summary>
            [WebServiceDescription("A result code, which differs by function.")]
            public int ResultCode;
            /// <summary>
            /// A text message explaining the results of the operation, including the reason for any failures.
            /// </summary>
            [WebServiceDescription("A text message explaining the results of the operation, including the reason for any failures.")]
            public string Message;
            /// <summary>
            /// Details about the comment, as defined in the TicketCommentInfo class.
            /// </summary>
            [WebServiceDescription("Details about the comment, as defined in the TicketCommentInfo class.")]
            public TicketCommentInfo Comment;
        }
        #endregion
    }
}
