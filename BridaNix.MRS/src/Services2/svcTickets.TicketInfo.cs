namespace BridaNix.MRS.Services2
{
    using EvbeDex.Common.ExtensionMethods;
    using System;
    using System.Web.Services;

    public partial class svcTickets : WebService
    {
        /// <summary>
        /// Details about a ticket part.
        /// </summary>
        [Serializable]
        public struct TicketPartInfo
        {
            /// <summary>
            /// The numeric ID of the ticket part.
            /// </summary>
            [WebServiceDescription("The numeric ID of the ticket part.")]
            public long PartId;

            /// <summary>
            /// The type of part this is.  Possible values are:
            /// <ul><li>1 = Message</li><li>10 = Note</li><li>11 = Transfer Note</li><li>12 = Resolution</li></ul>
            /// </summary>
            [WebServiceDescription("The type of part this is.  Possible values are: <ul><li>1 = Message</li><li>10 = Note</li><li>11 = Transfer Note</li><li>12 = Resolution</li></ul>")]
            public int Type;

            /// <summary>
            /// The name of the sender of the part.
            /// </summary>
            [WebServiceDescription("The name of the sender of the part.")]
            public string Sender;

            /// <summary>
            /// The name of the recipient of the part.
            /// </summary>
            [WebServiceDescription("The name of the recipient of the part.")]
            public string Recipient;

            /// <summary>
            /// The body text of the part.
            /// </summary>
            [WebServiceDescription("The body text of the part.")]
            public string Description;

            /// <summary>
            /// Indicates whether the message was inbound or outbound.  Possible values are:
            /// <ul><li>0 = End User to Agent</li><li>1 = Agent to End User</li></ul>
            /// </summary>
            [WebServiceDescription("Indicates whether the message was inbound or outbound.  Possible values are: <ul><li>0 = End User to Agent</li><li>1 = Agent to End User</li></ul>")]
            public int Direction;

            /// <summary>
            /// The date and time the part was created, in GMT.
            /// </summary>
            [WebServiceDescription("The date and time the part was created, in GMT.")]
            public DateTime CreationDateUtc;

            /// <summary>
            /// The values of Type.
            /// </summary>
            public static class PartType
            {
                public const int Message = 1;
            }
        }

        /// <summary>
        /// Details about a ticket.
        /// </summary>
        [Serializable]
        public struct TicketInfo
        {
            /// <summary>
            /// The numeric ID of the ticket.
            /// </summary>
            [WebServiceDescription("The numeric ID of the ticket.")]
            public int ID;

            /// <summary>
            /// The numeric ID of the agent assigned to the ticket.
            /// </summary>
            [WebServiceDescription("The numeric ID of the agent assigned to the ticket.")]
            public int IdAgent;

            /// <summary>
            /// The numeric ID of the end user that submitted the ticket.
            /// </summary>
            [WebServiceDescription("The numeric ID of the end user that submitted the ticket.")]
            public int IdCustomer;

            /// <summary>
            /// True if the ticket is active.  False if the ticket is waiting or closed.
            /// </summary>
            [WebServiceDescription("True if the ticket is active.  False if the ticket is waiting or closed.")]
            public bool IsActive;

            /// <summary>
            /// True if the ticket is open or waiting.  False if it is closed.
            /// </summary>
            [WebServiceDescription("True if the ticket is open or waiting.  False if it is closed.")]
            public bool IsOpen;

            /// <summary>
            /// True if the ticket should appear in the follow-up section of BridaNix.
            /// </summary>
            [WebServiceDescription("True if the ticket should appear in the follow-up section of BridaNix.")]
            public bool ShowInFollowUpView;

            /// <summary>
            /// The text-based unique ticket number.
            /// </summary>
            [WebServiceDescription("The text-based unique ticket number.")]
            public string TicketNumber;

            /// <summary>
            /// The subject of the ticket.
            /// </summary>
            [WebServiceDescription("The subject of the ticket.")]
            public string Subject;

            /// <summary>
            /// The email address of the end user.
            /// </summary>
            [WebServiceDescription("The email address of the end user.")]
            public string CustomerEmailAddress;

            /// <summary>
            /// The date and time of the last reply to the ticket, in GMT.
            /// </summary>
            [WebServiceDescription("The date and time of the last reply to the ticket, in GMT.")]
            public DateTime LastReplyDateUtc;

            /// <summary>
            /// The numeric ID of the department to which the ticket is assigned.
            /// </summary>
            [WebServiceDescription("The numeric ID of the department to which the ticket is assigned.")]
            public int IdDepartment;

            /// <summary>
            /// The numeric ID of the group to which the ticket is assigned.
            /// </summary>
            [WebServiceDescription("The numeric ID of the group to which the ticket is assigned.")]
            public int IdGroup;

            /// <summary>
            /// True if the ticket is marked as deleted.
            /// </summary>
            [WebServiceDescription("True if the ticket is marked as deleted.")]
            public bool IsDeleted;

            /// <summary>
            /// True if the ticket is pinned to the agent specified in IdAgent.
            /// </summary>
            [WebServiceDescription("True if the ticket is pinned to the agent specified in IdAgent.")]
            public bool IsPinnedToAgent;

            /// <summary>
            /// True if the ticket is marked as spam.  If IsDeleted is false, this flag should be ignored.
            /// </summary>
            [WebServiceDescription("True if the ticket is marked as spam.  If IsDeleted is false, this flag should be ignored.")]
            public bool IsSpam;

            /// <summary>
            /// The total number of messages from the end user.
            /// </summary>
            [WebServiceDescription("The total number of messages from the end user.")]
            public int ReplyCountIn;

            /// <summary>
            /// The total number of messages from agents.
            /// </summary>
            [WebServiceDescription("The total number of messages from agents.")]
            public int ReplyCountOut;

            /// <summary>
            /// True if the ticket is marked as needing follow-up.
            /// </summary>
            [WebServiceDescription("True if the ticket is marked as needing follow-up.")]
            public bool RequiresFollowUp;

            /// <summary>
            /// The priority of the ticket.  Default priority IDs are:
            /// <ul><li>1 = Low</li><li>2 = Normal</li><li>3 = High</li><li>4 = Urgent</li></ul>
            /// </summary>
            [WebServiceDescription("The priority of the ticket.  Default priority IDs are: <ul><li>1 = Low</li><li>2 = Normal</li><li>3 = High</li><li>4 = Urgent</li></ul>")]
            public int Priority;
        }

        /// <summary>
        /// The results of a query requesting a list of tickets.
        /// </summary>
        [Serializable]
        public struct TicketInfoArrayResult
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
            /// A list of ticket details, as defined in the TicketInfo class.
            /// </summary>
            [WebServiceDescription("A list of ticket details, as defined in the TicketInfo class.")]
            public TicketInfo[] Tickets;
        }

        /// <summary>
        /// The results of a query requesting details about a single ticket.
        /// </summary>
        [Serializable]
        public struct TicketInfoResult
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
            /// Details about the ticket, as defined in the TicketInfo class.
            /// </summary>
            [WebServiceDescription("Details about the ticket, as defined in the TicketInfo class.")]
            public TicketInfo Ticket;
        }

        /// <summary>
        /// The results of a query requesting the body for a ticket message.
        /// </summary>
        [Serializable]
        public struct TicketMessageBodyResult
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
            /// The body text of the message.
            /// </summary>
            [WebServiceDescription("The body text of the message.")]
            public string messageBody;
        }

        /// <summary>
        /// The results of a query requesting the parts for a ticket.
        /// </summary>
        [Serializable]
        public struct TicketPartInfoArrayResult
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
            /// A list of ticket part details, as defined in the TicketPartInfo class.
            /// </summary>
            [WebServiceDescription("A list of ticket part details, as defined in the TicketPartInfo class.")]
            public TicketPartInfo[] Parts;
        }

        /// <summary>
        /// The results of a query requesting details about a specific ticket part.
        /// </summary>
        [Serializable]
        public struct TicketPartInfoResult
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
            /// Details about the ticket part, as defined in the TicketPartInfo class.
            /// </summary>
            [WebServiceDescription("Details about the ticket part, as defined in the TicketPartInfo class.")]
            public TicketPartInfo Part;
        }

        /// <summary>
        /// Details about an event on a ticket.
        /// </summary>
        [Serializable]
        public struct TicketEventInfo
        {
            /// <summary>
            /// The date and time that the event occurred, in GMT.
            /// </summary>
            [WebServiceDescription("The date and time that the event occurred, in GMT.")]
            public DateTime EventDateUtc;

            /// <summary>
            /// The short description of the event.
            /// </summary>
            [WebServiceDescription("The short description of the event.")]
            public string Description;

            /// <summary>
            /// The body text of the event.
            /// </summary>
            [WebServiceDescription("The body text of the event.")]
            public string Details;

            /// <summary>
            /// The name of the user that was taking action at the time.
            /// </summary>
            [WebServiceDescription("The name of the user that was taking action at the time.")]
            public string UserTakingAction;
        }

        /// <summary>
        /// The results of a query requesting the list of events for a ticket.
        /// </summary>
        [Serializable]
        public struct TicketEventInfoArrayResult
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
            /// A list of event details, as defined in the TicketEventInfo class.
            /// </summary>
            [WebServiceDescription("A list of event details, as defined in the TicketEventInfo class.")]
            public TicketEventInfo[] Events;
        }

        /// <summary>
        /// The results of a query requesting the total count of tickets at each stage of the ticket life-cycle.
        /// </summary>
        [Serializable]
        public struct TicketCountInfoArrayResult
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
            /// A list of ticket count details, as defined in the TicketCountInfo class.
            /// </summary>
            [WebServiceDescription("A list of ticket count details, as defined in the TicketCountInfo class.")]
            public TicketCountInfo[] TicketCounts;
        }
    }
}
