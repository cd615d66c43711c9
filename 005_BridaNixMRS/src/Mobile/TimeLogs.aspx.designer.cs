namespace BridaNix.MRS.Mobile
{
    public partial class TimeLogs
    {
        protected global::System.Web.UI.WebControls.Literal ltrlHeader;
        protected global::System.Web.UI.WebControls.Button btnAddTimeLog;
        protected global::System.Web.UI.WebControls.Literal ltrlTimeLogs;
    }
}
