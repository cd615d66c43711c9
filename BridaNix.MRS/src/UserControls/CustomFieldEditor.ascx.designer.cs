namespace BridaNix.MRS.UserControls
{
    public partial class CustomFieldEditor
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl NoResultsDiv;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel NoCustomFieldsDefinedLiteral;
        protected global::EvbeDex.HyperControls.SettingsContainer CustomFieldSettingsContainer;
    }
}
