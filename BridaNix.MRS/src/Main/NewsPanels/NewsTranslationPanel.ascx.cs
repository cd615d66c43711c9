/*
 * Renders a side panel of links to the current news item's translations. OnPreRender loads the
 * related items and hides the panel when there are none. RenderChildren then writes them as an
 * HTML table and leaves out the current item. RenderChildren relies on OnPreRender having set the
 * item, the list and the flag first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Telerik.Web.UI;

using EvbeDex.Web.Controls;
using BridaNix.HelperClasses;
using BridaNix.Business;
using BridaNix.Data;
using System.Web;

namespace BridaNix.MRS.Main.NewsPanels
{
    public partial class NewsTranslationPanel : NewsItemSideControlBase
    {
        NewsItemEntity newsItem;
        private List<NewsItemEntity> newsItems;
        /// <summary>
        /// Set only when GetAllRelated returns at least one item; while false, RenderChildren
        /// writes nothing.
        /// </summary>
        private bool load = false;

        #region Page Events

        /// <summary>
        /// Method triggered on page load.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnLoad(EventArgs e)
        {
            Title = GlobalStrings.Translations;

            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            newsItem = TheNewsItem;
            newsItems = NewsItemTranslationEntity.GetAllRelated(newsItem.NewsItemID, true);

            if (newsItems.Count > 0)
                load = true;

            if (!load)
                Visible = false;

            base.OnPreRender(e);
        }

        #endregion

        protected override void RenderChildren(System.Web.UI.HtmlTextWriter writer)
        {
            if (!load)
                return;

            if (newsItem != null && newsItem.NewsItemID > 0)
            {
                if (newsItems.Count <= 0)
                    return;

                StringBuilder sb = new StringBuilder();

                // The language name ({2}) comes before the subject ({1}), and "?trans=1" is
                // appended to each page URL ({0}).
                string link = "<a href='{0}?trans=1'>{2} - {1}</a>";

                sb.Append("<table class='cDataTable'>");

                // The loop variable hides the field, so the current item is reached through
                // this.newsItem.
                foreach (NewsItemEntity newsItem in newsItems)
                {
                    // Keeps the shown item out of its own list: with related IDs 5 and 9 on item
                    // 5's page, only 9 is linked.
                    if (newsItem.NewsItemID != this.newsItem.NewsItemID)
                    {
                        sb.Append("<tr><td>");
                        sb.AppendFormat(link, UrlFactory.NewsItemPage(newsItem.NewsItemID, newsItem.Subject), newsItem.Subject, newsItem.LanguageDisplayName(true));
                        sb.Append("</td></tr>");
                    }
                }

                sb.Append("</table>");

                writer.Write(sb.ToString());

            }
        }
    }
}
