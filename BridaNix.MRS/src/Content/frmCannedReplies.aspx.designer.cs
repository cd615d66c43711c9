namespace BridaNix.MRS.Content
{
    public partial class frmCannedReplies
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon AddResponseIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon EditIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon PurgeIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon UndeleteIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SearchToggleIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon RefreshIcon;
        protected global::EvbeDex.Web.Controls.HyperTextBox txtSearchString;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
        protected global::EvbeDex.HyperControls.HyperPager HyperPager1;
        protected global::System.Web.UI.WebControls.Label MessageCounterLabel;
    }
}
