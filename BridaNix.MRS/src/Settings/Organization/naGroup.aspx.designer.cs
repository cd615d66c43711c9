namespace BridaNix.MRS.Settings.Organization
{
    public partial class frmGroup
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSave;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnAdd;
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon btnEdit;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon btnDelete;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon ReturnIcon;
        protected global::Telerik.Web.UI.RadTabStrip TabStrip;
        protected global::Telerik.Web.UI.RadMultiPage MP1;
        protected global::Telerik.Web.UI.RadPageView PageViewSettings;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlDepartment;
        protected global::EvbeDex.HyperControls.TextSettingEx txtName;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlTicketDistributionMethod;
        protected global::Telerik.Web.UI.RadPageView PageViewUsers;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
        protected global::Telerik.Web.UI.RadPageView PageViewTicketTimeEstimates;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer2;
        protected global::EvbeDex.HyperControls.NumberSetting txtTicketEstimateCreated;
        protected global::EvbeDex.HyperControls.NumberSetting txtTicketEstimateTransferred;
        protected global::EvbeDex.HyperControls.NumberSetting txtTicketEstimateIncomingMsg;
        protected global::EvbeDex.HyperControls.NumberSetting txtTicketEstimateOutgoingMsg;
        protected global::Telerik.Web.UI.RadPageView PageViewChatTimeEstimates;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer3;
        protected global::EvbeDex.HyperControls.NumberSetting txtChatEstimateStarted;
        protected global::EvbeDex.HyperControls.NumberSetting txtChatEstimateTransferred;
        protected global::EvbeDex.HyperControls.NumberSetting txtChatEstimateIncomingMsg;
        protected global::EvbeDex.HyperControls.NumberSetting txtChatEstimateOutgoingMsg;
        protected global::Telerik.Web.UI.RadPageView PageViewCustomFields;
        protected global::BridaNix.MRS.UserControls.CustomFieldEditor CustomFieldViewer;
    }
}
