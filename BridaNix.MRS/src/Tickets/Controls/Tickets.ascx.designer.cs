namespace BridaNix.MRS.Tickets.Controls
{
    public partial class Tickets
    {
        protected global::System.Web.UI.WebControls.Literal HeaderText;

        protected global::BridaNix.MRS.Common.Controls.BrandTreeMenu BrandTreeMenuTickets;

        protected global::EvbeDex.HyperControls.HyperTreeView treeView;

        protected global::EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;
    }
}
