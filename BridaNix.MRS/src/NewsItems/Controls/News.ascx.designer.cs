namespace BridaNix.MRS.NewsItems.Controls
{
    public partial class News
    {
        protected global::System.Web.UI.WebControls.Literal HeaderText;

        protected global::BridaNix.MRS.Common.Controls.BrandTreeMenu BrandTreeMenuNews;

        protected global::EvbeDex.HyperControls.HyperTreeView treeView;

        protected global::EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;
    }
}
