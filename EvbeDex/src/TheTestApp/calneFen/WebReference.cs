namespace TheTestApp.calneFen {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LicensingSoap", Namespace="http://hosting-services.example/services")]
    public class Licensing : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback IsLicenseActiveOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasQualifiedOfferingOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public Licensing() {
            this.Url = "http://www.hosting-services.example/Services/Licensing.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event IsLicenseActiveCompletedEventHandler IsLicenseActiveCompleted;
        
        /// <remarks/>
        public event HasQualifiedOfferingCompletedEventHandler HasQualifiedOfferingCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://hosting-services.example/services/IsLicenseActive", RequestNamespace="http://hosting-services.example/services", ResponseNamespace="http://hosting-services.example/services", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsLicenseActive(string licenseId, string macAddress) {
            object[] results = this.Invoke("IsLicenseActive", new object[] {
                        licenseId,
                        macAddress});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void IsLicenseActiveAsync(string licenseId, string macAddress) {
            this.IsLicenseActiveAsync(licenseId, macAddress, null);
        }
        
        /// <remarks/>
        public void IsLicenseActiveAsync(string licenseId, string macAddress, object userState) {
            if ((this.IsLicenseActiveOperationCompleted == null)) {
                this.IsLicenseActiveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsLicenseActiveOperationCompleted);
            }
            this.InvokeAsync("IsLicenseActive", new object[] {
                        licenseId,
                        macAddress}, this.IsLicenseActiveOperationCompleted, userState);
        }
        
        private void OnIsLicenseActiveOperationCompleted(object arg) {
            if ((this.IsLicenseActiveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsLicenseActiveCompleted(this, new IsLicenseActiveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://hosting-services.example/services/HasQualifiedOffering", RequestNamespace="http://hosting-services.example/services", ResponseNamespace="http://hosting-services.example/services", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasQualifiedOffering(string macAddress) {
            object[] results = this.Invoke("HasQualifiedOffering", new object[] {
                        macAddress});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void HasQualifiedOfferingAsync(string macAddress) {
            this.HasQualifiedOfferingAsync(macAddress, null);
        }
        
        /// <remarks/>
        public void HasQualifiedOfferingAsync(string macAddress, object userState) {
            if ((this.HasQualifiedOfferingOperationCompleted == null)) {
                this.HasQualifiedOfferingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasQualifiedOfferingOperationCompleted);
            }
            this.InvokeAsync("HasQualifiedOffering", new object[] {
                        macAddress}, this.HasQualifiedOfferingOperationCompleted, userState);
        }
        
        private void OnHasQualifiedOfferingOperationCompleted(object arg) {
            if ((this.HasQualifiedOfferingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasQualifiedOfferingCompleted(this, new HasQualifiedOfferingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IsLicenseActiveCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal IsLicenseActiveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HasQualifiedOfferingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal HasQualifiedOfferingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void IsLicenseActiveCompletedEventHandler(object sender, IsLicenseActiveCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void HasQualifiedOfferingCompletedEventHandler(object sender, HasQualifiedOfferingCompletedEventArgs e);
}
