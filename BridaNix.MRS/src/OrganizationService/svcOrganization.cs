namespace BridaNix.MRS.OrganizationService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="svcOrganizationSoap", Namespace="http://helpdesk.example/Services2/svcOrganization.asmx")]
    public class svcOrganization : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetServerNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllBrandsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllDepartmentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDepartmentsForBrandOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllGroupsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGroupsForUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGroupsForDepartmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidateAgentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetQueueUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllAgentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAgentsForDepartmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetActiveTicketAgentsForGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetActiveChatAgentsForGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAgentsForGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUsersPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetUsersPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetUserCustomFieldsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserCustomFieldsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserCustomFieldsListOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddRoleOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveRoleOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllRolesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllUserRolesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddRoleToUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveRoleFromUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetKBPermissionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetNewsPermissionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTicketPermissionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTaskPermissionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetCallLogPermissionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetWhosOnPermissionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetReportPermissionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetManageAreaPermissionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetEventPermissionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetDistributionPermissionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllReportsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllCustomFieldsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllTimeLogCategoriesOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public svcOrganization() {
            this.Url = global::BridaNix.MRS.Properties.Settings.Default.BridaNix_MRS_OrganizationService_svcOrganization;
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
        
        public event GetServerNameCompletedEventHandler GetServerNameCompleted;
        
        public event GetAllBrandsCompletedEventHandler GetAllBrandsCompleted;
        
        public event GetAllDepartmentsCompletedEventHandler GetAllDepartmentsCompleted;
        
        public event GetDepartmentsForBrandCompletedEventHandler GetDepartmentsForBrandCompleted;
        
        public event GetAllGroupsCompletedEventHandler GetAllGroupsCompleted;
        
        public event GetGroupsForUserCompletedEventHandler GetGroupsForUserCompleted;
        
        public event GetGroupsForDepartmentCompletedEventHandler GetGroupsForDepartmentCompleted;
        
        public event ValidateAgentCompletedEventHandler ValidateAgentCompleted;
        
        public event GetQueueUserCompletedEventHandler GetQueueUserCompleted;
        
        public event GetAllAgentsCompletedEventHandler GetAllAgentsCompleted;
        
        public event GetAgentsForDepartmentCompletedEventHandler GetAgentsForDepartmentCompleted;
        
        public event GetActiveTicketAgentsForGroupCompletedEventHandler GetActiveTicketAgentsForGroupCompleted;
        
        public event GetActiveChatAgentsForGroupCompletedEventHandler GetActiveChatAgentsForGroupCompleted;
        
        public event GetAgentsForGroupCompletedEventHandler GetAgentsForGroupCompleted;
        
        public event GetUsersPropertiesCompletedEventHandler GetUsersPropertiesCompleted;
        
        public event SetUsersPropertiesCompletedEventHandler SetUsersPropertiesCompleted;
        
        public event CreateUserCompletedEventHandler CreateUserCompleted;
        
        public event DeleteUserCompletedEventHandler DeleteUserCompleted;
        
        public event SetUserCustomFieldsCompletedEventHandler SetUserCustomFieldsCompleted;
        
        public event GetUserCustomFieldsCompletedEventHandler GetUserCustomFieldsCompleted;
        
        public event GetUserCustomFieldsListCompletedEventHandler GetUserCustomFieldsListCompleted;
        
        public event AddRoleCompletedEventHandler AddRoleCompleted;
        
        public event RemoveRoleCompletedEventHandler RemoveRoleCompleted;
        
        public event GetAllRolesCompletedEventHandler GetAllRolesCompleted;
        
        public event GetAllUserRolesCompletedEventHandler GetAllUserRolesCompleted;
        
        public event AddRoleToUserCompletedEventHandler AddRoleToUserCompleted;
        
        public event RemoveRoleFromUserCompletedEventHandler RemoveRoleFromUserCompleted;
        
        public event SetKBPermissionsCompletedEventHandler SetKBPermissionsCompleted;
        
        public event SetNewsPermissionsCompletedEventHandler SetNewsPermissionsCompleted;
        
        public event SetTicketPermissionsCompletedEventHandler SetTicketPermissionsCompleted;
        
        public event SetTaskPermissionsCompletedEventHandler SetTaskPermissionsCompleted;
        
        public event SetCallLogPermissionsCompletedEventHandler SetCallLogPermissionsCompleted;
        
        public event SetWhosOnPermissionsCompletedEventHandler SetWhosOnPermissionsCompleted;
        
        public event SetReportPermissionsCompletedEventHandler SetReportPermissionsCompleted;
        
        public event SetManageAreaPermissionsCompletedEventHandler SetManageAreaPermissionsCompleted;
        
        public event SetEventPermissionsCompletedEventHandler SetEventPermissionsCompleted;
        
        public event SetDistributionPermissionsCompletedEventHandler SetDistributionPermissionsCompleted;
        
        public event GetAllReportsCompletedEventHandler GetAllReportsCompleted;
        
        public event GetAllCustomFieldsCompletedEventHandler GetAllCustomFieldsCompleted;
        
        public event GetAllTimeLogCategoriesCompletedEventHandler GetAllTimeLogCategoriesCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetServe" +
            "rName", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StringRequestResult GetServerName(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetServerName", new object[] {
                        authUserName,
                        authPassword});
            return ((StringRequestResult)(results[0]));
        }
        
        public void GetServerNameAsync(string authUserName, string authPassword) {
            this.GetServerNameAsync(authUserName, authPassword, null);
        }
        
        public void GetServerNameAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetServerNameOperationCompleted == null)) {
                this.GetServerNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetServerNameOperationCompleted);
            }
            this.InvokeAsync("GetServerName", new object[] {
                        authUserName,
                        authPassword}, this.GetServerNameOperationCompleted, userState);
        }
        
        private void OnGetServerNameOperationCompleted(object arg) {
            if ((this.GetServerNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetServerNameCompleted(this, new GetServerNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetAllBr" +
            "ands", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BrandInfoArrayResult GetAllBrands(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetAllBrands", new object[] {
                        authUserName,
                        authPassword});
            return ((BrandInfoArrayResult)(results[0]));
        }
        
        public void GetAllBrandsAsync(string authUserName, string authPassword) {
            this.GetAllBrandsAsync(authUserName, authPassword, null);
        }
        
        public void GetAllBrandsAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetAllBrandsOperationCompleted == null)) {
                this.GetAllBrandsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllBrandsOperationCompleted);
            }
            this.InvokeAsync("GetAllBrands", new object[] {
                        authUserName,
                        authPassword}, this.GetAllBrandsOperationCompleted, userState);
        }
        
        private void OnGetAllBrandsOperationCompleted(object arg) {
            if ((this.GetAllBrandsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllBrandsCompleted(this, new GetAllBrandsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetAllDe" +
            "partments", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DepartmentInfoArrayResult GetAllDepartments(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetAllDepartments", new object[] {
                        authUserName,
                        authPassword});
            return ((DepartmentInfoArrayResult)(results[0]));
        }
        
        public void GetAllDepartmentsAsync(string authUserName, string authPassword) {
            this.GetAllDepartmentsAsync(authUserName, authPassword, null);
        }
        
        public void GetAllDepartmentsAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetAllDepartmentsOperationCompleted == null)) {
                this.GetAllDepartmentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllDepartmentsOperationCompleted);
            }
            this.InvokeAsync("GetAllDepartments", new object[] {
                        authUserName,
                        authPassword}, this.GetAllDepartmentsOperationCompleted, userState);
        }
        
        private void OnGetAllDepartmentsOperationCompleted(object arg) {
            if ((this.GetAllDepartmentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllDepartmentsCompleted(this, new GetAllDepartmentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetDepar" +
            "tmentsForBrand", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DepartmentInfoArrayResult GetDepartmentsForBrand(string authUserName, string authPassword, int BrandID) {
            object[] results = this.Invoke("GetDepartmentsForBrand", new object[] {
                        authUserName,
                        authPassword,
                        BrandID});
            return ((DepartmentInfoArrayResult)(results[0]));
        }
        
        public void GetDepartmentsForBrandAsync(string authUserName, string authPassword, int BrandID) {
            this.GetDepartmentsForBrandAsync(authUserName, authPassword, BrandID, null);
        }
        
        public void GetDepartmentsForBrandAsync(string authUserName, string authPassword, int BrandID, object userState) {
            if ((this.GetDepartmentsForBrandOperationCompleted == null)) {
                this.GetDepartmentsForBrandOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDepartmentsForBrandOperationCompleted);
            }
            this.InvokeAsync("GetDepartmentsForBrand", new object[] {
                        authUserName,
                        authPassword,
                        BrandID}, this.GetDepartmentsForBrandOperationCompleted, userState);
        }
        
        private void OnGetDepartmentsForBrandOperationCompleted(object arg) {
            if ((this.GetDepartmentsForBrandCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDepartmentsForBrandCompleted(this, new GetDepartmentsForBrandCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetAllGr" +
            "oups", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GroupInfoArrayResult GetAllGroups(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetAllGroups", new object[] {
                        authUserName,
                        authPassword});
            return ((GroupInfoArrayResult)(results[0]));
        }
        
        public void GetAllGroupsAsync(string authUserName, string authPassword) {
            this.GetAllGroupsAsync(authUserName, authPassword, null);
        }
        
        public void GetAllGroupsAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetAllGroupsOperationCompleted == null)) {
                this.GetAllGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllGroupsOperationCompleted);
            }
            this.InvokeAsync("GetAllGroups", new object[] {
                        authUserName,
                        authPassword}, this.GetAllGroupsOperationCompleted, userState);
        }
        
        private void OnGetAllGroupsOperationCompleted(object arg) {
            if ((this.GetAllGroupsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllGroupsCompleted(this, new GetAllGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetGroup" +
            "sForUser", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GroupInfoArrayResult GetGroupsForUser(string authUserName, string authPassword, int UserID) {
            object[] results = this.Invoke("GetGroupsForUser", new object[] {
                        authUserName,
                        authPassword,
                        UserID});
            return ((GroupInfoArrayResult)(results[0]));
        }
        
        public void GetGroupsForUserAsync(string authUserName, string authPassword, int UserID) {
            this.GetGroupsForUserAsync(authUserName, authPassword, UserID, null);
        }
        
        public void GetGroupsForUserAsync(string authUserName, string authPassword, int UserID, object userState) {
            if ((this.GetGroupsForUserOperationCompleted == null)) {
                this.GetGroupsForUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGroupsForUserOperationCompleted);
            }
            this.InvokeAsync("GetGroupsForUser", new object[] {
                        authUserName,
                        authPassword,
                        UserID}, this.GetGroupsForUserOperationCompleted, userState);
        }
        
        private void OnGetGroupsForUserOperationCompleted(object arg) {
            if ((this.GetGroupsForUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGroupsForUserCompleted(this, new GetGroupsForUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetGroup" +
            "sForDepartment", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GroupInfoArrayResult GetGroupsForDepartment(string authUserName, string authPassword, int DepartmentID) {
            object[] results = this.Invoke("GetGroupsForDepartment", new object[] {
                        authUserName,
                        authPassword,
                        DepartmentID});
            return ((GroupInfoArrayResult)(results[0]));
        }
        
        public void GetGroupsForDepartmentAsync(string authUserName, string authPassword, int DepartmentID) {
            this.GetGroupsForDepartmentAsync(authUserName, authPassword, DepartmentID, null);
        }
        
        public void GetGroupsForDepartmentAsync(string authUserName, string authPassword, int DepartmentID, object userState) {
            if ((this.GetGroupsForDepartmentOperationCompleted == null)) {
                this.GetGroupsForDepartmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGroupsForDepartmentOperationCompleted);
            }
            this.InvokeAsync("GetGroupsForDepartment", new object[] {
                        authUserName,
                        authPassword,
                        DepartmentID}, this.GetGroupsForDepartmentOperationCompleted, userState);
        }
        
        private void OnGetGroupsForDepartmentOperationCompleted(object arg) {
            if ((this.GetGroupsForDepartmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGroupsForDepartmentCompleted(this, new GetGroupsForDepartmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/Validat" +
            "eAgent", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AgentRoleInfo ValidateAgent(string agentUserName, string agentPassword) {
            object[] results = this.Invoke("ValidateAgent", new object[] {
                        agentUserName,
                        agentPassword});
            return ((AgentRoleInfo)(results[0]));
        }
        
        public void ValidateAgentAsync(string agentUserName, string agentPassword) {
            this.ValidateAgentAsync(agentUserName, agentPassword, null);
        }
        
        public void ValidateAgentAsync(string agentUserName, string agentPassword, object userState) {
            if ((this.ValidateAgentOperationCompleted == null)) {
                this.ValidateAgentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateAgentOperationCompleted);
            }
            this.InvokeAsync("ValidateAgent", new object[] {
                        agentUserName,
                        agentPassword}, this.ValidateAgentOperationCompleted, userState);
        }
        
        private void OnValidateAgentOperationCompleted(object arg) {
            if ((this.ValidateAgentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidateAgentCompleted(this, new ValidateAgentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetQueueUs" +
            "er", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AgentRoleInfo GetQueueUser(string agentUserName, string agentPassword) {
            object[] results = this.Invoke("GetQueueUser", new object[] {
                        agentUserName,
                        agentPassword});
            return ((AgentRoleInfo)(results[0]));
        }
        
        public void GetQueueUserAsync(string agentUserName, string agentPassword) {
            this.GetQueueUserAsync(agentUserName, agentPassword, null);
        }
        
        public void GetQueueUserAsync(string agentUserName, string agentPassword, object userState) {
            if ((this.GetQueueUserOperationCompleted == null)) {
                this.GetQueueUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetQueueUserOperationCompleted);
            }
            this.InvokeAsync("GetQueueUser", new object[] {
                        agentUserName,
                        agentPassword}, this.GetQueueUserOperationCompleted, userState);
        }
        
        private void OnGetQueueUserOperationCompleted(object arg) {
            if ((this.GetQueueUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetQueueUserCompleted(this, new GetQueueUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetAllAg" +
            "ents", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AgentInfoArrayResult GetAllAgents(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetAllAgents", new object[] {
                        authUserName,
                        authPassword});
            return ((AgentInfoArrayResult)(results[0]));
        }
        
        public void GetAllAgentsAsync(string authUserName, string authPassword) {
            this.GetAllAgentsAsync(authUserName, authPassword, null);
        }
        
        public void GetAllAgentsAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetAllAgentsOperationCompleted == null)) {
                this.GetAllAgentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllAgentsOperationCompleted);
            }
            this.InvokeAsync("GetAllAgents", new object[] {
                        authUserName,
                        authPassword}, this.GetAllAgentsOperationCompleted, userState);
        }
        
        private void OnGetAllAgentsOperationCompleted(object arg) {
            if ((this.GetAllAgentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllAgentsCompleted(this, new GetAllAgentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetAgent" +
            "sForDepartment", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AgentInfoArrayResult GetAgentsForDepartment(string authUserName, string authPassword, int DepartmentID) {
            object[] results = this.Invoke("GetAgentsForDepartment", new object[] {
                        authUserName,
                        authPassword,
                        DepartmentID});
            return ((AgentInfoArrayResult)(results[0]));
        }
        
        public void GetAgentsForDepartmentAsync(string authUserName, string authPassword, int DepartmentID) {
            this.GetAgentsForDepartmentAsync(authUserName, authPassword, DepartmentID, null);
        }
        
        public void GetAgentsForDepartmentAsync(string authUserName, string authPassword, int DepartmentID, object userState) {
            if ((this.GetAgentsForDepartmentOperationCompleted == null)) {
                this.GetAgentsForDepartmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAgentsForDepartmentOperationCompleted);
            }
            this.InvokeAsync("GetAgentsForDepartment", new object[] {
                        authUserName,
                        authPassword,
                        DepartmentID}, this.GetAgentsForDepartmentOperationCompleted, userState);
        }
        
        private void OnGetAgentsForDepartmentOperationCompleted(object arg) {
            if ((this.GetAgentsForDepartmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAgentsForDepartmentCompleted(this, new GetAgentsForDepartmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetActi" +
            "veTicketAgentsForGroup", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AgentInfoArrayResult GetActiveTicketAgentsForGroup(string authUserName, string authPassword, int GroupID) {
            object[] results = this.Invoke("GetActiveTicketAgentsForGroup", new object[] {
                        authUserName,
                        authPassword,
                        GroupID});
            return ((AgentInfoArrayResult)(results[0]));
        }
        
        public void GetActiveTicketAgentsForGroupAsync(string authUserName, string authPassword, int GroupID) {
            this.GetActiveTicketAgentsForGroupAsync(authUserName, authPassword, GroupID, null);
        }
        
        public void GetActiveTicketAgentsForGroupAsync(string authUserName, string authPassword, int GroupID, object userState) {
            if ((this.GetActiveTicketAgentsForGroupOperationCompleted == null)) {
                this.GetActiveTicketAgentsForGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetActiveTicketAgentsForGroupOperationCompleted);
            }
            this.InvokeAsync("GetActiveTicketAgentsForGroup", new object[] {
                        authUserName,
                        authPassword,
                        GroupID}, this.GetActiveTicketAgentsForGroupOperationCompleted, userState);
        }
        
        private void OnGetActiveTicketAgentsForGroupOperationCompleted(object arg) {
            if ((this.GetActiveTicketAgentsForGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetActiveTicketAgentsForGroupCompleted(this, new GetActiveTicketAgentsForGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetActi" +
            "veChatAgentsForGroup", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AgentInfoArrayResult GetActiveChatAgentsForGroup(string authUserName, string authPassword, int GroupID) {
            object[] results = this.Invoke("GetActiveChatAgentsForGroup", new object[] {
                        authUserName,
                        authPassword,
                        GroupID});
            return ((AgentInfoArrayResult)(results[0]));
        }
        
        public void GetActiveChatAgentsForGroupAsync(string authUserName, string authPassword, int GroupID) {
            this.GetActiveChatAgentsForGroupAsync(authUserName, authPassword, GroupID, null);
        }
        
        public void GetActiveChatAgentsForGroupAsync(string authUserName, string authPassword, int GroupID, object userState) {
            if ((this.GetActiveChatAgentsForGroupOperationCompleted == null)) {
                this.GetActiveChatAgentsForGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetActiveChatAgentsForGroupOperationCompleted);
            }
            this.InvokeAsync("GetActiveChatAgentsForGroup", new object[] {
                        authUserName,
                        authPassword,
                        GroupID}, this.GetActiveChatAgentsForGroupOperationCompleted, userState);
        }
        
        private void OnGetActiveChatAgentsForGroupOperationCompleted(object arg) {
            if ((this.GetActiveChatAgentsForGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetActiveChatAgentsForGroupCompleted(this, new GetActiveChatAgentsForGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetAgen" +
            "tsForGroup", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AgentInfoArrayResult GetAgentsForGroup(string authUserName, string authPassword, int GroupID) {
            object[] results = this.Invoke("GetAgentsForGroup", new object[] {
                        authUserName,
                        authPassword,
                        GroupID});
            return ((AgentInfoArrayResult)(results[0]));
        }
        
        public void GetAgentsForGroupAsync(string authUserName, string authPassword, int GroupID) {
            this.GetAgentsForGroupAsync(authUserName, authPassword, GroupID, null);
        }
        
        public void GetAgentsForGroupAsync(string authUserName, string authPassword, int GroupID, object userState) {
            if ((this.GetAgentsForGroupOperationCompleted == null)) {
                this.GetAgentsForGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAgentsForGroupOperationCompleted);
            }
            this.InvokeAsync("GetAgentsForGroup", new object[] {
                        authUserName,
                        authPassword,
                        GroupID}, this.GetAgentsForGroupOperationCompleted, userState);
        }
        
        private void OnGetAgentsForGroupOperationCompleted(object arg) {
            if ((this.GetAgentsForGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAgentsForGroupCompleted(this, new GetAgentsForGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetUser" +
            "sProperties", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsRequestResult GetUsersProperties(string authUserName, string authPassword, int userId, string[] requestedValues) {
            object[] results = this.Invoke("GetUsersProperties", new object[] {
                        authUserName,
                        authPassword,
                        userId,
                        requestedValues});
            return ((SettingsRequestResult)(results[0]));
        }
        
        public void GetUsersPropertiesAsync(string authUserName, string authPassword, int userId, string[] requestedValues) {
            this.GetUsersPropertiesAsync(authUserName, authPassword, userId, requestedValues, null);
        }
        
        public void GetUsersPropertiesAsync(string authUserName, string authPassword, int userId, string[] requestedValues, object userState) {
            if ((this.GetUsersPropertiesOperationCompleted == null)) {
                this.GetUsersPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUsersPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetUsersProperties", new object[] {
                        authUserName,
                        authPassword,
                        userId,
                        requestedValues}, this.GetUsersPropertiesOperationCompleted, userState);
        }
        
        private void OnGetUsersPropertiesOperationCompleted(object arg) {
            if ((this.GetUsersPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUsersPropertiesCompleted(this, new GetUsersPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetUser" +
            "sProperties", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetUsersProperties(string authUserName, string authPassword, int userId, string[] userPropertyValues) {
            object[] results = this.Invoke("SetUsersProperties", new object[] {
                        authUserName,
                        authPassword,
                        userId,
                        userPropertyValues});
            return ((GenericResult)(results[0]));
        }
        
        public void SetUsersPropertiesAsync(string authUserName, string authPassword, int userId, string[] userPropertyValues) {
            this.SetUsersPropertiesAsync(authUserName, authPassword, userId, userPropertyValues, null);
        }
        
        public void SetUsersPropertiesAsync(string authUserName, string authPassword, int userId, string[] userPropertyValues, object userState) {
            if ((this.SetUsersPropertiesOperationCompleted == null)) {
                this.SetUsersPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUsersPropertiesOperationCompleted);
            }
            this.InvokeAsync("SetUsersProperties", new object[] {
                        authUserName,
                        authPassword,
                        userId,
                        userPropertyValues}, this.SetUsersPropertiesOperationCompleted, userState);
        }
        
        private void OnSetUsersPropertiesOperationCompleted(object arg) {
            if ((this.SetUsersPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetUsersPropertiesCompleted(this, new SetUsersPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/CreateUse" +
            "r", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult CreateUser(string authUserName, string authPassword, string username, string password, string email, bool isEmailVerified, string displayName) {
            object[] results = this.Invoke("CreateUser", new object[] {
                        authUserName,
                        authPassword,
                        username,
                        password,
                        email,
                        isEmailVerified,
                        displayName});
            return ((GenericResult)(results[0]));
        }
        
        public void CreateUserAsync(string authUserName, string authPassword, string username, string password, string email, bool isEmailVerified, string displayName) {
            this.CreateUserAsync(authUserName, authPassword, username, password, email, isEmailVerified, displayName, null);
        }
        
        public void CreateUserAsync(string authUserName, string authPassword, string username, string password, string email, bool isEmailVerified, string displayName, object userState) {
            if ((this.CreateUserOperationCompleted == null)) {
                this.CreateUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateUserOperationCompleted);
            }
            this.InvokeAsync("CreateUser", new object[] {
                        authUserName,
                        authPassword,
                        username,
                        password,
                        email,
                        isEmailVerified,
                        displayName}, this.CreateUserOperationCompleted, userState);
        }
        
        private void OnCreateUserOperationCompleted(object arg) {
            if ((this.CreateUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateUserCompleted(this, new CreateUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/DeleteUs" +
            "er", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult DeleteUser(string authUserName, string authPassword, int userId) {
            object[] results = this.Invoke("DeleteUser", new object[] {
                        authUserName,
                        authPassword,
                        userId});
            return ((GenericResult)(results[0]));
        }
        
        public void DeleteUserAsync(string authUserName, string authPassword, int userId) {
            this.DeleteUserAsync(authUserName, authPassword, userId, null);
        }
        
        public void DeleteUserAsync(string authUserName, string authPassword, int userId, object userState) {
            if ((this.DeleteUserOperationCompleted == null)) {
                this.DeleteUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteUserOperationCompleted);
            }
            this.InvokeAsync("DeleteUser", new object[] {
                        authUserName,
                        authPassword,
                        userId}, this.DeleteUserOperationCompleted, userState);
        }
        
        private void OnDeleteUserOperationCompleted(object arg) {
            if ((this.DeleteUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteUserCompleted(this, new DeleteUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetUser" +
            "CustomFields", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetUserCustomFields(string authUserName, string authPassword, int userId, string[] customFieldValues) {
            object[] results = this.Invoke("SetUserCustomFields", new object[] {
                        authUserName,
                        authPassword,
                        userId,
                        customFieldValues});
            return ((GenericResult)(results[0]));
        }
        
        public void SetUserCustomFieldsAsync(string authUserName, string authPassword, int userId, string[] customFieldValues) {
            this.SetUserCustomFieldsAsync(authUserName, authPassword, userId, customFieldValues, null);
        }
        
        public void SetUserCustomFieldsAsync(string authUserName, string authPassword, int userId, string[] customFieldValues, object userState) {
            if ((this.SetUserCustomFieldsOperationCompleted == null)) {
                this.SetUserCustomFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserCustomFieldsOperationCompleted);
            }
            this.InvokeAsync("SetUserCustomFields", new object[] {
                        authUserName,
                        authPassword,
                        userId,
                        customFieldValues}, this.SetUserCustomFieldsOperationCompleted, userState);
        }
        
        private void OnSetUserCustomFieldsOperationCompleted(object arg) {
            if ((this.SetUserCustomFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetUserCustomFieldsCompleted(this, new SetUserCustomFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetUser" +
            "CustomFields", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsRequestResult GetUserCustomFields(string authUserName, string authPassword, int userId, string[] requestedCustomFields) {
            object[] results = this.Invoke("GetUserCustomFields", new object[] {
                        authUserName,
                        authPassword,
                        userId,
                        requestedCustomFields});
            return ((SettingsRequestResult)(results[0]));
        }
        
        public void GetUserCustomFieldsAsync(string authUserName, string authPassword, int userId, string[] requestedCustomFields) {
            this.GetUserCustomFieldsAsync(authUserName, authPassword, userId, requestedCustomFields, null);
        }
        
        public void GetUserCustomFieldsAsync(string authUserName, string authPassword, int userId, string[] requestedCustomFields, object userState) {
            if ((this.GetUserCustomFieldsOperationCompleted == null)) {
                this.GetUserCustomFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserCustomFieldsOperationCompleted);
            }
            this.InvokeAsync("GetUserCustomFields", new object[] {
                        authUserName,
                        authPassword,
                        userId,
                        requestedCustomFields}, this.GetUserCustomFieldsOperationCompleted, userState);
        }
        
        private void OnGetUserCustomFieldsOperationCompleted(object arg) {
            if ((this.GetUserCustomFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserCustomFieldsCompleted(this, new GetUserCustomFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetUser" +
            "CustomFieldsList", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SettingsRequestResult GetUserCustomFieldsList(string authUserName, string authPassword, int userId) {
            object[] results = this.Invoke("GetUserCustomFieldsList", new object[] {
                        authUserName,
                        authPassword,
                        userId});
            return ((SettingsRequestResult)(results[0]));
        }
        
        public void GetUserCustomFieldsListAsync(string authUserName, string authPassword, int userId) {
            this.GetUserCustomFieldsListAsync(authUserName, authPassword, userId, null);
        }
        
        public void GetUserCustomFieldsListAsync(string authUserName, string authPassword, int userId, object userState) {
            if ((this.GetUserCustomFieldsListOperationCompleted == null)) {
                this.GetUserCustomFieldsListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserCustomFieldsListOperationCompleted);
            }
            this.InvokeAsync("GetUserCustomFieldsList", new object[] {
                        authUserName,
                        authPassword,
                        userId}, this.GetUserCustomFieldsListOperationCompleted, userState);
        }
        
        private void OnGetUserCustomFieldsListOperationCompleted(object arg) {
            if ((this.GetUserCustomFieldsListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserCustomFieldsListCompleted(this, new GetUserCustomFieldsListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/AddRole" +
            "", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult AddRole(string authUserName, string authPassword, string roleName, bool employeeRole) {
            object[] results = this.Invoke("AddRole", new object[] {
                        authUserName,
                        authPassword,
                        roleName,
                        employeeRole});
            return ((GenericResult)(results[0]));
        }
        
        public void AddRoleAsync(string authUserName, string authPassword, string roleName, bool employeeRole) {
            this.AddRoleAsync(authUserName, authPassword, roleName, employeeRole, null);
        }
        
        public void AddRoleAsync(string authUserName, string authPassword, string roleName, bool employeeRole, object userState) {
            if ((this.AddRoleOperationCompleted == null)) {
                this.AddRoleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddRoleOperationCompleted);
            }
            this.InvokeAsync("AddRole", new object[] {
                        authUserName,
                        authPassword,
                        roleName,
                        employeeRole}, this.AddRoleOperationCompleted, userState);
        }
        
        private void OnAddRoleOperationCompleted(object arg) {
            if ((this.AddRoleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddRoleCompleted(this, new AddRoleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/RemoveRo" +
            "le", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult RemoveRole(string authUserName, string authPassword, short roleID) {
            object[] results = this.Invoke("RemoveRole", new object[] {
                        authUserName,
                        authPassword,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void RemoveRoleAsync(string authUserName, string authPassword, short roleID) {
            this.RemoveRoleAsync(authUserName, authPassword, roleID, null);
        }
        
        public void RemoveRoleAsync(string authUserName, string authPassword, short roleID, object userState) {
            if ((this.RemoveRoleOperationCompleted == null)) {
                this.RemoveRoleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveRoleOperationCompleted);
            }
            this.InvokeAsync("RemoveRole", new object[] {
                        authUserName,
                        authPassword,
                        roleID}, this.RemoveRoleOperationCompleted, userState);
        }
        
        private void OnRemoveRoleOperationCompleted(object arg) {
            if ((this.RemoveRoleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveRoleCompleted(this, new RemoveRoleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetAllRol" +
            "es", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RoleInfoResultArray GetAllRoles(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetAllRoles", new object[] {
                        authUserName,
                        authPassword});
            return ((RoleInfoResultArray)(results[0]));
        }
        
        public void GetAllRolesAsync(string authUserName, string authPassword) {
            this.GetAllRolesAsync(authUserName, authPassword, null);
        }
        
        public void GetAllRolesAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetAllRolesOperationCompleted == null)) {
                this.GetAllRolesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllRolesOperationCompleted);
            }
            this.InvokeAsync("GetAllRoles", new object[] {
                        authUserName,
                        authPassword}, this.GetAllRolesOperationCompleted, userState);
        }
        
        private void OnGetAllRolesOperationCompleted(object arg) {
            if ((this.GetAllRolesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllRolesCompleted(this, new GetAllRolesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetAllUse" +
            "rRoles", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RoleInfoResultArray GetAllUserRoles(string authUserName, string authPassword, int userID) {
            object[] results = this.Invoke("GetAllUserRoles", new object[] {
                        authUserName,
                        authPassword,
                        userID});
            return ((RoleInfoResultArray)(results[0]));
        }
        
        public void GetAllUserRolesAsync(string authUserName, string authPassword, int userID) {
            this.GetAllUserRolesAsync(authUserName, authPassword, userID, null);
        }
        
        public void GetAllUserRolesAsync(string authUserName, string authPassword, int userID, object userState) {
            if ((this.GetAllUserRolesOperationCompleted == null)) {
                this.GetAllUserRolesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllUserRolesOperationCompleted);
            }
            this.InvokeAsync("GetAllUserRoles", new object[] {
                        authUserName,
                        authPassword,
                        userID}, this.GetAllUserRolesOperationCompleted, userState);
        }
        
        private void OnGetAllUserRolesOperationCompleted(object arg) {
            if ((this.GetAllUserRolesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllUserRolesCompleted(this, new GetAllUserRolesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/AddRole" +
            "ToUser", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult AddRoleToUser(string authUserName, string authPassword, int userID, short roleID) {
            object[] results = this.Invoke("AddRoleToUser", new object[] {
                        authUserName,
                        authPassword,
                        userID,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void AddRoleToUserAsync(string authUserName, string authPassword, int userID, short roleID) {
            this.AddRoleToUserAsync(authUserName, authPassword, userID, roleID, null);
        }
        
        public void AddRoleToUserAsync(string authUserName, string authPassword, int userID, short roleID, object userState) {
            if ((this.AddRoleToUserOperationCompleted == null)) {
                this.AddRoleToUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddRoleToUserOperationCompleted);
            }
            this.InvokeAsync("AddRoleToUser", new object[] {
                        authUserName,
                        authPassword,
                        userID,
                        roleID}, this.AddRoleToUserOperationCompleted, userState);
        }
        
        private void OnAddRoleToUserOperationCompleted(object arg) {
            if ((this.AddRoleToUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddRoleToUserCompleted(this, new AddRoleToUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/RemoveRo" +
            "leFromUser", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult RemoveRoleFromUser(string authUserName, string authPassword, int userID, short roleID) {
            object[] results = this.Invoke("RemoveRoleFromUser", new object[] {
                        authUserName,
                        authPassword,
                        userID,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void RemoveRoleFromUserAsync(string authUserName, string authPassword, int userID, short roleID) {
            this.RemoveRoleFromUserAsync(authUserName, authPassword, userID, roleID, null);
        }
        
        public void RemoveRoleFromUserAsync(string authUserName, string authPassword, int userID, short roleID, object userState) {
            if ((this.RemoveRoleFromUserOperationCompleted == null)) {
                this.RemoveRoleFromUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveRoleFromUserOperationCompleted);
            }
            this.InvokeAsync("RemoveRoleFromUser", new object[] {
                        authUserName,
                        authPassword,
                        userID,
                        roleID}, this.RemoveRoleFromUserOperationCompleted, userState);
        }
        
        private void OnRemoveRoleFromUserOperationCompleted(object arg) {
            if ((this.RemoveRoleFromUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveRoleFromUserCompleted(this, new RemoveRoleFromUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetKBPer" +
            "missions", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetKBPermissions(string authUserName, string authPassword, string[] allowedPermissions, short roleID, int categoryID) {
            object[] results = this.Invoke("SetKBPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID,
                        categoryID});
            return ((GenericResult)(results[0]));
        }
        
        public void SetKBPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID, int categoryID) {
            this.SetKBPermissionsAsync(authUserName, authPassword, allowedPermissions, roleID, categoryID, null);
        }
        
        public void SetKBPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID, int categoryID, object userState) {
            if ((this.SetKBPermissionsOperationCompleted == null)) {
                this.SetKBPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetKBPermissionsOperationCompleted);
            }
            this.InvokeAsync("SetKBPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID,
                        categoryID}, this.SetKBPermissionsOperationCompleted, userState);
        }
        
        private void OnSetKBPermissionsOperationCompleted(object arg) {
            if ((this.SetKBPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetKBPermissionsCompleted(this, new SetKBPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetNewsPe" +
            "rmissions", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetNewsPermissions(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            object[] results = this.Invoke("SetNewsPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void SetNewsPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            this.SetNewsPermissionsAsync(authUserName, authPassword, allowedPermissions, roleID, null);
        }
        
        public void SetNewsPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID, object userState) {
            if ((this.SetNewsPermissionsOperationCompleted == null)) {
                this.SetNewsPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetNewsPermissionsOperationCompleted);
            }
            this.InvokeAsync("SetNewsPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID}, this.SetNewsPermissionsOperationCompleted, userState);
        }
        
        private void OnSetNewsPermissionsOperationCompleted(object arg) {
            if ((this.SetNewsPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetNewsPermissionsCompleted(this, new SetNewsPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetTicke" +
            "tPermissions", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetTicketPermissions(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            object[] results = this.Invoke("SetTicketPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void SetTicketPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            this.SetTicketPermissionsAsync(authUserName, authPassword, allowedPermissions, roleID, null);
        }
        
        public void SetTicketPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID, object userState) {
            if ((this.SetTicketPermissionsOperationCompleted == null)) {
                this.SetTicketPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetTicketPermissionsOperationCompleted);
            }
            this.InvokeAsync("SetTicketPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID}, this.SetTicketPermissionsOperationCompleted, userState);
        }
        
        private void OnSetTicketPermissionsOperationCompleted(object arg) {
            if ((this.SetTicketPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetTicketPermissionsCompleted(this, new SetTicketPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetTaskP" +
            "ermissions", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetTaskPermissions(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            object[] results = this.Invoke("SetTaskPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void SetTaskPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            this.SetTaskPermissionsAsync(authUserName, authPassword, allowedPermissions, roleID, null);
        }
        
        public void SetTaskPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID, object userState) {
            if ((this.SetTaskPermissionsOperationCompleted == null)) {
                this.SetTaskPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetTaskPermissionsOperationCompleted);
            }
            this.InvokeAsync("SetTaskPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID}, this.SetTaskPermissionsOperationCompleted, userState);
        }
        
        private void OnSetTaskPermissionsOperationCompleted(object arg) {
            if ((this.SetTaskPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetTaskPermissionsCompleted(this, new SetTaskPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetCall" +
            "LogPermissions", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetCallLogPermissions(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            object[] results = this.Invoke("SetCallLogPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void SetCallLogPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            this.SetCallLogPermissionsAsync(authUserName, authPassword, allowedPermissions, roleID, null);
        }
        
        public void SetCallLogPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID, object userState) {
            if ((this.SetCallLogPermissionsOperationCompleted == null)) {
                this.SetCallLogPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetCallLogPermissionsOperationCompleted);
            }
            this.InvokeAsync("SetCallLogPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID}, this.SetCallLogPermissionsOperationCompleted, userState);
        }
        
        private void OnSetCallLogPermissionsOperationCompleted(object arg) {
            if ((this.SetCallLogPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetCallLogPermissionsCompleted(this, new SetCallLogPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetWhos" +
            "OnPermissions", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetWhosOnPermissions(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            object[] results = this.Invoke("SetWhosOnPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void SetWhosOnPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            this.SetWhosOnPermissionsAsync(authUserName, authPassword, allowedPermissions, roleID, null);
        }
        
        public void SetWhosOnPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID, object userState) {
            if ((this.SetWhosOnPermissionsOperationCompleted == null)) {
                this.SetWhosOnPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetWhosOnPermissionsOperationCompleted);
            }
            this.InvokeAsync("SetWhosOnPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID}, this.SetWhosOnPermissionsOperationCompleted, userState);
        }
        
        private void OnSetWhosOnPermissionsOperationCompleted(object arg) {
            if ((this.SetWhosOnPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetWhosOnPermissionsCompleted(this, new SetWhosOnPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetRepo" +
            "rtPermissions", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetReportPermissions(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            object[] results = this.Invoke("SetReportPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void SetReportPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            this.SetReportPermissionsAsync(authUserName, authPassword, allowedPermissions, roleID, null);
        }
        
        public void SetReportPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID, object userState) {
            if ((this.SetReportPermissionsOperationCompleted == null)) {
                this.SetReportPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetReportPermissionsOperationCompleted);
            }
            this.InvokeAsync("SetReportPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID}, this.SetReportPermissionsOperationCompleted, userState);
        }
        
        private void OnSetReportPermissionsOperationCompleted(object arg) {
            if ((this.SetReportPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetReportPermissionsCompleted(this, new SetReportPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetManag" +
            "eAreaPermissions", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetManageAreaPermissions(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            object[] results = this.Invoke("SetManageAreaPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void SetManageAreaPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            this.SetManageAreaPermissionsAsync(authUserName, authPassword, allowedPermissions, roleID, null);
        }
        
        public void SetManageAreaPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID, object userState) {
            if ((this.SetManageAreaPermissionsOperationCompleted == null)) {
                this.SetManageAreaPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetManageAreaPermissionsOperationCompleted);
            }
            this.InvokeAsync("SetManageAreaPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID}, this.SetManageAreaPermissionsOperationCompleted, userState);
        }
        
        private void OnSetManageAreaPermissionsOperationCompleted(object arg) {
            if ((this.SetManageAreaPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetManageAreaPermissionsCompleted(this, new SetManageAreaPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetEvent" +
            "Permissions", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetEventPermissions(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            object[] results = this.Invoke("SetEventPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void SetEventPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            this.SetEventPermissionsAsync(authUserName, authPassword, allowedPermissions, roleID, null);
        }
        
        public void SetEventPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID, object userState) {
            if ((this.SetEventPermissionsOperationCompleted == null)) {
                this.SetEventPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetEventPermissionsOperationCompleted);
            }
            this.InvokeAsync("SetEventPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID}, this.SetEventPermissionsOperationCompleted, userState);
        }
        
        private void OnSetEventPermissionsOperationCompleted(object arg) {
            if ((this.SetEventPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetEventPermissionsCompleted(this, new SetEventPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/SetDistr" +
            "ibutionPermissions", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GenericResult SetDistributionPermissions(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            object[] results = this.Invoke("SetDistributionPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID});
            return ((GenericResult)(results[0]));
        }
        
        public void SetDistributionPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID) {
            this.SetDistributionPermissionsAsync(authUserName, authPassword, allowedPermissions, roleID, null);
        }
        
        public void SetDistributionPermissionsAsync(string authUserName, string authPassword, string[] allowedPermissions, short roleID, object userState) {
            if ((this.SetDistributionPermissionsOperationCompleted == null)) {
                this.SetDistributionPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDistributionPermissionsOperationCompleted);
            }
            this.InvokeAsync("SetDistributionPermissions", new object[] {
                        authUserName,
                        authPassword,
                        allowedPermissions,
                        roleID}, this.SetDistributionPermissionsOperationCompleted, userState);
        }
        
        private void OnSetDistributionPermissionsOperationCompleted(object arg) {
            if ((this.SetDistributionPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetDistributionPermissionsCompleted(this, new SetDistributionPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetAllRep" +
            "orts", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportInfoResultArray GetAllReports(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetAllReports", new object[] {
                        authUserName,
                        authPassword});
            return ((ReportInfoResultArray)(results[0]));
        }
        
        public void GetAllReportsAsync(string authUserName, string authPassword) {
            this.GetAllReportsAsync(authUserName, authPassword, null);
        }
        
        public void GetAllReportsAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetAllReportsOperationCompleted == null)) {
                this.GetAllReportsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllReportsOperationCompleted);
            }
            this.InvokeAsync("GetAllReports", new object[] {
                        authUserName,
                        authPassword}, this.GetAllReportsOperationCompleted, userState);
        }
        
        private void OnGetAllReportsOperationCompleted(object arg) {
            if ((this.GetAllReportsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllReportsCompleted(this, new GetAllReportsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetAllCus" +
            "tomFields", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CustomFieldInfoArrayResult GetAllCustomFields(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetAllCustomFields", new object[] {
                        authUserName,
                        authPassword});
            return ((CustomFieldInfoArrayResult)(results[0]));
        }
        
        public void GetAllCustomFieldsAsync(string authUserName, string authPassword) {
            this.GetAllCustomFieldsAsync(authUserName, authPassword, null);
        }
        
        public void GetAllCustomFieldsAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetAllCustomFieldsOperationCompleted == null)) {
                this.GetAllCustomFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllCustomFieldsOperationCompleted);
            }
            this.InvokeAsync("GetAllCustomFields", new object[] {
                        authUserName,
                        authPassword}, this.GetAllCustomFieldsOperationCompleted, userState);
        }
        
        private void OnGetAllCustomFieldsOperationCompleted(object arg) {
            if ((this.GetAllCustomFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllCustomFieldsCompleted(this, new GetAllCustomFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://helpdesk.example/Services2/svcOrganization.asmx/GetAllTim" +
            "eLogCategories", RequestNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", ResponseNamespace="http://helpdesk.example/Services2/svcOrganization.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TimeLogCategoryInfoArrayResult GetAllTimeLogCategories(string authUserName, string authPassword) {
            object[] results = this.Invoke("GetAllTimeLogCategories", new object[] {
                        authUserName,
                        authPassword});
            return ((TimeLogCategoryInfoArrayResult)(results[0]));
        }
        
        public void GetAllTimeLogCategoriesAsync(string authUserName, string authPassword) {
            this.GetAllTimeLogCategoriesAsync(authUserName, authPassword, null);
        }
        
        public void GetAllTimeLogCategoriesAsync(string authUserName, string authPassword, object userState) {
            if ((this.GetAllTimeLogCategoriesOperationCompleted == null)) {
                this.GetAllTimeLogCategoriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllTimeLogCategoriesOperationCompleted);
            }
            this.InvokeAsync("GetAllTimeLogCategories", new object[] {
                        authUserName,
                        authPassword}, this.GetAllTimeLogCategoriesOperationCompleted, userState);
        }
        
        private void OnGetAllTimeLogCategoriesOperationCompleted(object arg) {
            if ((this.GetAllTimeLogCategoriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllTimeLogCategoriesCompleted(this, new GetAllTimeLogCategoriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
