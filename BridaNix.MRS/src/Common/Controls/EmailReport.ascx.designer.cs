namespace BridaNix.MRS.Common.Controls
{
    public partial class EmailReport
    {
        protected global::System.Web.UI.UpdatePanel upEmailReport;

        protected global::EvbeDex.HyperControls.TextSetting txtEmailReportName;

        protected global::EvbeDex.HyperControls.DropDownSetting ddlReportItem;

        protected global::EvbeDex.HyperControls.DropDownSetting ddlFrequency;

        protected global::EvbeDex.HyperControls.TextSetting txtToAddresses;

        protected global::EvbeDex.HyperControls.TextSetting txtCcAddresses;

        protected global::EvbeDex.HyperControls.TextSetting txtSubject;

        protected global::EvbeDex.HyperControls.DropDownSetting ddlEmailFormat;

        protected global::EvbeDex.HyperControls.CheckBoxSetting chkCharts;

        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtMessage;
    }
}
