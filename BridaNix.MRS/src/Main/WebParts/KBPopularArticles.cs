/*
 * A side-panel web part that lists popular knowledge base articles for the current brand. OnLoad
 * builds the list of visible categories under ParentCategoryID, or from the top when
 * ParentCategoryID is 0. It then fetches up to ItemsToShow articles for the current UI language,
 * passing DaysToInclude, and keeps the rows in SearchResults. OnPreRender hides the part when that
 * list is empty or the portal user has no KB permissions. RenderChildren writes the rows as a
 * table, with optional view counts and a link to more articles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Languages;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web.Localization;
using BridaNix.HelperClasses.Security;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using KBArticleCache = BridaNix.HelperClasses.Caching.KBArticleCache;



namespace BridaNix.MRS.Main.WebParts
{
	public class KBPopularArticles : CustomerSidePanelBase
	{

		#region Public Properties

		[Personalizable, WebBrowsable, Category("Functionality"), Bindable(true)]
		public int ParentCategoryID { get; set; }

		/// <summary>
		/// Only affects the article count behind the more-articles link; the article query in
		/// OnLoad does not read it.
		/// </summary>
		public bool IncludeSubCategories = true;

		/// <summary>
		/// Passed to the fetch as the item count; the more-articles link compares the category
		/// total against how many rows actually came back.
		/// </summary>
		public int ItemsToShow = 5;

		private int _DaysToInclude = 30;
		[Personalizable, WebBrowsable, Category("Functionality"), Bindable(true)]
		public int DaysToInclude
		{
			get { return _DaysToInclude; }
			set { _DaysToInclude = value; }
		}

		public bool ShowMoreArticlesLink;

		[Personalizable, WebBrowsable, Category("Functionality"), Bindable(true)]
		public bool ShowViews { get; set; }

		#endregion

		/// <summary>
		/// Filled in OnLoad and read by OnPreRender and RenderChildren, so both rely on OnLoad
		/// having run first in the page life cycle.
		/// </summary>
		private List<KBArticleCache> SearchResults;

		#region Event Handlers


		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (string.IsNullOrEmpty(Title))
				Title = Strings.Main.WebParts.KBPopularArticles.Title;

			// The list is fetched again in OnLoad on every request, so the control keeps nothing
			// in view state.
			EnableViewState = false;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// A ParentCategoryID of 0 means no parent, and it is passed as null so the visible
			// categories are taken from the top.
			int? parent = ParentCategoryID == 0 ? (int?)null : ParentCategoryID;
			List<int> categoryIds = KBCategoryCache.GetVisibleCategories(parent, true);
			int currentLanguageId = LanguageHelper.GetLanguageId(Translation.CurrentTranslation.UICultureName);
			SearchResults = KBArticleCache.FetchPopularArticlesByBrand(CurrentBrandID, ItemsToShow, categoryIds, DaysToInclude, UserHelper.PortalUser.IsLocalAgent, currentLanguageId, true);

			if (ShowViews)
				RightHeaderText = GlobalStrings.Views;

			// Only the default title gets the day count; a title set through personalization is
			// left alone. With DaysToInclude 30, TitleWithDays is formatted with 30, and with 0
			// the plain title stays.
			if (Title == Strings.Main.WebParts.KBPopularArticles.Title && DaysToInclude > 0)
				Title = string.Format(Strings.Main.WebParts.KBPopularArticles.TitleWithDays, DaysToInclude);

		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			Visible = SearchResults.Count > 0 && UserHelper.PortalUser.HasAnyKbPermissions();
		}

		protected override void RenderChildren(HtmlTextWriter writer)
		{
			base.RenderChildren(writer);

			writer.Write("<table class='cDataTable'>");
			foreach (KBArticleCache article in SearchResults)
			{
				// The category name is added only when listing across all categories, and never
				// for articles in the root category. Right-to-left layouts put the name before the
				// link without parentheses, and left-to-right layouts put it after, in
				// parentheses.
				if (ParentCategoryID == 0)
				{
					string categorypart = "";
					if (!String.IsNullOrEmpty(article.CategoryName) && article.CategoryID != KBCategoryCache.GetRoot().KbCategoryID)
					{
						if (UserHelper.IsRTL)
						{
							categorypart = "<div style='display:inline' class='ArticleLinkFolderName'>" + HttpUtility.HtmlEncode(article.CategoryName) + "&nbsp;</div>";
						}
						else
						{
							categorypart = "<div style='display:inline' class='ArticleLinkFolderName'>&nbsp;(" + HttpUtility.HtmlEncode(article.CategoryName) + ")</div>";
						}
					}
					if (UserHelper.IsRTL)
					{
						writer.Write("<tr><td>{2}<a class='ArticleLink' href='{1}'>{0}</a></td>", HttpUtility.HtmlEncode(article.Subject),
						HttpUtility.HtmlEncode(UrlFactory.KBArticlePage(article.ArticleID, article.Subject)), categorypart);
					}
					else
					{
						writer.Write("<tr><td><a class='ArticleLink' href='{1}'>{0}</a>{2}</td>", HttpUtility.HtmlEncode(article.Subject),
						HttpUtility.HtmlEncode(UrlFactory.KBArticlePage(article.ArticleID, article.Subject)), categorypart);
					}
				}
				else
				{
					writer.Write("<tr><td><a class='ArticleLink' href='{1}'>{0}</a></td>", HttpUtility.HtmlEncode(article.Subject),
						HttpUtility.HtmlEncode(UrlFactory.KBArticlePage(article.ArticleID, article.Subject)));
				}
				if (ShowViews)
				{
					// Zero views show as a dash; other counts use N0 with group separators, so
					// 12345 becomes "12,345" under an en-US culture.
					if (article.NumberOfViews == 0)
						writer.Write("<td class='ar'>-</td>");
					else
						writer.Write("<td class='ar'>{0:N0}</td>", article.NumberOfViews);
				}
				writer.Write("</tr>");
			}
			if (ShowMoreArticlesLink)
			{
				// Article totals per category for the current brand. The root category's total is
				// used when ParentCategoryID is 0. TryGetValue leaves numArticles at 0 for a
				// missing key, and then no link is written.
				Dictionary<int, int> articlesCountByCategory = KBCategoryCache.ArticleCountsByCategory(UserHelper.PortalUser.IsLocalAgent, IncludeSubCategories, Data.Caching.BrandCache.GetCurrentBrandFromContext(Context).BrandID);
				int numArticles;
				if (ParentCategoryID == 0)
				{
					articlesCountByCategory.TryGetValue(KBCategoryCache.GetRoot().KbCategoryID, out numArticles);
				}
				else
				{
					articlesCountByCategory.TryGetValue(ParentCategoryID, out numArticles);
				}
				// The link appears only when more articles exist than are shown; for example, 12
				// in the category with 5 rows shown writes the link with 12.
				if (numArticles > SearchResults.Count)
				{
					writer.Write("<tr><td><a class='ArticleLink BlueLink' href='{1}'>{0}</a></td>", string.Format(Strings.Main.WebParts.KBPopularArticles.MoreArticles, numArticles),
						UrlFactory.KBCategoryPage(KbCategoryCache.Get(ParentCategoryID)));

					writer.Write("<td class='ar'>&nbsp;</td>");
					writer.Write("</tr>");
				}
			}
			writer.Write("</table>");
		}

		#endregion

	}
}
