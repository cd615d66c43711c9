namespace BridaNix.MRS.UserControls
{
    public partial class KbArticleTranslationList
    {
        protected global::System.Web.UI.WebControls.PlaceHolder phResults;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGridTranslations;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl NoResultsDiv;
        protected global::System.Web.UI.WebControls.Label KBSearchNoResults;
    }
}
