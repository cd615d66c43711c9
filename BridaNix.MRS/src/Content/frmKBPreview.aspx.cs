/*
 * Shows one knowledge-base article in a tabbed preview. The article ID from the query string
 * drives a load that fills the title header, the body literal and the statistics panel. The
 * viewer's permission for the article's category then decides whether the page is shown or the
 * viewer is sent to the home page.
 */
using System;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Security;

namespace BridaNix.MRS.Content
{
	public partial class frmKBPreview : CustomPage
	{
		protected override void OnInit(EventArgs e)
		{
			// Links the tab strip to MP1 by its unique ID, so selecting a tab shows the matching
			// page view.
			TabStrip.MultiPageID = MP1.UniqueID;
            base.OnInit(e);
        }

		int KbArticleID;
		KbArticleEntity article;

		//////////////////////////////////////////////////////////////////////////////
		// Event Handlers ////////////////////////////////////////////////////////////
		//////////////////////////////////////////////////////////////////////////////

		protected void Page_Load(object sender, EventArgs e)
		{
			KbArticleID = GetQueryInt("articleid");

			LoadArticle();

			// The check needs article.KbCategoryID, so it can only run after LoadArticle has
			// fetched the article.
			if (!UserHelper.ManagementUser.HasPermission(Data.Enums.RolePageActionPermissionTypes.KbArticle_View, article.KbCategoryID))
			{
                Response.Redirect("~/default.aspx");
			}

			((EvbeDex.MasterPages.V5.InnerPreview)this.Master).ShouldPadContents = false;

			if (!Page.IsPostBack)
			{
				TabStrip.SelectedIndex = 0;
				MP1.SelectedIndex = 0;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// Private Methods ///////////////////////////////////////////////////////////
		//////////////////////////////////////////////////////////////////////////////

		private void LoadArticle()
		{
			// Retrieve this article's data from the database
			article = KbArticleEntityBase.Get(KbArticleID);

			// Load the article data into the preview panel
			HeaderLabels[GlobalStrings.Title] = article.Subject;
			Results.Text = article.Body.Trim();

			try
			{
				// Counts views over the 30 days ending now, in UTC; if this throws, the stats
				// header is simply left unset.
				int viewCount = KbViewLogEntity.GetViewCountForArticle(article.KbArticleID, DateTime.UtcNow.AddDays(-30), DateTime.UtcNow);
				HeaderLabels[Strings.Content.frmKBPreview.Stats] = String.Format(Strings.Content.frmKBPreview.StatsFormatter, viewCount);
			}
			catch { } // just catch to handle any event db table issues from upgrading

			KBStatisticsPanel1.TheArticle = article;
			// The panel is given the article first because GenerateGrids builds its grids from it.
			KBStatisticsPanel1.GenerateGrids();
		}
	}
}
