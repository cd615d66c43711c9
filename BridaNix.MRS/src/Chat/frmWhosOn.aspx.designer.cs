namespace BridaNix.MRS.Chat
{
    public partial class frmWhosOn
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::Telerik.WebControls.RadMenu ActionsMenu;
        protected global::Telerik.WebControls.RadMenuItem InviteMenu;
        protected global::Telerik.WebControls.RadMenuItem RadMenuItem2;
        protected global::Telerik.WebControls.RadMenuItem RadMenuItem1;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon btnDelete;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon btnPurge;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnRestore;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SearchIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon RefreshIcon;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel lblSearch;
        protected global::EvbeDex.Web.Controls.HyperTextBox txtSearchString;
        protected global::System.Web.UI.WebControls.DropDownList drpColumns;
        protected global::System.Web.UI.WebControls.DropDownList drpTimeFrame;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnGo;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnClear;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.Timer Timer1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
        protected global::EvbeDex.HyperControls.HyperPager HyperPager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel4;
        protected global::System.Web.UI.WebControls.Label MessageCounterLabel;
    }
}
