/*
 * Renders one knowledge base search result as a table row holding the article subject as a link, a
 * plain-text snippet, the category path, and the modified date with an optional relevancy. The
 * constructor takes the article and looks up its category. The public fields must be set before
 * OnInit, where the row's HTML is built once. NavUrl chooses the link variant and BodySnippet
 * supplies the description.
 */
using System;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI;

using BridaNix.MRS.HelperClasses;
using EvbeDex.Web;
using BridaNix.HelperClasses;
using System.Web;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;

namespace BridaNix.MRS.UserControls
{
    public class KBResultRow : System.Web.UI.WebControls.PlaceHolder
    {
        #region constants
        
        /// <summary>
        /// Body text longer than this many characters is cut and given "...".
        /// </summary>
        private const int BodySnippetMaxLength = 500;

        #endregion

        #region properties
        /// <summary>
        /// Used by NavUrl only when IsManagement is false.
        /// </summary>
        public int? KbSearchLogID = null;

        public bool IsManagement = false;

        public string NavigateTarget = null;

        public int? Relevancy = null;
        public bool SmallResults = false;

        public BridaNix.Data.KbArticleEntity TheArticle;

        public BridaNix.Data.KbCategoryEntity TheCategory;

        #endregion

        #region constructors

        public KBResultRow(BridaNix.Data.KbArticleEntity TheArticleIn)
        {
            this.TheArticle = TheArticleIn;
            this.TheCategory = BridaNix.Data.Caching.KbCategoryCache.Get(TheArticle.KbCategoryID);

            // The control id includes the article id, so rows for different articles get distinct
            // ids.
            this.ID = "KBResultRow" + this.TheArticle.KbArticleID.ToString();
        }

        #endregion

        #region properties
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
                // IsManagement takes precedence over KbSearchLogID; with neither set, the plain
                // article link is used.
                if (IsManagement)
                    return UrlFactory.KBArticlePage(TheArticle.KbArticleID, this.TheArticle.Subject, true);
                else if (!KbSearchLogID.HasValue)
                    return UrlFactory.KBArticlePage(TheArticle.KbArticleID, this.TheArticle.Subject);
                else
                    return UrlFactory.KBArticlePage(TheArticle.KbArticleID, this.TheArticle.Subject, KbSearchLogID.Value);
            }
        }



        #endregion
        #region methods
        /// <summary>
        /// Returns the short summary as plain text. Only when that is empty and SmallResults is off
        /// does it fall back to the body: line breaks and tabs become spaces, a leading copy of the
        /// subject is removed, and the text is capped at 500 characters plus "...". For example,
        /// body "Title rest" with subject "Title" yields " rest".
        /// </summary>
        public string BodySnippet()
        {
            string strSubject = HtmlConverter.HtmlToPlainText(this.TheArticle.ShortSummary);
            if (String.IsNullOrEmpty(strSubject) && !SmallResults)
            {
                strSubject = HtmlConverter.HtmlToPlainText(this.TheArticle.Body).Trim().Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');
                if (strSubject.StartsWith(this.TheArticle.Subject) && strSubject.Length > this.TheArticle.Subject.Length)
                    strSubject = strSubject.Substring(this.TheArticle.Subject.Length);
                if (strSubject.Length > BodySnippetMaxLength)
                    strSubject = strSubject.Substring(0, BodySnippetMaxLength) + "...";
            }

            return strSubject;
        }
        #endregion

        #region event handlers

        protected override void OnInit(EventArgs e)
        {
            // The target value is placed into the anchor attribute without encoding.
            string sTarget = String.IsNullOrEmpty(NavigateTarget) ? "" : " target=\"" + NavigateTarget + "\" ";
            string sCategory = "";

            if (TheCategory != null &&  TheCategory.CategoryName.HasValue() )
            {
                // Full category path joined with " > ", HTML-encoded before output.
                sCategory = Data.GlobalStrings.Folder + ": " + HttpUtility.HtmlEncode(BridaNix.HelperClasses.Caching.KBCategoryCache.GetFullCategoryPathName(TheCategory.KbCategoryID," > "));
            }

            StringBuilder info = new StringBuilder();
            // Short date in the current user's time zone.
            info.AppendFormat("Modified {0:d}", UserHelper.CurrentUser.TimeZone.ConvertFromUtc(TheArticle.DateModifiedUTC));


            if (Relevancy.HasValue)
            {
                // Relevancy is written as given, e.g. 87 gives " / 87% Relevant".
                info.AppendFormat(" / {0}% Relevant", Relevancy);
            }


            string sBody = this.BodySnippet();
            if (!String.IsNullOrEmpty(sBody))
                sBody = string.Format("<div class='Description'>{0}</div>", HttpUtility.HtmlEncode(sBody));


            // The control renders a bare table row, so the surrounding markup must supply the
            // table.
            TableRow row = new TableRow();
            row.VerticalAlign =VerticalAlign.Top;
            this.Controls.Add(row);

            row.Cells.Add(new TableCell()
            {
                CssClass = "Content",
                Text = string.Format("<div class='Subject'><a href='{3}'{4}>{0}</a></div>{1}<div class='CategoryName'>{5}</div><div class='Info'>{2}</div>",
                                HttpUtility.HtmlEncode(TheArticle.Subject), sBody, info, this.NavUrl, sTarget, sCategory)
            });


            this.EnableViewState = false;
            base.OnInit(e);
        }




        #endregion
    }
}
