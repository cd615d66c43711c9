namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
    public partial class ManageAgentChats
    {
        protected global::Telerik.Web.UI.RadTreeView AgentChatsNav;
        protected global::EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;
    }
}
