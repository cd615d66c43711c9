namespace BridaNix.MRS.TicketsService {
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="svcTicketsSoap", Namespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx")]
    public class svcTickets : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetTicketNoteOperationCompleted;

        private System.Threading.SendOrPostCallback AddTicketNoteOperationCompleted;

        private System.Threading.SendOrPostCallback AddTicketNoteHtmlOperationCompleted;

        private System.Threading.SendOrPostCallback AddTicketNoteHtmlWithDateOperationCompleted;

        private System.Threading.SendOrPostCallback EditTicketNoteOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketsBySearchOperationCompleted;

        private System.Threading.SendOrPostCallback AddTicketTimeLogOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketTimeLogOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketTimeLogsOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketInfoOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketInfoByTicketNumberOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketEventHistoryOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketMessagePlainTextOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketMessageHtmlOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketConversationPartListOperationCompleted;

        private System.Threading.SendOrPostCallback CreateTicketFromCustomerOperationCompleted;

        private System.Threading.SendOrPostCallback CreateTicketFromCustomerWithDateOperationCompleted;

        private System.Threading.SendOrPostCallback CreateTicketOperationCompleted;

        private System.Threading.SendOrPostCallback CreateTicketWithDateOperationCompleted;

        private System.Threading.SendOrPostCallback AddMessageToTicketOperationCompleted;

        private System.Threading.SendOrPostCallback AddMessageToTicketWithDateOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketCounts_AgentOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketCounts_GlobalOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketCountOperationCompleted;

        private System.Threading.SendOrPostCallback GetGroupTicketInfoOperationCompleted;

        private System.Threading.SendOrPostCallback CloseTicketOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketStatusOperationCompleted;

        private System.Threading.SendOrPostCallback SetFollowUpOperationCompleted;

        private System.Threading.SendOrPostCallback RemoveFollowUpOperationCompleted;

        private System.Threading.SendOrPostCallback GetCustomFieldControlsOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketCustomFieldsListOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketCustomFieldsOperationCompleted;

        private System.Threading.SendOrPostCallback SetTicketCustomFieldsOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketPropertiesListOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketPropertiesOperationCompleted;

        private System.Threading.SendOrPostCallback SetTicketPropertiesOperationCompleted;

        private System.Threading.SendOrPostCallback TransferTicketOperationCompleted;

        private System.Threading.SendOrPostCallback TransferTicketToInstanceOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketURLOperationCompleted;

        private System.Threading.SendOrPostCallback AppendToTicketAttachmentOperationCompleted;

        private System.Threading.SendOrPostCallback AddTicketAttachmentOperationCompleted;

        private System.Threading.SendOrPostCallback GetTicketAttachmentsOperationCompleted;

        private System.Threading.SendOrPostCallback HandOffActiveTicketsOperationCompleted;

        private System.Threading.SendOrPostCallback SetAgentReceivingStatusOperationCompleted;

        private System.Threading.SendOrPostCallback GetAgentReceivingStatusOperationCompleted;

        private System.Threading.SendOrPostCallback SetAgentReceivingStatusForAllGroupsOperationCompleted;

        private System.Threading.SendOrPostCallback PingServiceOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public svcTickets() {
            this.Url = global::BridaNix.MRS.Properties.Settings.Default.BridaNix_MRS_TicketsService_svcTickets;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event GetTicketNoteCompletedEventHandler GetTicketNoteCompleted;
        
        public event AddTicketNoteCompletedEventHandler AddTicketNoteCompleted;
        
        public event AddTicketNoteHtmlCompletedEventHandler AddTicketNoteHtmlCompleted;
        
        public event AddTicketNoteHtmlWithDateCompletedEventHandler AddTicketNoteHtmlWithDateCompleted;
        
        public event EditTicketNoteCompletedEventHandler EditTicketNoteCompleted;
        
        public event GetTicketsBySearchCompletedEventHandler GetTicketsBySearchCompleted;
        
        public event AddTicketTimeLogCompletedEventHandler AddTicketTimeLogCompleted;
        
        public event GetTicketTimeLogCompletedEventHandler GetTicketTimeLogCompleted;
        
        public event GetTicketTimeLogsCompletedEventHandler GetTicketTimeLogsCompleted;
        
        public event GetTicketInfoCompletedEventHandler GetTicketInfoCompleted;
        
        public event GetTicketInfoByTicketNumberCompletedEventHandler GetTicketInfoByTicketNumberCompleted;
        
        public event GetTicketEventHistoryCompletedEventHandler GetTicketEventHistoryCompleted;

        public event GetTicketMessagePlainTextCompletedEventHandler GetTicketMessagePlainTextCompleted;
        
        public event GetTicketMessageHtmlCompletedEventHandler GetTicketMessageHtmlCompleted;

        public event GetTicketConversationPartListCompletedEventHandler GetTicketConversationPartListCompleted;

        public event CreateTicketFromCustomerCompletedEventHandler CreateTicketFromCustomerCompleted;

        public event CreateTicketFromCustomerWithDateCompletedEventHandler CreateTicketFromCustomerWithDateCompleted;

        public event CreateTicketCompletedEventHandler CreateTicketCompleted;

        public event CreateTicketWithDateCompletedEventHandler CreateTicketWithDateCompleted;

        public event AddMessageToTicketCompletedEventHandler AddMessageToTicketCompleted;

        public event AddMessageToTicketWithDateCompletedEventHandler AddMessageToTicketWithDateCompleted;

        public event GetTicketCounts_AgentCompletedEventHandler GetTicketCounts_AgentCompleted;

        public event GetTicketCounts_GlobalCompletedEventHandler GetTicketCounts_GlobalCompleted;

        public event GetTicketCountCompletedEventHandler GetTicketCountCompleted;

        public event GetGroupTicketInfoCompletedEventHandler GetGroupTicketInfoCompleted;

        public event CloseTicketCompletedEventHandler CloseTicketCompleted;

        public event GetTicketStatusCompletedEventHandler GetTicketStatusCompleted;

        public event SetFollowUpCompletedEventHandler SetFollowUpCompleted;

        public event RemoveFollowUpCompletedEventHandler RemoveFollowUpCompleted;

        public event GetCustomFieldControlsCompletedEventHandler GetCustomFieldControlsCompleted;

        public event GetTicketCustomFieldsListCompletedEventHandler GetTicketCustomFieldsListCompleted;

        public event GetTicketCustomFieldsCompletedEventHandler GetTicketCustomFieldsCompleted;

        public event SetTicketCustomFieldsCompletedEventHandler SetTicketCustomFieldsCompleted;

        public event GetTicketPropertiesListCompletedEventHandler GetTicketPropertiesListCompleted;

        public event GetTicketPropertiesCompletedEventHandler GetTicketPropertiesCompleted;

        public event SetTicketPropertiesCompletedEventHandler SetTicketPropertiesCompleted;

        public event TransferTicketCompletedEventHandler TransferTicketCompleted;

        public event TransferTicketToInstanceCompletedEventHandler TransferTicketToInstanceCompleted;

        public event GetTicketURLCompletedEventHandler GetTicketURLCompleted;

        public event AppendToTicketAttachmentCompletedEventHandler AppendToTicketAttachmentCompleted;

        public event AddTicketAttachmentCompletedEventHandler AddTicketAttachmentCompleted;

        public event GetTicketAttachmentsCompletedEventHandler GetTicketAttachmentsCompleted;

        public event HandOffActiveTicketsCompletedEventHandler HandOffActiveTicketsCompleted;

        public event SetAgentReceivingStatusCompletedEventHandler SetAgentReceivingStatusCompleted;

        public event GetAgentReceivingStatusCompletedEventHandler GetAgentReceivingStatusCompleted;

        public event SetAgentReceivingStatusForAllGroupsCompletedEventHandler SetAgentReceivingStatusForAllGroupsCompleted;

        public event PingServiceCompletedEventHandler PingServiceCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketNote" +
            "", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketCommentInfoResult GetTicketNote(string authUserName, string authPassword, int commentId) {
            object[] results = this.Invoke("GetTicketNote", new object[] {
                        authUserName,
                        authPassword,
                        commentId});
            return ((TicketCommentInfoResult)(results[0]));
        }
        
        public void GetTicketNoteAsync(string authUserName, string authPassword, int commentId) {
            this.GetTicketNoteAsync(authUserName, authPassword, commentId, null);
        }
        
        public void GetTicketNoteAsync(string authUserName, string authPassword, int commentId, object userState) {
            if ((this.GetTicketNoteOperationCompleted == null)) {
                this.GetTicketNoteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketNoteOperationCompleted);
            }
            this.InvokeAsync("GetTicketNote", new object[] {
                        authUserName,
                        authPassword,
                        commentId}, this.GetTicketNoteOperationCompleted, userState);
        }
        
        private void OnGetTicketNoteOperationCompleted(object arg) {
            if ((this.GetTicketNoteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketNoteCompleted(this, new GetTicketNoteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/AddTicketNote", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult AddTicketNote(string authUserName, string authPassword, string ticketNumber, string messageType, string notetext) {
            object[] results = this.Invoke("AddTicketNote", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        messageType,
                        notetext});
            return ((GenericResult)(results[0]));
        }
        
        public void AddTicketNoteAsync(string authUserName, string authPassword, string ticketNumber, string messageType, string notetext) {
            this.AddTicketNoteAsync(authUserName, authPassword, ticketNumber, messageType, notetext, null);
        }
        
        public void AddTicketNoteAsync(string authUserName, string authPassword, string ticketNumber, string messageType, string notetext, object userState) {
            if ((this.AddTicketNoteOperationCompleted == null)) {
                this.AddTicketNoteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTicketNoteOperationCompleted);
            }
            this.InvokeAsync("AddTicketNote", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        messageType,
                        notetext}, this.AddTicketNoteOperationCompleted, userState);
        }
        
        private void OnAddTicketNoteOperationCompleted(object arg) {
            if ((this.AddTicketNoteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTicketNoteCompleted(this, new AddTicketNoteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/AddTicketNoteHtml" +
            "", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult AddTicketNoteHtml(string authUserName, string authPassword, string ticketNumber, string messageType, string notetext) {
            object[] results = this.Invoke("AddTicketNoteHtml", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        messageType,
                        notetext});
            return ((GenericResult)(results[0]));
        }
        
        public void AddTicketNoteHtmlAsync(string authUserName, string authPassword, string ticketNumber, string messageType, string notetext) {
            this.AddTicketNoteHtmlAsync(authUserName, authPassword, ticketNumber, messageType, notetext, null);
        }
        
        public void AddTicketNoteHtmlAsync(string authUserName, string authPassword, string ticketNumber, string messageType, string notetext, object userState) {
            if ((this.AddTicketNoteHtmlOperationCompleted == null)) {
                this.AddTicketNoteHtmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTicketNoteHtmlOperationCompleted);
            }
            this.InvokeAsync("AddTicketNoteHtml", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        messageType,
                        notetext}, this.AddTicketNoteHtmlOperationCompleted, userState);
        }
        
        private void OnAddTicketNoteHtmlOperationCompleted(object arg) {
            if ((this.AddTicketNoteHtmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTicketNoteHtmlCompleted(this, new AddTicketNoteHtmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/AddTicketNoteHtmlWit" +
            "hDate", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult AddTicketNoteHtmlWithDate(string authUserName, string authPassword, string ticketNumber, string messageType, string notetext, System.DateTime dateEnteredUTC) {
            object[] results = this.Invoke("AddTicketNoteHtmlWithDate", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        messageType,
                        notetext,
                        dateEnteredUTC});
            return ((GenericResult)(results[0]));
        }
        
        public void AddTicketNoteHtmlWithDateAsync(string authUserName, string authPassword, string ticketNumber, string messageType, string notetext, System.DateTime dateEnteredUTC) {
            this.AddTicketNoteHtmlWithDateAsync(authUserName, authPassword, ticketNumber, messageType, notetext, dateEnteredUTC, null);
        }
        
        public void AddTicketNoteHtmlWithDateAsync(string authUserName, string authPassword, string ticketNumber, string messageType, string notetext, System.DateTime dateEnteredUTC, object userState) {
            if ((this.AddTicketNoteHtmlWithDateOperationCompleted == null)) {
                this.AddTicketNoteHtmlWithDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTicketNoteHtmlWithDateOperationCompleted);
            }
            this.InvokeAsync("AddTicketNoteHtmlWithDate", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        messageType,
                        notetext,
                        dateEnteredUTC}, this.AddTicketNoteHtmlWithDateOperationCompleted, userState);
        }
        
        private void OnAddTicketNoteHtmlWithDateOperationCompleted(object arg) {
            if ((this.AddTicketNoteHtmlWithDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTicketNoteHtmlWithDateCompleted(this, new AddTicketNoteHtmlWithDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/EditTicketNote", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult EditTicketNote(string authUsername, string authPassword, int commentId, string ticketNumber, string messageType, string noteText) {
            object[] results = this.Invoke("EditTicketNote", new object[] {
                        authUsername,
                        authPassword,
                        commentId,
                        ticketNumber,
                        messageType,
                        noteText});
            return ((GenericResult)(results[0]));
        }
        
        public void EditTicketNoteAsync(string authUsername, string authPassword, int commentId, string ticketNumber, string messageType, string noteText) {
            this.EditTicketNoteAsync(authUsername, authPassword, commentId, ticketNumber, messageType, noteText, null);
        }
        
        public void EditTicketNoteAsync(string authUsername, string authPassword, int commentId, string ticketNumber, string messageType, string noteText, object userState) {
            if ((this.EditTicketNoteOperationCompleted == null)) {
                this.EditTicketNoteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEditTicketNoteOperationCompleted);
            }
            this.InvokeAsync("EditTicketNote", new object[] {
                        authUsername,
                        authPassword,
                        commentId,
                        ticketNumber,
                        messageType,
                        noteText}, this.EditTicketNoteOperationCompleted, userState);
        }
        
        private void OnEditTicketNoteOperationCompleted(object arg) {
            if ((this.EditTicketNoteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EditTicketNoteCompleted(this, new EditTicketNoteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketsBySearch", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketInfoArrayResult GetTicketsBySearch(string authUserName, string authPassword, string[] searchCriteria) {
            object[] results = this.Invoke("GetTicketsBySearch", new object[] {
                        authUserName,
                        authPassword,
                        searchCriteria});
            return ((TicketInfoArrayResult)(results[0]));
        }
        
        public void GetTicketsBySearchAsync(string authUserName, string authPassword, string[] searchCriteria) {
            this.GetTicketsBySearchAsync(authUserName, authPassword, searchCriteria, null);
        }
        
        public void GetTicketsBySearchAsync(string authUserName, string authPassword, string[] searchCriteria, object userState) {
            if ((this.GetTicketsBySearchOperationCompleted == null)) {
                this.GetTicketsBySearchOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketsBySearchOperationCompleted);
            }
            this.InvokeAsync("GetTicketsBySearch", new object[] {
                        authUserName,
                        authPassword,
                        searchCriteria}, this.GetTicketsBySearchOperationCompleted, userState);
        }
        
        private void OnGetTicketsBySearchOperationCompleted(object arg) {
            if ((this.GetTicketsBySearchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketsBySearchCompleted(this, new GetTicketsBySearchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/AddTicketTimeLog", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult AddTicketTimeLog(string authUserName, string authPassword, int ticketId, string subject, int agentID, int timeLogCategoryID, string description, System.DateTime dateStartUTC, System.DateTime dateEndUTC, bool isBillable) {
            object[] results = this.Invoke("AddTicketTimeLog", new object[] {
                        authUserName,
                        authPassword,
                        ticketId,
                        subject,
                        agentID,
                        timeLogCategoryID,
                        description,
                        dateStartUTC,
                        dateEndUTC,
                        isBillable});
            return ((GenericResult)(results[0]));
        }
        
        public void AddTicketTimeLogAsync(string authUserName, string authPassword, int ticketId, string subject, int agentID, int timeLogCategoryID, string description, System.DateTime dateStartUTC, System.DateTime dateEndUTC, bool isBillable) {
            this.AddTicketTimeLogAsync(authUserName, authPassword, ticketId, subject, agentID, timeLogCategoryID, description, dateStartUTC, dateEndUTC, isBillable, null);
        }
        
        public void AddTicketTimeLogAsync(string authUserName, string authPassword, int ticketId, string subject, int agentID, int timeLogCategoryID, string description, System.DateTime dateStartUTC, System.DateTime dateEndUTC, bool isBillable, object userState) {
            if ((this.AddTicketTimeLogOperationCompleted == null)) {
                this.AddTicketTimeLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTicketTimeLogOperationCompleted);
            }
            this.InvokeAsync("AddTicketTimeLog", new object[] {
                        authUserName,
                        authPassword,
                        ticketId,
                        subject,
                        agentID,
                        timeLogCategoryID,
                        description,
                        dateStartUTC,
                        dateEndUTC,
                        isBillable}, this.AddTicketTimeLogOperationCompleted, userState);
        }
        
        private void OnAddTicketTimeLogOperationCompleted(object arg) {
            if ((this.AddTicketTimeLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTicketTimeLogCompleted(this, new AddTicketTimeLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketTimeLog", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TimeLogInfoResult GetTicketTimeLog(string authUserName, string authPassword, int ticketId, int timeLogId) {
            object[] results = this.Invoke("GetTicketTimeLog", new object[] {
                        authUserName,
                        authPassword,
                        ticketId,
                        timeLogId});
            return ((TimeLogInfoResult)(results[0]));
        }
        
        public void GetTicketTimeLogAsync(string authUserName, string authPassword, int ticketId, int timeLogId) {
            this.GetTicketTimeLogAsync(authUserName, authPassword, ticketId, timeLogId, null);
        }
        
        public void GetTicketTimeLogAsync(string authUserName, string authPassword, int ticketId, int timeLogId, object userState) {
            if ((this.GetTicketTimeLogOperationCompleted == null)) {
                this.GetTicketTimeLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketTimeLogOperationCompleted);
            }
            this.InvokeAsync("GetTicketTimeLog", new object[] {
                        authUserName,
                        authPassword,
                        ticketId,
                        timeLogId}, this.GetTicketTimeLogOperationCompleted, userState);
        }
        
        private void OnGetTicketTimeLogOperationCompleted(object arg) {
            if ((this.GetTicketTimeLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketTimeLogCompleted(this, new GetTicketTimeLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketTimeLogs", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TimeLogInfoArrayResult GetTicketTimeLogs(string authUserName, string authPassword, int ticketId) {
            object[] results = this.Invoke("GetTicketTimeLogs", new object[] {
                        authUserName,
                        authPassword,
                        ticketId});
            return ((TimeLogInfoArrayResult)(results[0]));
        }
        
        public void GetTicketTimeLogsAsync(string authUserName, string authPassword, int ticketId) {
            this.GetTicketTimeLogsAsync(authUserName, authPassword, ticketId, null);
        }
        
        public void GetTicketTimeLogsAsync(string authUserName, string authPassword, int ticketId, object userState) {
            if ((this.GetTicketTimeLogsOperationCompleted == null)) {
                this.GetTicketTimeLogsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketTimeLogsOperationCompleted);
            }
            this.InvokeAsync("GetTicketTimeLogs", new object[] {
                        authUserName,
                        authPassword,
                        ticketId}, this.GetTicketTimeLogsOperationCompleted, userState);
        }
        
        private void OnGetTicketTimeLogsOperationCompleted(object arg) {
            if ((this.GetTicketTimeLogsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketTimeLogsCompleted(this, new GetTicketTimeLogsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketInfo", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketInfoResult GetTicketInfo(string authUserName, string authPassword, int ticketId) {
            object[] results = this.Invoke("GetTicketInfo", new object[] {
                        authUserName,
                        authPassword,
                        ticketId});
            return ((TicketInfoResult)(results[0]));
        }
        
        public void GetTicketInfoAsync(string authUserName, string authPassword, int ticketId) {
            this.GetTicketInfoAsync(authUserName, authPassword, ticketId, null);
        }
        
        public void GetTicketInfoAsync(string authUserName, string authPassword, int ticketId, object userState) {
            if ((this.GetTicketInfoOperationCompleted == null)) {
                this.GetTicketInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketInfoOperationCompleted);
            }
            this.InvokeAsync("GetTicketInfo", new object[] {
                        authUserName,
                        authPassword,
                        ticketId}, this.GetTicketInfoOperationCompleted, userState);
        }
        
        private void OnGetTicketInfoOperationCompleted(object arg) {
            if ((this.GetTicketInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketInfoCompleted(this, new GetTicketInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketInfoByTic" +
            "ketNumber", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketInfoResult GetTicketInfoByTicketNumber(string authUserName, string authPassword, string ticketNumber) {
            object[] results = this.Invoke("GetTicketInfoByTicketNumber", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber});
            return ((TicketInfoResult)(results[0]));
        }
        
        public void GetTicketInfoByTicketNumberAsync(string authUserName, string authPassword, string ticketNumber) {
            this.GetTicketInfoByTicketNumberAsync(authUserName, authPassword, ticketNumber, null);
        }
        
        public void GetTicketInfoByTicketNumberAsync(string authUserName, string authPassword, string ticketNumber, object userState) {
            if ((this.GetTicketInfoByTicketNumberOperationCompleted == null)) {
                this.GetTicketInfoByTicketNumberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketInfoByTicketNumberOperationCompleted);
            }
            this.InvokeAsync("GetTicketInfoByTicketNumber", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber}, this.GetTicketInfoByTicketNumberOperationCompleted, userState);
        }
        
        private void OnGetTicketInfoByTicketNumberOperationCompleted(object arg) {
            if ((this.GetTicketInfoByTicketNumberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketInfoByTicketNumberCompleted(this, new GetTicketInfoByTicketNumberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketEventHist" +
            "ory", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketEventInfoArrayResult GetTicketEventHistory(string authUserName, string authPassword, int ticketId) {
            object[] results = this.Invoke("GetTicketEventHistory", new object[] {
                        authUserName,
                        authPassword,
                        ticketId});
            return ((TicketEventInfoArrayResult)(results[0]));
        }
        
        public void GetTicketEventHistoryAsync(string authUserName, string authPassword, int ticketId) {
            this.GetTicketEventHistoryAsync(authUserName, authPassword, ticketId, null);
        }
        
        public void GetTicketEventHistoryAsync(string authUserName, string authPassword, int ticketId, object userState) {
            if ((this.GetTicketEventHistoryOperationCompleted == null)) {
                this.GetTicketEventHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketEventHistoryOperationCompleted);
            }
            this.InvokeAsync("GetTicketEventHistory", new object[] {
                        authUserName,
                        authPassword,
                        ticketId}, this.GetTicketEventHistoryOperationCompleted, userState);
        }
        
        private void OnGetTicketEventHistoryOperationCompleted(object arg) {
            if ((this.GetTicketEventHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketEventHistoryCompleted(this, new GetTicketEventHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketMessageP" +
            "lainText", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketMessageBodyResult GetTicketMessagePlainText(string authUserName, string authPassword, long ticketMessageId) {
            object[] results = this.Invoke("GetTicketMessagePlainText", new object[] {
                        authUserName,
                        authPassword,
                        ticketMessageId});
            return ((TicketMessageBodyResult)(results[0]));
        }

        public void GetTicketMessagePlainTextAsync(string authUserName, string authPassword, long ticketMessageId)
        {
            this.GetTicketMessagePlainTextAsync(authUserName, authPassword, ticketMessageId, null);
        }

        public void GetTicketMessagePlainTextAsync(string authUserName, string authPassword, long ticketMessageId, object userState)
        {
            if ((this.GetTicketMessagePlainTextOperationCompleted == null))
            {
                this.GetTicketMessagePlainTextOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketMessagePlainTextOperationCompleted);
            }
            this.InvokeAsync("GetTicketMessagePlainText", new object[] {
                        authUserName,
                        authPassword,
                        ticketMessageId}, this.GetTicketMessagePlainTextOperationCompleted, userState);
        }

        private void OnGetTicketMessagePlainTextOperationCompleted(object arg)
        {
            if ((this.GetTicketMessagePlainTextCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketMessagePlainTextCompleted(this, new GetTicketMessagePlainTextCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketMessageHt" +
            "ml", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketMessageBodyResult GetTicketMessageHtml(string authUserName, string authPassword, long ticketMessageId) {
            object[] results = this.Invoke("GetTicketMessageHtml", new object[] {
                        authUserName,
                        authPassword,
                        ticketMessageId});
            return ((TicketMessageBodyResult)(results[0]));
        }

        public void GetTicketMessageHtmlAsync(string authUserName, string authPassword, long ticketMessageId)
        {
            this.GetTicketMessageHtmlAsync(authUserName, authPassword, ticketMessageId, null);
        }
        
        public void GetTicketMessageHtmlAsync(string authUserName, string authPassword, long ticketMessageId, object userState)
        {
            if ((this.GetTicketMessageHtmlOperationCompleted == null))
            {
                this.GetTicketMessageHtmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketMessageHtmlOperationCompleted);
            }
            this.InvokeAsync("GetTicketMessageHtml", new object[] {
                        authUserName,
                        authPassword,
                        ticketMessageId}, this.GetTicketMessageHtmlOperationCompleted, userState);
        }
        
        private void OnGetTicketMessageHtmlOperationCompleted(object arg) {
            if ((this.GetTicketMessageHtmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketMessageHtmlCompleted(this, new GetTicketMessageHtmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketCon" +
            "versationPartList", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketPartInfoArrayResult GetTicketConversationPartList(string authUserName, string authPassword, int ticketId) {
            object[] results = this.Invoke("GetTicketConversationPartList", new object[] {
                        authUserName,
                        authPassword,
                        ticketId});
            return ((TicketPartInfoArrayResult)(results[0]));
        }
        
        public void GetTicketConversationPartListAsync(string authUserName, string authPassword, int ticketId) {
            this.GetTicketConversationPartListAsync(authUserName, authPassword, ticketId, null);
        }
        
        public void GetTicketConversationPartListAsync(string authUserName, string authPassword, int ticketId, object userState) {
            if ((this.GetTicketConversationPartListOperationCompleted == null)) {
                this.GetTicketConversationPartListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketConversationPartListOperationCompleted);
            }
            this.InvokeAsync("GetTicketConversationPartList", new object[] {
                        authUserName,
                        authPassword,
                        ticketId}, this.GetTicketConversationPartListOperationCompleted, userState);
        }
        
        private void OnGetTicketConversationPartListOperationCompleted(object arg) {
            if ((this.GetTicketConversationPartListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketConversationPartListCompleted(this, new GetTicketConversationPartListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/CreateTicketFromC" +
            "ustomer", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StringRequestResult CreateTicketFromCustomer(string authUserName, string authPassword, int departmentId, string fromAddress, string subject, string body, bool isHtml, bool sendAutoResponder) {
            object[] results = this.Invoke("CreateTicketFromCustomer", new object[] {
                        authUserName,
                        authPassword,
                        departmentId,
                        fromAddress,
                        subject,
                        body,
                        isHtml,
                        sendAutoResponder});
            return ((StringRequestResult)(results[0]));
        }
        
        public void CreateTicketFromCustomerAsync(string authUserName, string authPassword, int departmentId, string fromAddress, string subject, string body, bool isHtml, bool sendAutoResponder) {
            this.CreateTicketFromCustomerAsync(authUserName, authPassword, departmentId, fromAddress, subject, body, isHtml, sendAutoResponder, null);
        }
        
        public void CreateTicketFromCustomerAsync(string authUserName, string authPassword, int departmentId, string fromAddress, string subject, string body, bool isHtml, bool sendAutoResponder, object userState) {
            if ((this.CreateTicketFromCustomerOperationCompleted == null)) {
                this.CreateTicketFromCustomerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateTicketFromCustomerOperationCompleted);
            }
            this.InvokeAsync("CreateTicketFromCustomer", new object[] {
                        authUserName,
                        authPassword,
                        departmentId,
                        fromAddress,
                        subject,
                        body,
                        isHtml,
                        sendAutoResponder}, this.CreateTicketFromCustomerOperationCompleted, userState);
        }
        
        private void OnCreateTicketFromCustomerOperationCompleted(object arg) {
            if ((this.CreateTicketFromCustomerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateTicketFromCustomerCompleted(this, new CreateTicketFromCustomerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/CreateTicketFromC" +
            "ustomerWithDate", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StringRequestResult CreateTicketFromCustomerWithDate(string authUserName, string authPassword, int departmentId, int groupId, int userId, string fromAddress, string subject, string body, bool isHtml, bool sendAutoResponder, System.DateTime dateOpenedUTC, System.DateTime dateIdleStartTimeUTC, System.DateTime dateFirstMessageReceived) {
            object[] results = this.Invoke("CreateTicketFromCustomerWithDate", new object[] {
                        authUserName,
                        authPassword,
                        departmentId,
                        groupId,
                        userId,
                        fromAddress,
                        subject,
                        body,
                        isHtml,
                        sendAutoResponder,
                        dateOpenedUTC,
                        dateIdleStartTimeUTC,
                        dateFirstMessageReceived});
            return ((StringRequestResult)(results[0]));
        }
        
        public void CreateTicketFromCustomerWithDateAsync(string authUserName, string authPassword, int departmentId, int groupId, int userId, string fromAddress, string subject, string body, bool isHtml, bool sendAutoResponder, System.DateTime dateOpenedUTC, System.DateTime dateIdleStartTimeUTC, System.DateTime dateFirstMessageReceived) {
            this.CreateTicketFromCustomerWithDateAsync(authUserName, authPassword, departmentId, groupId, userId, fromAddress, subject, body, isHtml, sendAutoResponder, dateOpenedUTC, dateIdleStartTimeUTC, dateFirstMessageReceived, null);
        }
        
        public void CreateTicketFromCustomerWithDateAsync(string authUserName, string authPassword, int departmentId, int groupId, int userId, string fromAddress, string subject, string body, bool isHtml, bool sendAutoResponder, System.DateTime dateOpenedUTC, System.DateTime dateIdleStartTimeUTC, System.DateTime dateFirstMessageReceived, object userState) {
            if ((this.CreateTicketFromCustomerWithDateOperationCompleted == null)) {
                this.CreateTicketFromCustomerWithDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateTicketFromCustomerWithDateOperationCompleted);
            }
            this.InvokeAsync("CreateTicketFromCustomerWithDate", new object[] {
                        authUserName,
                        authPassword,
                        departmentId,
                        groupId,
                        userId,
                        fromAddress,
                        subject,
                        body,
                        isHtml,
                        sendAutoResponder,
                        dateOpenedUTC,
                        dateIdleStartTimeUTC,
                        dateFirstMessageReceived}, this.CreateTicketFromCustomerWithDateOperationCompleted, userState);
        }
        
        private void OnCreateTicketFromCustomerWithDateOperationCompleted(object arg) {
            if ((this.CreateTicketFromCustomerWithDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateTicketFromCustomerWithDateCompleted(this, new CreateTicketFromCustomerWithDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/CreateTicket", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StringRequestResult CreateTicket(string authUserName, string authPassword, int departmentID, int groupId, int userIdOfAgent, string toAddress, string subject, string body, bool isHtml, bool setWaiting, bool sendEmail) {
            object[] results = this.Invoke("CreateTicket", new object[] {
                        authUserName,
                        authPassword,
                        departmentID,
                        groupId,
                        userIdOfAgent,
                        toAddress,
                        subject,
                        body,
                        isHtml,
                        setWaiting,
                        sendEmail});
            return ((StringRequestResult)(results[0]));
        }
        
        public void CreateTicketAsync(string authUserName, string authPassword, int departmentID, int groupId, int userIdOfAgent, string toAddress, string subject, string body, bool isHtml, bool setWaiting, bool sendEmail) {
            this.CreateTicketAsync(authUserName, authPassword, departmentID, groupId, userIdOfAgent, toAddress, subject, body, isHtml, setWaiting, sendEmail, null);
        }
        
        public void CreateTicketAsync(string authUserName, string authPassword, int departmentID, int groupId, int userIdOfAgent, string toAddress, string subject, string body, bool isHtml, bool setWaiting, bool sendEmail, object userState) {
            if ((this.CreateTicketOperationCompleted == null)) {
                this.CreateTicketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateTicketOperationCompleted);
            }
            this.InvokeAsync("CreateTicket", new object[] {
                        authUserName,
                        authPassword,
                        departmentID,
                        groupId,
                        userIdOfAgent,
                        toAddress,
                        subject,
                        body,
                        isHtml,
                        setWaiting,
                        sendEmail}, this.CreateTicketOperationCompleted, userState);
        }
        
        private void OnCreateTicketOperationCompleted(object arg) {
            if ((this.CreateTicketCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateTicketCompleted(this, new CreateTicketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/CreateTicketWithD" +
            "ate", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StringRequestResult CreateTicketWithDate(string authUserName, string authPassword, int departmentID, int groupId, int userIdOfAgent, string toAddress, string subject, string body, bool isHtml, bool setWaiting, bool sendEmail, System.DateTime dateOpenedUTC, System.DateTime dateIdleStartTimeUTC, System.DateTime dateFirstMessageReceived) {
            object[] results = this.Invoke("CreateTicketWithDate", new object[] {
                        authUserName,
                        authPassword,
                        departmentID,
                        groupId,
                        userIdOfAgent,
                        toAddress,
                        subject,
                        body,
                        isHtml,
                        setWaiting,
                        sendEmail,
                        dateOpenedUTC,
                        dateIdleStartTimeUTC,
                        dateFirstMessageReceived});
            return ((StringRequestResult)(results[0]));
        }
        
        public void CreateTicketWithDateAsync(string authUserName, string authPassword, int departmentID, int groupId, int userIdOfAgent, string toAddress, string subject, string body, bool isHtml, bool setWaiting, bool sendEmail, System.DateTime dateOpenedUTC, System.DateTime dateIdleStartTimeUTC, System.DateTime dateFirstMessageReceived) {
            this.CreateTicketWithDateAsync(authUserName, authPassword, departmentID, groupId, userIdOfAgent, toAddress, subject, body, isHtml, setWaiting, sendEmail, dateOpenedUTC, dateIdleStartTimeUTC, dateFirstMessageReceived, null);
        }
        
        public void CreateTicketWithDateAsync(string authUserName, string authPassword, int departmentID, int groupId, int userIdOfAgent, string toAddress, string subject, string body, bool isHtml, bool setWaiting, bool sendEmail, System.DateTime dateOpenedUTC, System.DateTime dateIdleStartTimeUTC, System.DateTime dateFirstMessageReceived, object userState) {
            if ((this.CreateTicketWithDateOperationCompleted == null)) {
                this.CreateTicketWithDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateTicketWithDateOperationCompleted);
            }
            this.InvokeAsync("CreateTicketWithDate", new object[] {
                        authUserName,
                        authPassword,
                        departmentID,
                        groupId,
                        userIdOfAgent,
                        toAddress,
                        subject,
                        body,
                        isHtml,
                        setWaiting,
                        sendEmail,
                        dateOpenedUTC,
                        dateIdleStartTimeUTC,
                        dateFirstMessageReceived}, this.CreateTicketWithDateOperationCompleted, userState);
        }
        
        private void OnCreateTicketWithDateOperationCompleted(object arg) {
            if ((this.CreateTicketWithDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateTicketWithDateCompleted(this, new CreateTicketWithDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/AddMessageToTick" +
            "et", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult AddMessageToTicket(string authUserName, string authPassword, string ticketNumber, string fromAddress, string toAddress, string ccAddress, string subject, string body, bool isHtml, bool toCustomer, bool sendEmail) {
            object[] results = this.Invoke("AddMessageToTicket", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        fromAddress,
                        toAddress,
                        ccAddress,
                        subject,
                        body,
                        isHtml,
                        toCustomer,
                        sendEmail});
            return ((GenericResult)(results[0]));
        }
        
        public void AddMessageToTicketAsync(string authUserName, string authPassword, string ticketNumber, string fromAddress, string toAddress, string ccAddress, string subject, string body, bool isHtml, bool toCustomer, bool sendEmail) {
            this.AddMessageToTicketAsync(authUserName, authPassword, ticketNumber, fromAddress, toAddress, ccAddress, subject, body, isHtml, toCustomer, sendEmail, null);
        }
        
        public void AddMessageToTicketAsync(string authUserName, string authPassword, string ticketNumber, string fromAddress, string toAddress, string ccAddress, string subject, string body, bool isHtml, bool toCustomer, bool sendEmail, object userState) {
            if ((this.AddMessageToTicketOperationCompleted == null)) {
                this.AddMessageToTicketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddMessageToTicketOperationCompleted);
            }
            this.InvokeAsync("AddMessageToTicket", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        fromAddress,
                        toAddress,
                        ccAddress,
                        subject,
                        body,
                        isHtml,
                        toCustomer,
                        sendEmail}, this.AddMessageToTicketOperationCompleted, userState);
        }
        
        private void OnAddMessageToTicketOperationCompleted(object arg) {
            if ((this.AddMessageToTicketCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddMessageToTicketCompleted(this, new AddMessageToTicketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/AddMessageToTicke" +
            "tWithDate", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketPartInfoResult AddMessageToTicketWithDate(string authUserName, string authPassword, string ticketNumber, string fromAddress, string toAddress, string ccAddress, string subject, string body, bool isHtml, bool toCustomer, bool sendEmail, System.DateTime dateMessageReceived) {
            object[] results = this.Invoke("AddMessageToTicketWithDate", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        fromAddress,
                        toAddress,
                        ccAddress,
                        subject,
                        body,
                        isHtml,
                        toCustomer,
                        sendEmail,
                        dateMessageReceived});
            return ((TicketPartInfoResult)(results[0]));
        }
        
        public void AddMessageToTicketWithDateAsync(string authUserName, string authPassword, string ticketNumber, string fromAddress, string toAddress, string ccAddress, string subject, string body, bool isHtml, bool toCustomer, bool sendEmail, System.DateTime dateMessageReceived) {
            this.AddMessageToTicketWithDateAsync(authUserName, authPassword, ticketNumber, fromAddress, toAddress, ccAddress, subject, body, isHtml, toCustomer, sendEmail, dateMessageReceived, null);
        }
        
        public void AddMessageToTicketWithDateAsync(string authUserName, string authPassword, string ticketNumber, string fromAddress, string toAddress, string ccAddress, string subject, string body, bool isHtml, bool toCustomer, bool sendEmail, System.DateTime dateMessageReceived, object userState) {
            if ((this.AddMessageToTicketWithDateOperationCompleted == null)) {
                this.AddMessageToTicketWithDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddMessageToTicketWithDateOperationCompleted);
            }
            this.InvokeAsync("AddMessageToTicketWithDate", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        fromAddress,
                        toAddress,
                        ccAddress,
                        subject,
                        body,
                        isHtml,
                        toCustomer,
                        sendEmail,
                        dateMessageReceived}, this.AddMessageToTicketWithDateOperationCompleted, userState);
        }
        
        private void OnAddMessageToTicketWithDateOperationCompleted(object arg) {
            if ((this.AddMessageToTicketWithDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddMessageToTicketWithDateCompleted(this, new AddMessageToTicketWithDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketCount" +
            "s_Agent", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketCountInfoArrayResult GetTicketCounts_Agent(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetTicketCounts_Agent", new object[] {
                        authUserName,
                        authPassword});
            return ((TicketCountInfoArrayResult)(results[0]));
        }
        
        public void GetTicketCounts_AgentAsync(string authUserName, string authPassword) {
            this.GetTicketCounts_AgentAsync(authUserName, authPassword, null);
        }
        
        public void GetTicketCounts_AgentAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetTicketCounts_AgentOperationCompleted == null)) {
                this.GetTicketCounts_AgentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketCounts_AgentOperationCompleted);
            }
            this.InvokeAsync("GetTicketCounts_Agent", new object[] {
                        authUserName,
                        authPassword}, this.GetTicketCounts_AgentOperationCompleted, userState);
        }
        
        private void OnGetTicketCounts_AgentOperationCompleted(object arg) {
            if ((this.GetTicketCounts_AgentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketCounts_AgentCompleted(this, new GetTicketCounts_AgentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketCount" +
            "s_Global", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketCountInfoArrayResult GetTicketCounts_Global(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetTicketCounts_Global", new object[] {
                        authUserName,
                        authPassword});
            return ((TicketCountInfoArrayResult)(results[0]));
        }
        
        public void GetTicketCounts_GlobalAsync(string authUserName, string authPassword) {
            this.GetTicketCounts_GlobalAsync(authUserName, authPassword, null);
        }
        
        public void GetTicketCounts_GlobalAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetTicketCounts_GlobalOperationCompleted == null)) {
                this.GetTicketCounts_GlobalOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketCounts_GlobalOperationCompleted);
            }
            this.InvokeAsync("GetTicketCounts_Global", new object[] {
                        authUserName,
                        authPassword}, this.GetTicketCounts_GlobalOperationCompleted, userState);
        }
        
        private void OnGetTicketCounts_GlobalOperationCompleted(object arg) {
            if ((this.GetTicketCounts_GlobalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketCounts_GlobalCompleted(this, new GetTicketCounts_GlobalCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketCount", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public IntRequestResult GetTicketCount(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetTicketCount", new object[] {
                        authUserName,
                        authPassword});
            return ((IntRequestResult)(results[0]));
        }
        
        public void GetTicketCountAsync(string authUserName, string authPassword) {
            this.GetTicketCountAsync(authUserName, authPassword, null);
        }
        
        public void GetTicketCountAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetTicketCountOperationCompleted == null)) {
                this.GetTicketCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketCountOperationCompleted);
            }
            this.InvokeAsync("GetTicketCount", new object[] {
                        authUserName,
                        authPassword}, this.GetTicketCountOperationCompleted, userState);
        }
        
        private void OnGetTicketCountOperationCompleted(object arg) {
            if ((this.GetTicketCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketCountCompleted(this, new GetTicketCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetGroupTicketI" +
            "nfo", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsRequestResult GetGroupTicketInfo(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetGroupTicketInfo", new object[] {
                        authUserName,
                        authPassword});
            return ((SettingsRequestResult)(results[0]));
        }
        
        public void GetGroupTicketInfoAsync(string authUserName, string authPassword) {
            this.GetGroupTicketInfoAsync(authUserName, authPassword, null);
        }
        
        public void GetGroupTicketInfoAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetGroupTicketInfoOperationCompleted == null)) {
                this.GetGroupTicketInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGroupTicketInfoOperationCompleted);
            }
            this.InvokeAsync("GetGroupTicketInfo", new object[] {
                        authUserName,
                        authPassword}, this.GetGroupTicketInfoOperationCompleted, userState);
        }
        
        private void OnGetGroupTicketInfoOperationCompleted(object arg) {
            if ((this.GetGroupTicketInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGroupTicketInfoCompleted(this, new GetGroupTicketInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/CloseTicket", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult CloseTicket(string authUserName, string authPassword, string ticketNumber, string closingComment) {
            object[] results = this.Invoke("CloseTicket", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        closingComment});
            return ((GenericResult)(results[0]));
        }
        
        public void CloseTicketAsync(string authUserName, string authPassword, string ticketNumber, string closingComment) {
            this.CloseTicketAsync(authUserName, authPassword, ticketNumber, closingComment, null);
        }
        
        public void CloseTicketAsync(string authUserName, string authPassword, string ticketNumber, string closingComment, object userState) {
            if ((this.CloseTicketOperationCompleted == null)) {
                this.CloseTicketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCloseTicketOperationCompleted);
            }
            this.InvokeAsync("CloseTicket", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        closingComment}, this.CloseTicketOperationCompleted, userState);
        }
        
        private void OnCloseTicketOperationCompleted(object arg) {
            if ((this.CloseTicketCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CloseTicketCompleted(this, new CloseTicketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketStatus", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StringRequestResult GetTicketStatus(string authUserName, string authPassword, string ticketNumber) {
            object[] results = this.Invoke("GetTicketStatus", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber});
            return ((StringRequestResult)(results[0]));
        }
        
        public void GetTicketStatusAsync(string authUserName, string authPassword, string ticketNumber) {
            this.GetTicketStatusAsync(authUserName, authPassword, ticketNumber, null);
        }
        
        public void GetTicketStatusAsync(string authUserName, string authPassword, string ticketNumber, object userState) {
            if ((this.GetTicketStatusOperationCompleted == null)) {
                this.GetTicketStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketStatusOperationCompleted);
            }
            this.InvokeAsync("GetTicketStatus", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber}, this.GetTicketStatusOperationCompleted, userState);
        }
        
        private void OnGetTicketStatusOperationCompleted(object arg) {
            if ((this.GetTicketStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketStatusCompleted(this, new GetTicketStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/SetFollowUp", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetFollowUp(string authUserName, string authPassword, int ticketId, System.DateTime followUpDateUtc, int newGroupId, int newAgentId, string newStatus, bool pinToAgent, string comment) {
            object[] results = this.Invoke("SetFollowUp", new object[] {
                        authUserName,
                        authPassword,
                        ticketId,
                        followUpDateUtc,
                        newGroupId,
                        newAgentId,
                        newStatus,
                        pinToAgent,
                        comment});
            return ((GenericResult)(results[0]));
        }
        
        public void SetFollowUpAsync(string authUserName, string authPassword, int ticketId, System.DateTime followUpDateUtc, int newGroupId, int newAgentId, string newStatus, bool pinToAgent, string comment) {
            this.SetFollowUpAsync(authUserName, authPassword, ticketId, followUpDateUtc, newGroupId, newAgentId, newStatus, pinToAgent, comment, null);
        }
        
        public void SetFollowUpAsync(string authUserName, string authPassword, int ticketId, System.DateTime followUpDateUtc, int newGroupId, int newAgentId, string newStatus, bool pinToAgent, string comment, object userState) {
            if ((this.SetFollowUpOperationCompleted == null)) {
                this.SetFollowUpOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetFollowUpOperationCompleted);
            }
            this.InvokeAsync("SetFollowUp", new object[] {
                        authUserName,
                        authPassword,
                        ticketId,
                        followUpDateUtc,
                        newGroupId,
                        newAgentId,
                        newStatus,
                        pinToAgent,
                        comment}, this.SetFollowUpOperationCompleted, userState);
        }
        
        private void OnSetFollowUpOperationCompleted(object arg) {
            if ((this.SetFollowUpCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetFollowUpCompleted(this, new SetFollowUpCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/RemoveFollowUp", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult RemoveFollowUp(string authUserName, string authPassword, int ticketId) {
            object[] results = this.Invoke("RemoveFollowUp", new object[] {
                        authUserName,
                        authPassword,
                        ticketId});
            return ((GenericResult)(results[0]));
        }
        
        public void RemoveFollowUpAsync(string authUserName, string authPassword, int ticketId) {
            this.RemoveFollowUpAsync(authUserName, authPassword, ticketId, null);
        }
        
        public void RemoveFollowUpAsync(string authUserName, string authPassword, int ticketId, object userState) {
            if ((this.RemoveFollowUpOperationCompleted == null)) {
                this.RemoveFollowUpOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveFollowUpOperationCompleted);
            }
            this.InvokeAsync("RemoveFollowUp", new object[] {
                        authUserName,
                        authPassword,
                        ticketId}, this.RemoveFollowUpOperationCompleted, userState);
        }
        
        private void OnRemoveFollowUpOperationCompleted(object arg) {
            if ((this.RemoveFollowUpCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveFollowUpCompleted(this, new RemoveFollowUpCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetCustomFieldCont" +
            "rols", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CustomFieldInfoArrayResult GetCustomFieldControls(string authUserName, string authPassword, int departmentId) {
            object[] results = this.Invoke("GetCustomFieldControls", new object[] {
                        authUserName,
                        authPassword,
                        departmentId});
            return ((CustomFieldInfoArrayResult)(results[0]));
        }
        
        public void GetCustomFieldControlsAsync(string authUserName, string authPassword, int departmentId) {
            this.GetCustomFieldControlsAsync(authUserName, authPassword, departmentId, null);
        }
        
        public void GetCustomFieldControlsAsync(string authUserName, string authPassword, int departmentId, object userState) {
            if ((this.GetCustomFieldControlsOperationCompleted == null)) {
                this.GetCustomFieldControlsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCustomFieldControlsOperationCompleted);
            }
            this.InvokeAsync("GetCustomFieldControls", new object[] {
                        authUserName,
                        authPassword,
                        departmentId}, this.GetCustomFieldControlsOperationCompleted, userState);
        }
        
        private void OnGetCustomFieldControlsOperationCompleted(object arg) {
            if ((this.GetCustomFieldControlsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCustomFieldControlsCompleted(this, new GetCustomFieldControlsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketCustomFiel" +
            "dsList", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsRequestResult GetTicketCustomFieldsList(string authUserName, string authPassword, string ticketNumber) {
            object[] results = this.Invoke("GetTicketCustomFieldsList", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber});
            return ((SettingsRequestResult)(results[0]));
        }
        
        public void GetTicketCustomFieldsListAsync(string authUserName, string authPassword, string ticketNumber) {
            this.GetTicketCustomFieldsListAsync(authUserName, authPassword, ticketNumber, null);
        }
        
        public void GetTicketCustomFieldsListAsync(string authUserName, string authPassword, string ticketNumber, object userState) {
            if ((this.GetTicketCustomFieldsListOperationCompleted == null)) {
                this.GetTicketCustomFieldsListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketCustomFieldsListOperationCompleted);
            }
            this.InvokeAsync("GetTicketCustomFieldsList", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber}, this.GetTicketCustomFieldsListOperationCompleted, userState);
        }
        
        private void OnGetTicketCustomFieldsListOperationCompleted(object arg) {
            if ((this.GetTicketCustomFieldsListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketCustomFieldsListCompleted(this, new GetTicketCustomFieldsListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketCustomFiel" +
            "ds", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsRequestResult GetTicketCustomFields(string authUserName, string authPassword, string ticketNumber, string[] requestedValues) {
            object[] results = this.Invoke("GetTicketCustomFields", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        requestedValues});
            return ((SettingsRequestResult)(results[0]));
        }
        
        public void GetTicketCustomFieldsAsync(string authUserName, string authPassword, string ticketNumber, string[] requestedValues) {
            this.GetTicketCustomFieldsAsync(authUserName, authPassword, ticketNumber, requestedValues, null);
        }
        
        public void GetTicketCustomFieldsAsync(string authUserName, string authPassword, string ticketNumber, string[] requestedValues, object userState) {
            if ((this.GetTicketCustomFieldsOperationCompleted == null)) {
                this.GetTicketCustomFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketCustomFieldsOperationCompleted);
            }
            this.InvokeAsync("GetTicketCustomFields", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        requestedValues}, this.GetTicketCustomFieldsOperationCompleted, userState);
        }
        
        private void OnGetTicketCustomFieldsOperationCompleted(object arg) {
            if ((this.GetTicketCustomFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketCustomFieldsCompleted(this, new GetTicketCustomFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/SetTicketCustomFi" +
            "elds", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetTicketCustomFields(string authUserName, string authPassword, string ticketNumber, string[] customFieldValues) {
            object[] results = this.Invoke("SetTicketCustomFields", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        customFieldValues});
            return ((GenericResult)(results[0]));
        }
        
        public void SetTicketCustomFieldsAsync(string authUserName, string authPassword, string ticketNumber, string[] customFieldValues) {
            this.SetTicketCustomFieldsAsync(authUserName, authPassword, ticketNumber, customFieldValues, null);
        }
        
        public void SetTicketCustomFieldsAsync(string authUserName, string authPassword, string ticketNumber, string[] customFieldValues, object userState) {
            if ((this.SetTicketCustomFieldsOperationCompleted == null)) {
                this.SetTicketCustomFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetTicketCustomFieldsOperationCompleted);
            }
            this.InvokeAsync("SetTicketCustomFields", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        customFieldValues}, this.SetTicketCustomFieldsOperationCompleted, userState);
        }
        
        private void OnSetTicketCustomFieldsOperationCompleted(object arg) {
            if ((this.SetTicketCustomFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetTicketCustomFieldsCompleted(this, new SetTicketCustomFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketProperti" +
            "esList", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsRequestResult GetTicketPropertiesList(string authUserName, string authPassword, string ticketNumber) {
            object[] results = this.Invoke("GetTicketPropertiesList", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber});
            return ((SettingsRequestResult)(results[0]));
        }
        
        public void GetTicketPropertiesListAsync(string authUserName, string authPassword, string ticketNumber) {
            this.GetTicketPropertiesListAsync(authUserName, authPassword, ticketNumber, null);
        }
        
        public void GetTicketPropertiesListAsync(string authUserName, string authPassword, string ticketNumber, object userState) {
            if ((this.GetTicketPropertiesListOperationCompleted == null)) {
                this.GetTicketPropertiesListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketPropertiesListOperationCompleted);
            }
            this.InvokeAsync("GetTicketPropertiesList", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber}, this.GetTicketPropertiesListOperationCompleted, userState);
        }
        
        private void OnGetTicketPropertiesListOperationCompleted(object arg) {
            if ((this.GetTicketPropertiesListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketPropertiesListCompleted(this, new GetTicketPropertiesListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketPropertie" +
            "s", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsRequestResult GetTicketProperties(string authUserName, string authPassword, string ticketNumber, string[] requestedValues) {
            object[] results = this.Invoke("GetTicketProperties", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        requestedValues});
            return ((SettingsRequestResult)(results[0]));
        }
        
        public void GetTicketPropertiesAsync(string authUserName, string authPassword, string ticketNumber, string[] requestedValues) {
            this.GetTicketPropertiesAsync(authUserName, authPassword, ticketNumber, requestedValues, null);
        }
        
        public void GetTicketPropertiesAsync(string authUserName, string authPassword, string ticketNumber, string[] requestedValues, object userState) {
            if ((this.GetTicketPropertiesOperationCompleted == null)) {
                this.GetTicketPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetTicketProperties", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        requestedValues}, this.GetTicketPropertiesOperationCompleted, userState);
        }
        
        private void OnGetTicketPropertiesOperationCompleted(object arg) {
            if ((this.GetTicketPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketPropertiesCompleted(this, new GetTicketPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/SetTicketPropert" +
            "ies", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetTicketProperties(string authUserName, string authPassword, string ticketNumber, string[] ticketPropertyValues) {
            object[] results = this.Invoke("SetTicketProperties", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        ticketPropertyValues});
            return ((GenericResult)(results[0]));
        }
        
        public void SetTicketPropertiesAsync(string authUserName, string authPassword, string ticketNumber, string[] ticketPropertyValues) {
            this.SetTicketPropertiesAsync(authUserName, authPassword, ticketNumber, ticketPropertyValues, null);
        }
        
        public void SetTicketPropertiesAsync(string authUserName, string authPassword, string ticketNumber, string[] ticketPropertyValues, object userState) {
            if ((this.SetTicketPropertiesOperationCompleted == null)) {
                this.SetTicketPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetTicketPropertiesOperationCompleted);
            }
            this.InvokeAsync("SetTicketProperties", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        ticketPropertyValues}, this.SetTicketPropertiesOperationCompleted, userState);
        }
        
        private void OnSetTicketPropertiesOperationCompleted(object arg) {
            if ((this.SetTicketPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetTicketPropertiesCompleted(this, new SetTicketPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/TransferTicket", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult TransferTicket(string authUserName, string authPassword, string ticketNumber, int targetGroupID, int targetAgentID, string transferComment, string ticketStatus) {
            object[] results = this.Invoke("TransferTicket", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        targetGroupID,
                        targetAgentID,
                        transferComment,
                        ticketStatus});
            return ((GenericResult)(results[0]));
        }
        
        public void TransferTicketAsync(string authUserName, string authPassword, string ticketNumber, int targetGroupID, int targetAgentID, string transferComment, string ticketStatus) {
            this.TransferTicketAsync(authUserName, authPassword, ticketNumber, targetGroupID, targetAgentID, transferComment, ticketStatus, null);
        }
        
        public void TransferTicketAsync(string authUserName, string authPassword, string ticketNumber, int targetGroupID, int targetAgentID, string transferComment, string ticketStatus, object userState) {
            if ((this.TransferTicketOperationCompleted == null)) {
                this.TransferTicketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransferTicketOperationCompleted);
            }
            this.InvokeAsync("TransferTicket", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        targetGroupID,
                        targetAgentID,
                        transferComment,
                        ticketStatus}, this.TransferTicketOperationCompleted, userState);
        }
        
        private void OnTransferTicketOperationCompleted(object arg) {
            if ((this.TransferTicketCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TransferTicketCompleted(this, new TransferTicketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/TransferTicketToInst" +
            "ance", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult TransferTicketToInstance(string authUserName, string authPassword, string ticketNumber, int transferServerID, int targetDepartmentID, string targetDepartmentName, int targetGroupID, string targetGroupName, int targetAgentID, string targetUserName, string transferComment, string ticketStatus) {
            object[] results = this.Invoke("TransferTicketToInstance", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        transferServerID,
                        targetDepartmentID,
                        targetDepartmentName,
                        targetGroupID,
                        targetGroupName,
                        targetAgentID,
                        targetUserName,
                        transferComment,
                        ticketStatus});
            return ((GenericResult)(results[0]));
        }
        
        public void TransferTicketToInstanceAsync(string authUserName, string authPassword, string ticketNumber, int transferServerID, int targetDepartmentID, string targetDepartmentName, int targetGroupID, string targetGroupName, int targetAgentID, string targetUserName, string transferComment, string ticketStatus) {
            this.TransferTicketToInstanceAsync(authUserName, authPassword, ticketNumber, transferServerID, targetDepartmentID, targetDepartmentName, targetGroupID, targetGroupName, targetAgentID, targetUserName, transferComment, ticketStatus, null);
        }
        
        public void TransferTicketToInstanceAsync(string authUserName, string authPassword, string ticketNumber, int transferServerID, int targetDepartmentID, string targetDepartmentName, int targetGroupID, string targetGroupName, int targetAgentID, string targetUserName, string transferComment, string ticketStatus, object userState) {
            if ((this.TransferTicketToInstanceOperationCompleted == null)) {
                this.TransferTicketToInstanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransferTicketToInstanceOperationCompleted);
            }
            this.InvokeAsync("TransferTicketToInstance", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        transferServerID,
                        targetDepartmentID,
                        targetDepartmentName,
                        targetGroupID,
                        targetGroupName,
                        targetAgentID,
                        targetUserName,
                        transferComment,
                        ticketStatus}, this.TransferTicketToInstanceOperationCompleted, userState);
        }
        
        private void OnTransferTicketToInstanceOperationCompleted(object arg) {
            if ((this.TransferTicketToInstanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TransferTicketToInstanceCompleted(this, new TransferTicketToInstanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketURL", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StringRequestResult GetTicketURL(string authUserName, string authPassword, string ticketNumber) {
            object[] results = this.Invoke("GetTicketURL", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber});
            return ((StringRequestResult)(results[0]));
        }
        
        public void GetTicketURLAsync(string authUserName, string authPassword, string ticketNumber) {
            this.GetTicketURLAsync(authUserName, authPassword, ticketNumber, null);
        }
        
        public void GetTicketURLAsync(string authUserName, string authPassword, string ticketNumber, object userState) {
            if ((this.GetTicketURLOperationCompleted == null)) {
                this.GetTicketURLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketURLOperationCompleted);
            }
            this.InvokeAsync("GetTicketURL", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber}, this.GetTicketURLOperationCompleted, userState);
        }
        
        private void OnGetTicketURLOperationCompleted(object arg) {
            if ((this.GetTicketURLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketURLCompleted(this, new GetTicketURLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/AppendToTicketAt" +
            "tachment", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult AppendToTicketAttachment(string authUserName, string authPassword, int ticketAttachmentId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data) {
            object[] results = this.Invoke("AppendToTicketAttachment", new object[] {
                        authUserName,
                        authPassword,
                        ticketAttachmentId,
                        data});
            return ((GenericResult)(results[0]));
        }
        
        public void AppendToTicketAttachmentAsync(string authUserName, string authPassword, int ticketAttachmentId, byte[] data) {
            this.AppendToTicketAttachmentAsync(authUserName, authPassword, ticketAttachmentId, data, null);
        }
        
        public void AppendToTicketAttachmentAsync(string authUserName, string authPassword, int ticketAttachmentId, byte[] data, object userState) {
            if ((this.AppendToTicketAttachmentOperationCompleted == null)) {
                this.AppendToTicketAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAppendToTicketAttachmentOperationCompleted);
            }
            this.InvokeAsync("AppendToTicketAttachment", new object[] {
                        authUserName,
                        authPassword,
                        ticketAttachmentId,
                        data}, this.AppendToTicketAttachmentOperationCompleted, userState);
        }
        
        private void OnAppendToTicketAttachmentOperationCompleted(object arg) {
            if ((this.AppendToTicketAttachmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AppendToTicketAttachmentCompleted(this, new AppendToTicketAttachmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/AddTicketAttachme" +
            "nt", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketAttachmentInfoResult AddTicketAttachment(string authUserName, string authPassword, string ticketNumber, long ticketMessageId, string fileName, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data, int fileLength, System.DateTime dateCreatedUTC) {
            object[] results = this.Invoke("AddTicketAttachment", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        ticketMessageId,
                        fileName,
                        data,
                        fileLength,
                        dateCreatedUTC});
            return ((TicketAttachmentInfoResult)(results[0]));
        }
        
        public void AddTicketAttachmentAsync(string authUserName, string authPassword, string ticketNumber, long ticketMessageId, string fileName, byte[] data, int fileLength, System.DateTime dateCreatedUTC) {
            this.AddTicketAttachmentAsync(authUserName, authPassword, ticketNumber, ticketMessageId, fileName, data, fileLength, dateCreatedUTC, null);
        }
        
        public void AddTicketAttachmentAsync(string authUserName, string authPassword, string ticketNumber, long ticketMessageId, string fileName, byte[] data, int fileLength, System.DateTime dateCreatedUTC, object userState) {
            if ((this.AddTicketAttachmentOperationCompleted == null)) {
                this.AddTicketAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTicketAttachmentOperationCompleted);
            }
            this.InvokeAsync("AddTicketAttachment", new object[] {
                        authUserName,
                        authPassword,
                        ticketNumber,
                        ticketMessageId,
                        fileName,
                        data,
                        fileLength,
                        dateCreatedUTC}, this.AddTicketAttachmentOperationCompleted, userState);
        }
        
        private void OnAddTicketAttachmentOperationCompleted(object arg) {
            if ((this.AddTicketAttachmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTicketAttachmentCompleted(this, new AddTicketAttachmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetTicketAttachm" +
            "ents", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TicketAttachmentInfoArrayResult GetTicketAttachments(string authUserName, string authPassword, int ticketId) {
            object[] results = this.Invoke("GetTicketAttachments", new object[] {
                        authUserName,
                        authPassword,
                        ticketId});
            return ((TicketAttachmentInfoArrayResult)(results[0]));
        }
        
        public void GetTicketAttachmentsAsync(string authUserName, string authPassword, int ticketId) {
            this.GetTicketAttachmentsAsync(authUserName, authPassword, ticketId, null);
        }
        
        public void GetTicketAttachmentsAsync(string authUserName, string authPassword, int ticketId, object userState) {
            if ((this.GetTicketAttachmentsOperationCompleted == null)) {
                this.GetTicketAttachmentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTicketAttachmentsOperationCompleted);
            }
            this.InvokeAsync("GetTicketAttachments", new object[] {
                        authUserName,
                        authPassword,
                        ticketId}, this.GetTicketAttachmentsOperationCompleted, userState);
        }
        
        private void OnGetTicketAttachmentsOperationCompleted(object arg) {
            if ((this.GetTicketAttachmentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTicketAttachmentsCompleted(this, new GetTicketAttachmentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/HandOffActiveTicke" +
            "ts", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult HandOffActiveTickets(string authUserName, string authPassword) {
            object[] results = this.Invoke("HandOffActiveTickets", new object[] {
                        authUserName,
                        authPassword});
            return ((GenericResult)(results[0]));
        }
        
        public void HandOffActiveTicketsAsync(string authUserName, string authPassword) {
            this.HandOffActiveTicketsAsync(authUserName, authPassword, null);
        }
        
        public void HandOffActiveTicketsAsync(string authUserName, string authPassword, object userState) {
            if ((this.HandOffActiveTicketsOperationCompleted == null)) {
                this.HandOffActiveTicketsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHandOffActiveTicketsOperationCompleted);
            }
            this.InvokeAsync("HandOffActiveTickets", new object[] {
                        authUserName,
                        authPassword}, this.HandOffActiveTicketsOperationCompleted, userState);
        }
        
        private void OnHandOffActiveTicketsOperationCompleted(object arg) {
            if ((this.HandOffActiveTicketsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HandOffActiveTicketsCompleted(this, new HandOffActiveTicketsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/SetAgentReceivingS" +
            "tatus", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetAgentReceivingStatus(string authUserName, string authPassword, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] ReceivingStatusInfo[] receivingStatusArr) {
            object[] results = this.Invoke("SetAgentReceivingStatus", new object[] {
                        authUserName,
                        authPassword,
                        receivingStatusArr});
            return ((GenericResult)(results[0]));
        }
        
        public void SetAgentReceivingStatusAsync(string authUserName, string authPassword, ReceivingStatusInfo[] receivingStatusArr) {
            this.SetAgentReceivingStatusAsync(authUserName, authPassword, receivingStatusArr, null);
        }
        
        public void SetAgentReceivingStatusAsync(string authUserName, string authPassword, ReceivingStatusInfo[] receivingStatusArr, object userState) {
            if ((this.SetAgentReceivingStatusOperationCompleted == null)) {
                this.SetAgentReceivingStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAgentReceivingStatusOperationCompleted);
            }
            this.InvokeAsync("SetAgentReceivingStatus", new object[] {
                        authUserName,
                        authPassword,
                        receivingStatusArr}, this.SetAgentReceivingStatusOperationCompleted, userState);
        }
        
        private void OnSetAgentReceivingStatusOperationCompleted(object arg) {
            if ((this.SetAgentReceivingStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetAgentReceivingStatusCompleted(this, new SetAgentReceivingStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/GetAgentReceiving" +
            "Status", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReceivingStatusInfoArrayResult GetAgentReceivingStatus(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetAgentReceivingStatus", new object[] {
                        authUserName,
                        authPassword});
            return ((ReceivingStatusInfoArrayResult)(results[0]));
        }
        
        public void GetAgentReceivingStatusAsync(string authUserName, string authPassword) {
            this.GetAgentReceivingStatusAsync(authUserName, authPassword, null);
        }
        
        public void GetAgentReceivingStatusAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetAgentReceivingStatusOperationCompleted == null)) {
                this.GetAgentReceivingStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAgentReceivingStatusOperationCompleted);
            }
            this.InvokeAsync("GetAgentReceivingStatus", new object[] {
                        authUserName,
                        authPassword}, this.GetAgentReceivingStatusOperationCompleted, userState);
        }
        
        private void OnGetAgentReceivingStatusOperationCompleted(object arg) {
            if ((this.GetAgentReceivingStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAgentReceivingStatusCompleted(this, new GetAgentReceivingStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/SetAgentReceivingS" +
            "tatusForAllGroups", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetAgentReceivingStatusForAllGroups(string authUserName, string authPassword, bool receiveTickets) {
            object[] results = this.Invoke("SetAgentReceivingStatusForAllGroups", new object[] {
                        authUserName,
                        authPassword,
                        receiveTickets});
            return ((GenericResult)(results[0]));
        }
        
        public void SetAgentReceivingStatusForAllGroupsAsync(string authUserName, string authPassword, bool receiveTickets) {
            this.SetAgentReceivingStatusForAllGroupsAsync(authUserName, authPassword, receiveTickets, null);
        }
        
        public void SetAgentReceivingStatusForAllGroupsAsync(string authUserName, string authPassword, bool receiveTickets, object userState) {
            if ((this.SetAgentReceivingStatusForAllGroupsOperationCompleted == null)) {
                this.SetAgentReceivingStatusForAllGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAgentReceivingStatusForAllGroupsOperationCompleted);
            }
            this.InvokeAsync("SetAgentReceivingStatusForAllGroups", new object[] {
                        authUserName,
                        authPassword,
                        receiveTickets}, this.SetAgentReceivingStatusForAllGroupsOperationCompleted, userState);
        }
        
        private void OnSetAgentReceivingStatusForAllGroupsOperationCompleted(object arg) {
            if ((this.SetAgentReceivingStatusForAllGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetAgentReceivingStatusForAllGroupsCompleted(this, new SetAgentReceivingStatusForAllGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx/PingService", RequestNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", ResponseNamespace="http://www.evbedex.com/BridaNix/Services2/svcTickets.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public IsAvailableResult PingService(string authUsername, string authPassword, string dataUsername) {
            object[] results = this.Invoke("PingService", new object[] {
                        authUsername,
                        authPassword,
                        dataUsername});
            return ((IsAvailableResult)(results[0]));
        }
        
        public void PingServiceAsync(string authUsername, string authPassword, string dataUsername) {
            this.PingServiceAsync(authUsername, authPassword, dataUsername, null);
        }
        
        public void PingServiceAsync(string authUsername, string authPassword, string dataUsername, object userState) {
            if ((this.PingServiceOperationCompleted == null)) {
                this.PingServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPingServiceOperationCompleted);
            }
            this.InvokeAsync("PingService", new object[] {
                        authUsername,
                        authPassword,
                        dataUsername}, this.PingServiceOperationCompleted, userState);
        }
        
        private void OnPingServiceOperationCompleted(object arg) {
            if ((this.PingServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PingServiceCompleted(this, new PingServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
