/*
 * Lists other language versions of the shown KB article as links in a side panel. OnLoad loads the
 * related articles and stores them with the current article in fields, then hides the panel when
 * the list is empty. RenderChildren relies on that state and writes a table with one link per
 * related article the user may view.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.KBPanels
{
	/// <summary>
	/// The KB translations panel
	/// </summary>
	public class KBTranslationsPanel : KBArticleSideControlBase
	{
		private KbArticleEntity article;
		private List<KbArticleEntity> articles;
		private bool load;

		/// <summary>
		/// The load event. Loads the related translations and hides the panel when there are none.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			Title = Data.GlobalStrings.Translations;
			base.OnLoad(e);
			article = this.TheArticle;
			// The list can contain the current article, which RenderChildren leaves out by
			// matching its ID.
			articles = KbArticleTranslationEntity.GetAllRelated(article.KbArticleID, true);

			// Only an empty list hides the panel; a list holding just the current article still
			// leaves it visible with an empty table.
			if (articles.Count > 0)
                load = true;
            
            if (!load)
				Visible = false;
		}

		/// <summary>
		/// Render Children override. Renders the children controls
		/// </summary>
		protected override void RenderChildren(HtmlTextWriter writer)
		{
			if (!load) { return; }

			if (article == null || article.KbArticleID <= 0)
			{
				return;
			}

			if (articles.Count <= 0)
			{
				return;
			}

			StringBuilder sb = new StringBuilder();
			// {0} is the encoded article URL, {1} the encoded subject and {2} the language name,
			// so a link reads like "German - Printer setup".
			string a = "<a href='{0}?trans=1'>{2} - {1}</a>";

			sb.Append("<table class='cDataTable'>");
			

			foreach (KbArticleEntity nArticle in articles)
			{
				// Permission is checked against each article's own category, so translations in
				// categories the user cannot view are not listed.
				if (nArticle.KbArticleID != this.article.KbArticleID && UserHelper.PortalUser.HasPermission(Data.Enums.RolePageActionPermissionTypes.KbArticle_View, nArticle.KbCategoryID))
				{
                    sb.Append("<tr><td>");
					sb.AppendFormat(a, System.Web.HttpUtility.HtmlAttributeEncode(UrlFactory.KBArticlePage(nArticle.KbArticleID, nArticle.Subject)), System.Web.HttpUtility.HtmlEncode(nArticle.Subject), nArticle.LanguageDisplayName(true));
					sb.Append("</td></tr>");
				}
			}

			sb.Append("</table>");

			writer.Write(sb.ToString());
		}
	}
}
