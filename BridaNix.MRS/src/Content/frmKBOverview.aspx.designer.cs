namespace BridaNix.MRS.Content
{
    public partial class frmKBOverview
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon AddArticleIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon RefreshIcon;
        protected global::EvbeDex.HyperControls.HyperGrid HGTopArticles;
        protected global::EvbeDex.HyperControls.HyperGrid HGTopSuccessfulSearches;
        protected global::EvbeDex.HyperControls.HyperGrid HGTopEmptySearches;
        protected global::EvbeDex.HyperControls.HyperGrid HGTopNoClickSearches;
    }
}
