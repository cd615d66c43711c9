namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
    public partial class SurveyPanel
    {
        protected global::Telerik.Web.UI.RadTreeView SurveyNav;
    }
}
