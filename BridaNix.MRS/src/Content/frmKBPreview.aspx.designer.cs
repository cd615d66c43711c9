namespace BridaNix.MRS.Content
{
	public partial class frmKBPreview
	{
		protected global::Telerik.Web.UI.RadTabStrip TabStrip;
		protected global::Telerik.Web.UI.RadTab tabContent;
		protected global::Telerik.Web.UI.RadTab tabStatistics;
		protected global::Telerik.Web.UI.RadTab tabTranslationList;
		protected global::Telerik.Web.UI.RadMultiPage MP1;
		protected global::Telerik.Web.UI.RadPageView PVContent;
		protected global::System.Web.UI.WebControls.Literal Results;
		protected global::Telerik.Web.UI.RadPageView PVStatistics;
		protected global::BridaNix.MRS.Content.Controls.KBStatisticsPanel KBStatisticsPanel1;
		protected global::Telerik.Web.UI.RadPageView PVTranslations;
		protected global::BridaNix.MRS.UserControls.KbArticleTranslationList TranslationList;
	}
}
