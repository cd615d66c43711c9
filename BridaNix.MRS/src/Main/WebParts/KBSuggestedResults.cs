/*
 * Writes the results gathered by the base class's search as a list of suggested articles. The base
 * OnLoad runs DoSearch, which fills SearchResults with lists keyed by category ID and ordered by
 * the top item's relevance. RenderChildren then walks each category, printing every article's
 * link, the category path, its relevance percentage and its view count.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.Main.WebParts;
using BridaNix.HelperClasses.Indexing;

using EvbeDex.Web.Localization;

namespace BridaNix.MRS.Main.WebParts
{
    /// <summary>
    /// Class used to render search results on the article page (and other pages that might come up)
    /// </summary>
    public class KBSuggestedResults : KBSearchResultsBase
    {
        /// <summary>
        /// Sets up the environment for rendering
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            // Set before the base prerender runs, so the base logic already sees it turned on.
            CustomRendering = true;
            base.OnPreRender(e);
        }

        /// <summary>
        /// Used to render the results when there are some and if there are none
        /// </summary>
        /// <param name="writer"></param>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // With hideCSSClass on, an empty result set still shows a "no items" message;
            // otherwise an empty set writes nothing, not even the wrapper div.
            if (SearchResults == null || (SearchResults.Count == 0 && hideCSSClass))
            {
                writer.Write("<p>{0}</p>", GlobalStrings.NoItemsInThisView);
                return;
            }
            if (SearchResults == null || SearchResults.Count == 0)
                return;
            if (!hideCSSClass)
            {
                writer.Write("<div class='suggestions'>");
                writer.Write("<h3>{0}</h3>", Title);
            }
            else
            {
                // Without the heading, the wrapper drops its top border and padding inline.
                writer.Write("<div class='suggestions' style='border-top: 0px; padding: 0px;'>");
            }

            foreach (KeyValuePair<int, List<SearchHelper.SearchResultItem>> kvp in SearchResults)
            {
                KbCategoryEntity category = KbCategoryEntity.Cache.Get(kvp.Key);
                // The path is built once per category and shared by all its articles, with
                // segments joined by " > ".
                string path = KbCategoryHelper.GetFullCategoryPathName(category.KbCategoryID, " > ");
                for (int i = 0; i < kvp.Value.Count; i++)
                {
                    writer.Write("<div>");
                    SearchHelper.SearchResultItem arty = kvp.Value[i];
                    // Opens in the same window when NavigateTarget is empty, otherwise in a new
                    // one; KBSearchLogID stays 0 unless the search was logged.
                    string link = KbCategoryHelper.GetPortalLink(UrlFactory.KBArticlePage(arty.ArticleID, arty.TheArticle.Subject, KBSearchLogID), arty.TheArticle.Subject,
                        "", arty.TheArticle.IsPrivate, NavigateTarget.IsNullOrEmpty() ? "_self" : "_blank");
                    writer.Write(link);
                    if (path.HasValue())
                    {
                        writer.Write("<span class='information'>({0})</span>", path );
                    }
                    // Placeholders are reordered: label {1}, then relevance {0}, label {3}, then
                    // views {2}. The relevance is truncated by the int cast, so 87.6 shows as
                    // "87%".
                    writer.Write("<ul><li>{1}: {0:N0}%</li><li>|</li><li>{3}: {2:N0}</li>", (int)(arty.GetRelevanceScore(maxWords, maxScore)), GlobalStrings.Relevancy, arty.NumberOfViews, GlobalStrings.Views);
                    writer.Write("</div>");
                }
            }
            writer.Write("</div>");
        }
    }
}
