using System;
using System.Collections.Generic;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.MRS.HelperClasses;
using TimeZoneInfo = EvbeDex.Common.TimeZone.TimeZoneInfo;

namespace BridaNix.MRS.Services
{
    /// <summary>
    /// Hands a ticket on to another installation (Services2 svcTickets.TransferTicketToInstance)
    /// through that installation's ticket web service, Services/svcTickets.asmx: the ticket is made
    /// there from the customer's first message, the later messages follow, and it is transferred to
    /// the target group and agent with the transfer note, the target status, priority and pin. Here
    /// the ticket keeps the status the caller gave it and gets a transfer note; when the other
    /// installation refuses or cannot be reached, the ticket gets its original status back.
    /// </summary>
    public class TransferTicketThread
    {
        private readonly TransferServerEntity transferServer;
        private readonly TicketEntity ticket;
        private readonly TimeZoneInfo timeZone;
        private readonly int originalTicketStatus;

        public TransferTicketThread(TransferServerEntity transferServer, TicketEntity ticket, TimeZoneInfo adminTimeZone, int originalTicketStatus)
        {
            this.transferServer = transferServer;
            this.ticket = ticket;
            this.timeZone = adminTimeZone;
            this.originalTicketStatus = originalTicketStatus;
        }

        /// <summary> The agent the local changes are saved as </summary>
        public int UserID { get; set; }
        public string TransferNote { get; set; }
        /// <summary> Department, group and agent IDs in the other installation's database </summary>
        public int TargetDepartmentID { get; set; }
        public int TargetGroupID { get; set; }
        public int TargetUserID { get; set; }
        /// <summary> Display names of the target group and agent, for the note kept here </summary>
        public string TargetGroupName { get; set; }
        public string TargetAgentName { get; set; }
        /// <summary> 1 open, 2 waiting, 3 closed; any other value leaves the status the other side gives </summary>
        public int TargetStatusID { get; set; }
        /// <summary> 0 or less leaves the priority the other side gives </summary>
        public int TargetPriorityID { get; set; }
        public bool Pin { get; set; }

        public void Start()
        {
            var t = new Thread(DoWork)
            {
                Name = "TransferTicketThread",
                IsBackground = true
            };
            t.Start();
        }

        private void DoWork()
        {
            try
            {
                Transfer();
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to transfer ticket number '" + ticket.TicketNumber + "' to " + transferServer.DisplayName);
                TicketEntity current = TicketEntity.Get(ticket.TicketID);
                if (current != null && current.ChangeStatus(originalTicketStatus, TicketEntity.StatusChangeType.Machine))
                    current.Save(UserID, InterfaceUsedTypes.WebService);
            }
        }

