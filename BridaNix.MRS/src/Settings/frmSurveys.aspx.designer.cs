namespace BridaNix.MRS.Settings
{
    public partial class frmSurveys
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon NewIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon EditIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon RefreshIcon;
        protected global::EvbeDex.Web.Controls.HyperContextMenu SurveysGridMenu;
        protected global::EvbeDex.HyperControls.HyperGrid SurveysGrid;
        protected global::EvbeDex.HyperControls.HyperPager SurveysPager;
    }
}
