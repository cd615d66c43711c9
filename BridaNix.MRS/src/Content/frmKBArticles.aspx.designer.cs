namespace BridaNix.MRS.Content
{
    public partial class frmKBArticles
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel4;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon AddArticleIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon MoveIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon EditIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon PurgeIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon UndeleteIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SearchToggleIcon;
        protected global::System.Web.UI.UpdatePanel UpdatePanel6;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon RefreshIcon;
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel lblSearch;
        protected global::EvbeDex.Web.Controls.HyperTextBox txtSearchString;
        protected global::System.Web.UI.WebControls.DropDownList ddSearchType;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnGo;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnClear;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::EvbeDex.HyperControls.HyperPager HyperPager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel5;
        protected global::System.Web.UI.WebControls.Label MessageCounterLabel;
    }
}
