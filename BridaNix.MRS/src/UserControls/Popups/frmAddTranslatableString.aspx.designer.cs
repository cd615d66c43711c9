namespace BridaNix.MRS.UserControls.Popups
{
    public partial class frmAddTranslatableString
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIconInner;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
        protected global::System.Web.UI.WebControls.HiddenField TokenID;
        protected global::EvbeDex.Web.ValidatedControls.VTextBox TokenName;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GL1;
        protected global::EvbeDex.Web.ValidatedControls.VTextBox TokenDescription;
        protected global::System.Web.UI.WebControls.Repeater TranslationRepeater;
        protected global::EvbeDex.Web.Controls.ScriptBlock manager;
    }
}
