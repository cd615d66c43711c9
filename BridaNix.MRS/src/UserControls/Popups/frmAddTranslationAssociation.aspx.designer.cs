namespace BridaNix.MRS.UserControls.Popups
{
    public partial class frmAddTranslationAssociation
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelTextImageButton;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon OKImageButton;
        protected global::System.Web.UI.WebControls.DropDownList cmboCategories;
        protected global::System.Web.UI.UpdatePanel UP1;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGridResults;
    }
}
