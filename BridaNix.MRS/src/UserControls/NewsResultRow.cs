/*
 * Builds one table row for a news item in search results. The row holds a linked subject, an
 * optional plain-text description and the modification date in the current user's time zone.
 * OnInit assembles it into a single cell, so NavigateTarget and SmallResults must be set before
 * the control reaches Init.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Text;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls
{
    /// <summary>
    /// Container for one row of search results for news items
    /// </summary>
    public class NewsResultRow : PlaceHolder
    {
        private const int BodySnippetMaxLength = 500;

        public string NavigateTarget;
        public bool SmallResults;
        public NewsItemEntity TheNewsItem;

        public NewsResultRow(NewsItemEntity theNewsItem)
        {
            TheNewsItem = theNewsItem;
            // The ID uses a KBResultRow prefix plus the news item ID. Reading NewsItemID here
            // means the item must be non-null at construction.
            ID = "KBResultRow" + TheNewsItem.NewsItemID;
        }

        public string IconUrl
        {
            get
            {
                return UserHelper.SelectedSkinVPath + "Images/16x16/Article.gif";
            }
        }

        public string NavUrl
        {
            get
            {
                return UrlFactory.NewsItemPage(TheNewsItem.NewsItemID, TheNewsItem.Subject);
            }
        }

        public string BodySnippet()
        {
            string body = HtmlConverter.HtmlToPlainText(TheNewsItem.SummaryShort);
            // The short summary is preferred. The body is used only when the summary is empty and
            // SmallResults is off.
            if (string.IsNullOrEmpty(body) && !SmallResults)
            {
                body = HtmlConverter.HtmlToPlainText(TheNewsItem.Body).Trim().Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');
                // Drops a leading copy of the subject unless the body is nothing but the subject.
                // Example: subject "Update" and body "Update New release" give " New release".
                if (body.StartsWith(TheNewsItem.Subject) && body.Length > TheNewsItem.Subject.Length)
                    body = body.Substring(TheNewsItem.Subject.Length);
                // Long bodies are cut to 500 characters plus "...", so a snippet can be 503
                // characters long.
                if (body.Length > BodySnippetMaxLength)
                {
                    body = body.Substring(0, BodySnippetMaxLength) + "...";
                }
            }
            return body;
        }

        #region Event Handlers
        protected override void OnInit(EventArgs e)
        {
            // The target attribute is added only when NavigateTarget is set, for example "
            // target="_blank" ".
            string theAttr = (!string.IsNullOrEmpty(NavigateTarget) ? " target=\"" + NavigateTarget + "\" " : "");

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Modified {0:d}", UserHelper.CurrentUser.TimeZone.ConvertFromUtc(TheNewsItem.DateModifiedUTC));

            string bodySnippet = BodySnippet();
            if (!string.IsNullOrEmpty(bodySnippet))
                bodySnippet = string.Format("<div class='Description'>{0}</div>", HttpUtility.HtmlEncode(bodySnippet));

            TableRow tr = new TableRow {VerticalAlign = VerticalAlign.Top};
            Controls.Add(tr);
            tr.Cells.Add(new TableCell {CssClass = "Content", Text = string.Format("<div class='Subject'><a href='{3}'{4}>{0}</a></div>{1}<div class='Info'>{2}</div>", HttpUtility.HtmlEncode(TheNewsItem.Subject), bodySnippet, sb, NavUrl, theAttr)});

            EnableViewState = false;
            base.OnInit(e);
        }
        #endregion
    }
}
