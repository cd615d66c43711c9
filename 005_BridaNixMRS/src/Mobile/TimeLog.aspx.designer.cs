namespace BridaNix.MRS.Mobile
{
    public partial class TimeLog
    {
        protected global::System.Web.UI.WebControls.Literal ltrlHeader;
        protected global::System.Web.UI.WebControls.Label lblSubject;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.DropDownList lstAgent;
        protected global::System.Web.UI.WebControls.DropDownList lstCategory;
        protected global::System.Web.UI.WebControls.Label lblStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtStartDate;
        protected global::System.Web.UI.WebControls.Label lblEndDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDate;
        protected global::System.Web.UI.WebControls.Label lblIsBillable;
        protected global::System.Web.UI.WebControls.CheckBox chkIsBillable;
        protected global::System.Web.UI.WebControls.Label lblDescription;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.Button btnSave;
    }
}
