namespace BridaNix.MRS.WhosOn.Controls
{
    public partial class WhosOn
    {
        /// <summary>
        /// HeaderText control
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal HeaderText;

        /// <summary>
        /// BrandTreeMenuWhosOn control
        /// </summary>
        protected global::BridaNix.MRS.Common.Controls.BrandTreeMenu BrandTreeMenuWhosOn;

        /// <summary>
        /// treeView control
        /// </summary>
        protected global::EvbeDex.HyperControls.HyperTreeView treeView;

        /// <summary>
        /// ScriptBlock1 control
        /// </summary>
        protected global::EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;
    }
}
