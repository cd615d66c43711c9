namespace BridaNix.MRS.Settings
{
    public partial class frmTicketRebalanceRule
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected global::EvbeDex.HyperControls.TextSetting txtRuleName;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlGroup;
        protected global::EvbeDex.HyperControls.CheckBoxListSetting chklistUsers;
        protected global::EvbeDex.HyperControls.TimeFrameSetting tfHoldComposeSeconds;
        protected global::EvbeDex.HyperControls.TimeFrameSetting tfHoldReadSeconds;
        protected global::EvbeDex.HyperControls.TimeFrameSetting tfHoldAssignedSeconds;
        protected global::EvbeDex.HyperControls.TimeFrameSetting tfHoldPinnedSeconds;
        protected global::EvbeDex.HyperControls.TimeFrameSetting tfRebalanceOnIntervalSeconds;
        protected global::EvbeDex.Web.Controls.DateTimeSetting timeRebalance1;
        protected global::EvbeDex.Web.Controls.DateTimeSetting timeRebalance2;
        protected global::EvbeDex.Web.Controls.DateTimeSetting timeRebalance3;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkExecuteOnAgentActivate;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkExecuteOnAgentDeactivate;
    }
}
