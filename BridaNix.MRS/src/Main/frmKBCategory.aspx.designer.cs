namespace BridaNix.MRS.Main
{
    public partial class frmKBCategory
    {
        protected global::BridaNix.MRS.Main.WebParts.BreadcrumbsPanel BreadcrumbsPanel1;
        protected global::BridaNix.MRS.Main.WebParts.ActionsSidePanel ActionsSidePanel1;
        protected global::BridaNix.MRS.Main.WebParts.LiveChatIndicator LiveChatIndicator1;
        protected global::BridaNix.MRS.Main.WebParts.TipTextPanel TipTextPanel1;
        protected global::BridaNix.MRS.Main.WebParts.KBSearch KBSearch1;
        protected global::BridaNix.MRS.Main.WebParts.KBAllArticles KBAllArticles1;
        protected global::System.Web.UI.WebControls.PlaceHolder SubFolderArticlesPlaceholder;
    }
}
