using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

using EvbeDex.Web.Localization;

using BridaNix.Data;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Languages;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.WebParts
{
	/// <summary>
	/// Shows a list of recently added articles for the current brand
	/// </summary>
	public class KBRecentlyAddedArticles : CustomerSidePanelBase
	{
		private List<KBArticleCache> RecentArticles;

		#region Events
		/// <summary>
		/// Sets the title of the panel
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			Title = BridaNix.Data.Strings.Main.WebParts.KBRecentlyAddedArticles.Title;
			// View state is off, so the article list is fetched again on every load, postback
			// included.
			EnableViewState = false;
		}

		/// <summary>
		/// When loading, updates the title and gets the list
		/// of articles to be shown
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			RightHeaderText = BridaNix.Data.Strings.Main.WebParts.KBRecentlyAddedArticles.DateAdded;
			List<int> visibleCategories = KBCategoryCache.GetVisibleCategories(null, true);
			int currentLanguageId = LanguageHelper.GetLanguageId(Translation.CurrentTranslation.UICultureName);
			// Fetches at most five articles, limited to the current brand and visible categories,
			// in every language.
			RecentArticles = KBArticleCache.FetchRecentArticles(5, UserHelper.PortalUser.IsLocalAgent, CurrentBrandID, visibleCategories, currentLanguageId, true);
		}

		/// <summary>
		/// Checks if control should be visible
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Hidden when there are no articles or when the user has no knowledge base
			// permissions.
			Visible = RecentArticles.Count > 0 && UserHelper.PortalUser.HasAnyKbPermissions();
		}

		/// <summary>
		/// Renders the recent articles to the screen
		/// </summary>
		/// <param name="writer"></param>
		protected override void RenderChildren(HtmlTextWriter writer)
		{
			base.RenderChildren(writer);
			writer.Write("<table class='cDataTable'>");
			foreach (KBArticleCache a in RecentArticles)
			{
				string category = string.Empty;
				string categoryName = HttpUtility.HtmlEncode(a.CategoryName);
				string url = HttpUtility.HtmlAttributeEncode(a.Url);
				string subject = HttpUtility.HtmlEncode(a.Subject);
				// Root-category articles show no category label.
				if (!string.IsNullOrEmpty(a.CategoryName) && a.CategoryID != KBCategoryCache.GetRoot().KbCategoryID)
					category = "<div style='display:inline' class='ArticleLinkFolderName'>" + (UserHelper.IsRTL ? categoryName + "&nbsp;" : string.Format("&nbsp;({0})", categoryName)) + "</div>";
                if (UserHelper.IsRTL)
                {
                    // {0:d} prints the creation date converted from UTC into the user's time zone.
                    writer.Write("<tr><td>{1}<a class='ArticleLink' href='{2}'>{3}</a></td><td class='ar'>{0:d}</td></tr>", UserHelper.PortalUser.TimeZone.ConvertFromUtc(a.DateCreatedUTC), category, url, subject);
                    
                }
                else
                {
                    writer.Write("<tr><td><a class='ArticleLink' href='{2}'>{3}</a>{1}</td><td class='ar'>{0:d}</td></tr>", UserHelper.PortalUser.TimeZone.ConvertFromUtc(a.DateCreatedUTC), category, url, subject);
                   
                }
			}
			writer.Write("</table>");
		}
		#endregion
	}
}
