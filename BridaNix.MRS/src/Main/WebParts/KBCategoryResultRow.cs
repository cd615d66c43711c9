/*
 * Renders one knowledge-base category as table rows inside a placeholder: a category link row, one
 * row per popular article, and a "more" row when the category holds more articles than are listed.
 * The constructor gathers the IDs of the category and its subcategories, fetches popular articles
 * for all of them, and decides visibility. OnInit then builds the rows from that state and reads
 * NavigateTarget, so NavigateTarget must be set before OnInit runs. Rows are rebuilt on every
 * request, and view state is turned off.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Caching;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.WebParts
{
    public class KBCategoryResultRow : PlaceHolder
    {
        #region Properties & instance variables

        /// <summary>
        /// Set only by the constructor; every URL, icon and ID in the row is derived from it.
        /// </summary>
        public KbCategoryEntity TheCategory;
        /// <summary>
        /// Filled once in the constructor, then read by OnInit both to emit article rows and to
        /// decide whether a "more" row is needed.
        /// </summary>
        public List<KBArticleCache> TopArticles;

        public string IconUrlArticle(KBArticleCache article)
        {
            // The article argument is not used, so every article row gets the same icon.
            return UserHelper.SelectedSkinVPath + "Images/16x16/Article.gif";
        }
        public string IconUrlCategory
        {
            get
            {
                // Private categories get their own icon; all others get the folder icon.
                if (this.TheCategory.IsPrivate)
                {
                    return UserHelper.SelectedSkinVPath + "Images/16x16/Private.gif";
                }
                else
                {
                    return UserHelper.SelectedSkinVPath + "Images/16x16/Folder.gif";
                }
            }
        }
        public string IconUrlMore
        {
            get { return UserHelper.SelectedSkinVPath + "Images/16x16/AllArticles.gif"; }
        }

        public string NavUrlCategory
        {
            get { return UrlFactory.KBCategoryPage(TheCategory); }
        }
        public string NavUrlArticle(KBArticleCache article)
        {
            return UrlFactory.KBArticlePage(article.ArticleID, article.Subject);
        }
        /// <summary>
        /// Empty means links open without a target attribute.
        /// </summary>
        public string NavigateTarget = "";

        #endregion


        #region Constructor

        public KBCategoryResultRow(KbCategoryEntity TheCategoryIn)
        {
            TheCategory = TheCategoryIn;

            // Gives each row a distinct control ID per category; for example, category 12 becomes
            // "KbCategoryResultRow12".
            this.ID = "KbCategoryResultRow" + TheCategoryIn.KbCategoryID.ToString();
            List<int> categories = new List<int>();
            categories.Add(TheCategory.KbCategoryID);
            List<KbCategoryEntity> subCategories = new List<KbCategoryEntity>();
            // Fills subCategories in place; their IDs are added so popular articles come from the
            // whole subtree, not just this category.
            KBCategoryCache.GetSubCategories(TheCategory.KbCategoryID, true, subCategories);
            foreach (KbCategoryEntity category in subCategories)
            {
                categories.Add(category.KbCategoryID);
            }
            // Passes the combined ID list with 3, 90 and the local-agent flag; OnInit writes one
            // row per returned article.
            TopArticles = KBArticleCache.FetchPopularArticles(3, categories, 90, UserHelper.IsLocalAgent);

            // User can't see any, hide
            if (TopArticles.Count > 0 && UserHelper.HasPermissionType(Global.Settings.DB_WebSupportKBSystemRestriction))
            {
                // The row is shown only when at least one article came back and the user holds the
                // knowledge-base permission.
                this.Visible = true;
            }
            else
            {
                this.Visible = false;
            }
        }

        #endregion


        #region Results Rows
        protected override void OnInit(EventArgs e)
        {
            TableRow tr;
            TableCell tc;

            string modifiers = "";
            if (!string.IsNullOrEmpty(NavigateTarget))
            {
                // Spliced into every anchor below; for example, a target of "_blank" yields `
                // target="_blank" `.
                modifiers = " target=\"" + NavigateTarget + "\" ";
            }

            tr = new TableRow();
            tr.VerticalAlign = VerticalAlign.Top;
            this.Controls.Add(tr);

            tc = new TableCell();
            // The category name is HTML-encoded before it goes into the raw cell markup.
            tc.CssClass = "CategoryContent";
            // div in middle for where content will be.  Image on top-left to avoid wrapping when icons not displayed
            tc.Text = string.Format("<div class='lefticon'><a href='{0}'{1}><img src='{3}' align='absmiddle' /></a></div><div class='Subject'><a href='{0}'{1}>{2}</a></div>",
                NavUrlCategory, modifiers, HttpUtility.HtmlEncode(TheCategory.CategoryName), IconUrlCategory);
            tr.Cells.Add(tc);

            foreach (KBArticleCache _article in TopArticles)
            {
                tr = new TableRow();
                tr.VerticalAlign = VerticalAlign.Top;
                this.Controls.Add(tr);

                tc = new TableCell();
                tc.CssClass = "ArticleContent";
                // div in middle for where content will be.  Image on top-left to avoid wrapping when icons not displayed
                tc.Text = string.Format("<div class='Views'>{4}</div><div><div class='lefticonIndented'><a href='{0}'{1}><img src='{3}' align='absmiddle' /></a></div><div class='Subject'><a href='{0}'{1}>{2}</a></div></div>",
                    NavUrlArticle(_article), modifiers, HttpUtility.HtmlEncode(_article.Subject), IconUrlArticle(_article), 
                    (_article.NumberOfViews == 0 ? "-" : _article.NumberOfViews.ToString("n0")));
                tr.Cells.Add(tc);
            }

            // More row
            Dictionary<int, int> articleCounts = KbCategoryEntity.ArticleCountsByCategory(UserHelper.IsLocalAgent, true);
            int currentArticleCount = 0;
            // If the category has no entry, TryGetValue leaves the count at 0, so no "more" row is
            // added.
            articleCounts.TryGetValue(TheCategory.KbCategoryID, out currentArticleCount);
            // For example, 7 articles with 3 listed adds a row linking to the category page, with
            // 7 formatted into the MoreArticles text.
            if (currentArticleCount > TopArticles.Count)
            {
                tr = new TableRow();
                tr.VerticalAlign = VerticalAlign.Top;
                this.Controls.Add(tr);

                tc = new TableCell();
                tc.CssClass = "ArticleContent";
                // div in middle for where content will be.  Image on top-left to avoid wrapping when icons not displayed
                tc.Text = string.Format("<div><div class='lefticonIndented'><a href='{0}'{1}><img src='{3}' align='absmiddle' /></a></div><div class='Subject'><a href='{0}'{1}>{2}</a></div></div>",
                    NavUrlCategory, modifiers, string.Format(Data.Strings.Main.WebParts.KBCategoryResultRow.MoreArticles, currentArticleCount), IconUrlMore);
                tr.Cells.Add(tc);
            }

            // View state is not needed because every row is rebuilt in OnInit on each request.
            this.EnableViewState = false;

            // The base call runs after the rows are added as children.
            base.OnInit(e);
        }
        #endregion

    }
}