        /// <summary>
        /// Makes the ticket in the other installation; throws when the other side refuses a step.
        /// </summary>
        private void Transfer()
        {
            var client = new TicketService(transferServer.ServerUrl.TrimEnd('/') + "/Services/svcTickets.asmx");
            string user = transferServer.Username, password = transferServer.Password;

            List<TicketMessageEntity> messages = TicketMessageEntity.GetByTicket(ticket.TicketID, false);
            string firstBody = messages.Count > 0 ? messages[0].BodyContentRaw : string.Empty;
            svcTickets.StringRequestResult created = client.CreateTicket(user, password, TargetDepartmentID, ticket.CustomerEmailAddress, ticket.Subject, firstBody, true, false);
            Check(created.Result, created.Message);
            string number = created.RequestResult;

            for (int i = 1; i < messages.Count; i++)
            {
                TicketMessageEntity m = messages[i];
                svcTickets.GenericResult added = client.AddMessageToTicket(user, password, number, m.FromAddress, m.ToAddress, m.CcAddresses, m.Subject, m.BodyContentRaw, true,
                    m.MessageDirection == TicketMessageEntity.Direction_ToCustomer, false);
                Check(added.Result, added.Message);
            }

            string status = TargetStatusID == (int)TicketStatusEntity.TicketStatusTypes.Open ? "open" : TargetStatusID == (int)TicketStatusEntity.TicketStatusTypes.WaitingForCustomer ? "waiting" : TargetStatusID == (int)TicketStatusEntity.TicketStatusTypes.Closed ? "closed" : string.Empty;
            svcTickets.GenericResult transferred = client.TransferTicket(user, password, number, TargetGroupID, TargetUserID, TransferNote ?? string.Empty, status);
            Check(transferred.Result, transferred.Message);

            var properties = new List<string>();
            if (TargetPriorityID > 0)
                properties.Add("TicketPriorityID=" + TargetPriorityID);
            if (Pin)
                properties.Add("IsPinnedToAgent=true");
            if (properties.Count > 0)
            {
                svcTickets.GenericResult set = client.SetTicketProperties(user, password, number, properties.ToArray());
                Check(set.Result, set.Message);
            }

            DateTime when = timeZone != null ? timeZone.ConvertFromUtc(DateTime.UtcNow) : DateTime.UtcNow;
            string note = string.Format("This ticket was transferred on {0} to {1} ({2} / {3}) as ticket {4}.", when, transferServer.DisplayName, TargetGroupName, TargetAgentName, number);
            if (!string.IsNullOrEmpty(TransferNote))
                note += "\r\n\r\n" + TransferNote;
            TicketHandling.AddComment(ticket.TicketID, UserID, CommentTypeEntity.CommentTypes.TransferNote, note);
        }

        private static void Check(bool result, string message)
        {
            if (!result)
                throw new InvalidOperationException(message);
        }

        /// <summary>
        /// Client of the other installation's Services/svcTickets.asmx, with the methods a transfer
        /// uses.
        /// </summary>
        [WebServiceBinding(Name = "svcTicketsSoap", Namespace = Ns)]
        private class TicketService : SoapHttpClientProtocol
        {
            private const string Ns = "http://www.evbedex.com/Products/BridaNix/Services/svcTickets";

            public TicketService(string url)
            {
                Url = url;
            }

            [SoapDocumentMethod(Ns + "/CreateTicket", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
            public svcTickets.StringRequestResult CreateTicket(string agentUsername, string agentPassword, int departmentID, string fromAddress, string subject, string body, bool isHtml, bool sendAutoResponder)
            {
                return (svcTickets.StringRequestResult)Invoke("CreateTicket", new object[] { agentUsername, agentPassword, departmentID, fromAddress, subject, body, isHtml, sendAutoResponder })[0];
            }

            [SoapDocumentMethod(Ns + "/AddMessageToTicket", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
            public svcTickets.GenericResult AddMessageToTicket(string agentUsername, string agentPassword, string ticketNumber, string fromAddress, string toAddress, string ccAddress, string subject, string body, bool isHtml, bool toCustomer, bool sendEmail)
            {
                return (svcTickets.GenericResult)Invoke("AddMessageToTicket", new object[] { agentUsername, agentPassword, ticketNumber, fromAddress, toAddress, ccAddress, subject, body, isHtml, toCustomer, sendEmail })[0];
            }

            [SoapDocumentMethod(Ns + "/TransferTicket", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
            public svcTickets.GenericResult TransferTicket(string agentUsername, string agentPassword, string ticketNumber, int targetGroupID, int targetAgentID, string transferComment, string ticketStatus)
            {
                return (svcTickets.GenericResult)Invoke("TransferTicket", new object[] { agentUsername, agentPassword, ticketNumber, targetGroupID, targetAgentID, transferComment, ticketStatus })[0];
            }

            [SoapDocumentMethod(Ns + "/SetTicketProperties", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
            public svcTickets.GenericResult SetTicketProperties(string agentUsername, string agentPassword, string ticketNumber, string[] ticketPropertyValues)
            {
                return (svcTickets.GenericResult)Invoke("SetTicketProperties", new object[] { agentUsername, agentPassword, ticketNumber, ticketPropertyValues })[0];
            }
        }
    }
}
