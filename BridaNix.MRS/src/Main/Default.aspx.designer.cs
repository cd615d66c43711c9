namespace BridaNix.MRS.Main
{
	public partial class Default
	{
		protected global::BridaNix.MRS.Main.WebParts.BreadcrumbsPanel BreadcrumbsPanel1;
		protected global::BridaNix.MRS.Main.WebParts.CustomerLogin CustomerLogin1;
		protected global::BridaNix.MRS.Main.WebParts.ImportantLinks ImportantLinks1;
		protected global::BridaNix.MRS.Main.WebParts.RecentNews RecentNews1;
		protected global::BridaNix.MRS.Main.WebParts.LiveChatIndicator LiveChatIndicator1;
		protected global::BridaNix.MRS.Main.WebParts.TipTextPanel TipTextPanel1;
		protected global::BridaNix.MRS.Main.WebParts.CustomerActionButtons CustomerActionButtons1;
		protected global::BridaNix.MRS.Main.WebParts.KBPopularArticles KBPopularArticles1;
		protected global::BridaNix.MRS.Main.WebParts.KBRecentlyAddedArticles KBRecentlyAddedArticles1;
	}
}
