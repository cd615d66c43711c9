namespace BridaNix.MRS.Settings
{
    public partial class frmSurveyPreview
    {
        protected EvbeDex.Web.WebControls.MenuBar menuBarSurveyPreview;

        protected EvbeDex.Web.WebControls.MenuItem btnEdit;

        protected EvbeDex.Web.WebControls.MenuItem btnDelete;

        protected System.Web.UI.UpdatePanel UpdatePanel1;

        protected EvbeDex.Web.Controls.TiledItem tiledDetails;

        protected EvbeDex.Web.Controls.TiledItem tiledQuestions;

        protected System.Web.UI.WebControls.LinkButton FullRefreshLinkButton;
    }
}
