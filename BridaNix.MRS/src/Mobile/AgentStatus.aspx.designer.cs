namespace BridaNix.MRS.Mobile
{
    public partial class AgentStatus
    {
        protected global::System.Web.UI.WebControls.Button btnSave;

        protected global::System.Web.UI.WebControls.Literal ltrlAgentStatusList;
    }
}
