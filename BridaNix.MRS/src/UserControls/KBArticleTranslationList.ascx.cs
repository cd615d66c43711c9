/*
 * Shows the knowledge-base articles that are translations of one article, either as a grid with a
 * checkbox per row or, in preview mode, as a list of result rows. Page_Load reads the article id
 * from the query string and uses IsPreview to choose the mode, so the host must set IsPreview
 * before the control loads. In grid mode, the articles come from the translations related to that
 * id. When the id is 0, they come instead from a list of ids stored in session, which are resolved
 * through the article cache. Preview mode adds a result row for every related article except the
 * current one and shows a no-items message when there are none. CheckedRows returns the grid's
 * checked keys.
 */
using System;
using System.Collections.Generic;
using System.Web;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;

namespace BridaNix.MRS.UserControls
{
    public partial class KbArticleTranslationList : System.Web.UI.UserControl
    {
        /// <summary>
        /// The value is 0 when the query string has no articleid, and GenerateGrid then reads the
        /// session list instead.
        /// </summary>
        private int KbArticleID;

        #region Properties
        public List<string> CheckedRows
        {
            get
            {
                return HyperGridTranslations.CheckedRows;
            }
        }

        /// <summary>
        /// Must be set before Page_Load runs, because it decides whether the grid or the preview
        /// list is built.
        /// </summary>
        public bool IsPreview { get; set; }

        #endregion

        #region Methods

        protected void Page_Load(object sender, EventArgs e)
        {

            KbArticleID = Request.QueryInt("articleid", 0);

            // Controls added to phResults are not kept across postbacks, so preview mode rebuilds
            // them on every request. Grid mode builds the grid only on the first load.
            if (!IsPostBack)
            {
                if (IsPreview == false)
                {
                    GenerateGrid();
                }
                else
                {
                    HyperGridTranslations.Visible = false;
                    GeneratePreview();
                }
            }
            else if (IsPreview)
            {
                GeneratePreview();
            }
        }

        private void GeneratePreview()
        {
            KbArticleEntity loadedKbArticle = KbArticleEntity.Get(KbArticleID);

            List<KbArticleEntity> associatedKbArticleSet = KbArticleTranslationEntity.GetAllRelated(KbArticleID, true);

            bool hasResults = false;

            phResults.Controls.Clear();
            foreach (KbArticleEntity tempKBArticle in associatedKbArticleSet)
            {
                // The related set can include the article being viewed, and that article is left
                // out of the list.
                if (KbArticleID != tempKBArticle.KbArticleID)
                {
                    string tempLang = tempKBArticle.LanguageDisplayName(false);
                    string tempSubject = "{0} - {1}";

                    // For example, the subject "Reset password" with the language "German" becomes
                    // "Reset password - German". This changes the loaded entity in memory, not
                    // only the text that is displayed.
                    tempKBArticle.Subject = string.Format(tempSubject, tempKBArticle.Subject, tempLang);
                    tempKBArticle.Subject = tempKBArticle.Subject.Trim();

                    phResults.Controls.Add(new UserControls.KBResultRow(tempKBArticle) { NavigateTarget = "_blank" });

                    hasResults = true;
                }
            }

            KBSearchNoResults.Text = GlobalStrings.NoItemsInThisView;
            // The no-results block is visible only when no other article was added.
            NoResultsDiv.Visible = !hasResults;
        }

        private void GenerateGrid()
        {
            SetupGridColumns();

            List<GridItem> g = new List<GridItem>();

            List<KbArticleEntity> kbArticles = new List<KbArticleEntity>();

            if (KbArticleID != 0)
            {
                KbArticleEntity kbArticle = KbArticleEntity.Get(KbArticleID);
               
                kbArticles = KbArticleTranslationEntity.GetAllRelated(kbArticle.KbArticleID, true);
            }
            else
            {
                // With no article id and no session list, the method returns before binding, and
                // the grid keeps whatever state it had.
                if (Session["TranslationAssociations"] == null)
                    return;

                List<int> raKbAritlces = (List<int>)Session["TranslationAssociations"];

                foreach (int kbArticleID in raKbAritlces)
                {
                    // Ids that the cache cannot resolve are dropped without an error.
                    KbArticleEntity kbArticle = KBArticleCache.Get(kbArticleID);
                    if (kbArticle != null)
                        kbArticles.Add(kbArticle);

                }

            }

            foreach (KbArticleEntity kbArticle in kbArticles)
            {
                GridItem gi = new GridItem();
                // A LanguageID of 0 or less is shown with the all-languages label instead of a
                // language name.
                gi.LanguageName = kbArticle.LanguageID > 0 ? kbArticle.LanguageDisplayName(false) : GlobalStrings.AllLanguages;
                gi.kbCategoryID = kbArticle.KbCategoryID;
                gi.KbArticleID = kbArticle.KbArticleID;
                gi.Subject = kbArticle.Subject;
                g.Add(gi);
            }


            HyperGridTranslations.QuickBind(g);
            // Visibility is set again because the first-load preview path hides the grid.
            HyperGridTranslations.Visible = true;

        }

        private void SetupGridColumns()
        {
            HyperGridTranslations.Columns.Clear();

            HGDataColumn checkBoxOrLink;

            if (IsPreview)
            {

                // The page source is URL-encoded for the query string, and encoded once more because the browser decodes javascript: URLs before running them.
                string pageSrc = HttpUtility.UrlEncode(HttpUtility.UrlEncode(Request["pagesrc"]));
                // The doubled braces survive string.Format as {0} and {1}, which the column fills
                // for each row from KbArticleID and KbCategoryID. The single {0} and {1} here take
                // the application path and the encoded page source.
                checkBoxOrLink = new HGUrlColumn("KbArticleID,KbCategoryID", string.Format("javascript:OpenNewMessage('{0}Content/frmKBArticle.aspx?articleid={{0}}&categoryid={{1}}&pagesrc={1}', 800, 600);", WebPath.VirtualAppPath, pageSrc));
            }
            else
            {
                checkBoxOrLink = new HGCheckBoxColumn("KbArticleID");
            }

            HyperGridTranslations.Columns = new List<HGDataColumn>() {
            checkBoxOrLink,
            new HGDataColumn("LanguageName", GlobalStrings.Language) { HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left },
            new HGDataColumn("Subject", GlobalStrings.Subject) { HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center },
            };

            if (IsPreview)
            {
                // In preview mode, double-clicking a row opens the same link as the first column.
                HyperGridTranslations.DoubleClickUrlColumn = (HGUrlColumn)HyperGridTranslations.Columns[0];
            }

        }

        /// <summary>
        /// Rebuilds both the columns and the data, so it picks up any changes to the session list
        /// or to the related articles.
        /// </summary>
        public void RefreshGrid()
        {
            GenerateGrid();
        }

        public void DeleteCheckedItems()
        {
        }
        public void Save(KbArticleEntity article)
        {
        }
        #endregion

        #region GridItem Structure

        /// <summary>
        /// The names of LanguageName, Subject and KbArticleID must match the field names used by
        /// the grid columns.
        /// </summary>
        public class GridItem
        {
            public int KbArticleID { get; set; }
            public int kbCategoryID { get; set; }
            public string LanguageName { get; set; }
            public string Subject { get; set; }
        }

        #endregion
    }
}
