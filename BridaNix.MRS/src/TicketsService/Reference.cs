namespace BridaNix.MRS.TicketsService {

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class AppendToTicketAttachmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

    private object[] results;

    internal AppendToTicketAttachmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
         this.results = results;
     }

    /// <remarks/>
    public GenericResult Result {
         get {
             this.RaiseExceptionIfNecessary();
             return ((GenericResult)(this.results[0]));
         }
     }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class AddTicketAttachmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

    private object[] results;

    internal AddTicketAttachmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
         this.results = results;
     }

    /// <remarks/>
    public TicketAttachmentInfoResult Result {
         get {
             this.RaiseExceptionIfNecessary();
             return ((TicketAttachmentInfoResult)(this.results[0]));
         }
     }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class GetTicketAttachmentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

    private object[] results;

    internal GetTicketAttachmentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
         this.results = results;
     }

    /// <remarks/>
    public TicketAttachmentInfoArrayResult Result {
         get {
             this.RaiseExceptionIfNecessary();
             return ((TicketAttachmentInfoArrayResult)(this.results[0]));
         }
     }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class HandOffActiveTicketsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

    private object[] results;

    internal HandOffActiveTicketsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
         this.results = results;
     }

    /// <remarks/>
    public GenericResult Result {
         get {
             this.RaiseExceptionIfNecessary();
             return ((GenericResult)(this.results[0]));
         }
     }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class SetAgentReceivingStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

    private object[] results;

    internal SetAgentReceivingStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
         this.results = results;
     }

    /// <remarks/>
    public GenericResult Result {
         get {
             this.RaiseExceptionIfNecessary();
             return ((GenericResult)(this.results[0]));
         }
     }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class GetAgentReceivingStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

    private object[] results;

    internal GetAgentReceivingStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
         this.results = results;
     }

    /// <remarks/>
    public ReceivingStatusInfoArrayResult Result {
         get {
             this.RaiseExceptionIfNecessary();
             return ((ReceivingStatusInfoArrayResult)(this.results[0]));
         }
     }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class SetAgentReceivingStatusForAllGroupsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

    private object[] results;

    internal SetAgentReceivingStatusForAllGroupsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
         this.results = results;
     }

    /// <remarks/>
    public GenericResult Result {
         get {
             this.RaiseExceptionIfNecessary();
             return ((GenericResult)(this.results[0]));
         }
     }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class PingServiceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

    private object[] results;

    internal PingServiceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
         this.results = results;
     }

    /// <remarks/>
    public IsAvailableResult Result {
         get {
             this.RaiseExceptionIfNecessary();
             return ((IsAvailableResult)(this.results[0]));
         }
     }
}
}
#pragma warning restore 1591
