/*
 * Lists the translations related to a knowledge-base article in one of two ways. In edit mode it
 * shows a checkbox grid. In preview mode it shows result-row links that open in a new window. For
 * an article not yet saved (ID 0), the related IDs come from the session key
 * TranslationAssociations. LoadData builds the view only on the first request; RefreshGrid
 * rebuilds the grid on demand. Count records how many related articles were found.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BridaNix.Data;
using EvbeDex.Web;

namespace BridaNix.MRS.KnowledgeBase.Controls
{
    public partial class KbArticleTranslationList : System.Web.UI.UserControl
    {
        public int Count { get; set; }
        /// <summary>
        /// Values come straight from the grid's CheckedRows, which in edit mode are the article IDs
        /// in the checkbox column.
        /// </summary>
        public List<string> CheckedRows { get { return this.HyperGridTranslations.CheckedRows; } }
        private int KbArticleID;
        public bool IsPreview { get; set; }
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void LoadData(int kbArticleID)
        {
            this.KbArticleID = kbArticleID;
            // Nothing is built on postback, so a postback needs RefreshGrid to rebuild the grid.
            if (!IsPostBack)
            {
                if (!IsPreview)
                {
                    this.GenerateGrid();
                }
                else
                {
                    // Preview hides the grid and fills phResults with result rows instead.
                    HyperGridTranslations.Visible = false;
                    this.GeneratePreview();
                }
            }
        }

        private void GeneratePreview()
        {
            KbArticleEntity theArticle = KbArticleEntityBase.Get(KbArticleID);
            List<KbArticleEntity> relatedArticles = KbArticleTranslationEntity.GetAllRelated(KbArticleID, true);
            bool showAny = false;
            this.phResults.Controls.Clear();
            foreach (KbArticleEntity article in relatedArticles)
            {
                // The article being viewed is skipped, so only the other translations are linked.
                if (KbArticleID != article.KbArticleID)
                {
                    string displayname = article.LanguageDisplayName();
                    string titleCodePart = "{0} - {1}";
                    // The subject is changed on this entity so the result row shows it as "Subject
                    // - Language".
                    article.Subject = (string.Format(titleCodePart, article.Subject, displayname));
                    article.Subject.Trim();
                    phResults.Controls.Add(new Common.Controls.KBResultRow(article) { NavigateTarget = "_blank" });
                    showAny = true;
                }
            }
            // Count is the size of the whole related list, including any entry for the current
            // article that the loop skipped.
            this.Count = relatedArticles.Count;
            this.KBSearchNoResults.Text = GlobalStrings.NoItemsInThisView;
            // The no-results message shows only when no other article was added.
            this.NoResultsDiv.Visible = !showAny;
        }


        private void GenerateGrid()
        {
            this.SetupGridColumns();

            List<GridItem> gridItems = new List<GridItem>();
            List<KbArticleEntity> relatedArticles = new List<KbArticleEntity>();

            // A saved article's translations come from the database. An ID of 0 falls back to the
            // IDs kept in the session.
            if (KbArticleID != 0)
            {
                KbArticleEntity theArticleEntity = KbArticleEntity.Get(KbArticleID);
                relatedArticles = KbArticleTranslationEntity.GetAllRelated(theArticleEntity.KbArticleID, true);
            }
            else if (Session["TranslationAssociations"] != null)
            {
                List<int> articleIDs = (List<int>)Session["TranslationAssociations"];
                foreach (int articleID in articleIDs)
                {
                    // Session IDs are resolved through the cache. IDs that return null are skipped
                    // rather than shown.
                    KbArticleEntity article = KbArticleEntity.Cache.Get(articleID);
                    if(article != null)
                        relatedArticles.Add(article);
                }
            }
            else
                return;

            foreach (KbArticleEntity article in relatedArticles)
            {
                GridItem item = new GridItem();
                // A LanguageID of 0 or below is shown as the all-languages label instead of a
                // language name.
                item.LanguageName = article.LanguageID > 0 ? article.LanguageDisplayName() : GlobalStrings.AllLanguages;
                item.kbCategoryID = article.KbCategoryID;
                item.KbArticleID = article.KbArticleID;
                item.Subject = article.Subject;
                gridItems.Add(item);
            }

            this.Count = gridItems.Count;
            HyperGridTranslations.QuickBind(gridItems);
            HyperGridTranslations.Visible = true;   
        }

        private void SetupGridColumns()
        {
            HyperGridTranslations.Columns.Clear();
            EvbeDex.HyperControls.HGDataColumn typeCol;
            if (this.IsPreview)
            {
                 // The escaped {{0}} and {{1}} come out as {0} and {1}, which the URL column fills
                 // from KbArticleID and KbCategoryID. pagesrc is URL-encoded and then escaped for
                 // JavaScript because it sits inside a single-quoted script string.
                 typeCol = new EvbeDex.HyperControls.HGUrlColumn("KbArticleID,KbCategoryID", string.Format(@"javascript:OpenNewMessage('{0}KnowledgeBase/frmKBArticle.aspx?articleid={{0}}&categoryid={{1}}&pagesrc={1}', 800, 600);", EvbeDex.Web.WebPath.VirtualAppPath, System.Web.HttpUtility.JavaScriptStringEncode(System.Web.HttpUtility.UrlEncode(Request["pagesrc"]))));
            }
            else
            {
                // Edit mode uses a checkbox column keyed on KbArticleID, which feeds CheckedRows.
                typeCol = new EvbeDex.HyperControls.HGCheckBoxColumn("KbArticleID");
            }
            HyperGridTranslations.Columns = new List<EvbeDex.HyperControls.HGDataColumn>
                 {
                    typeCol,
                    new EvbeDex.HyperControls.HGDataColumn("LanguageName", GlobalStrings.Language){HorizontalAlign = HorizontalAlign.Left},
                    new EvbeDex.HyperControls.HGDataColumn("Subject", GlobalStrings.Subject){HorizontalAlign = HorizontalAlign.Center}
                 };

            if (this.IsPreview)
            {
                // In preview, double-clicking a row follows the same link as the URL column, which
                // is the first column.
                HyperGridTranslations.DoubleClickUrlColumn = HyperGridTranslations.Columns[0] as EvbeDex.HyperControls.HGUrlColumn;
            }
        }

        public void RefreshGrid()
        {
            // Rebuilds the grid without the IsPostBack or IsPreview checks that LoadData applies.
            this.GenerateGrid();
        }

        /// <summary>
        /// Delete all of the items that are checked
        /// </summary>
        public void DeleteCheckedItems()
        {
            //These are not editable at this time
        }

        /// <summary>
        /// Save information
        /// </summary>
        /// <param name="article"></param>
        public void Save(KbArticleEntity article)
        {
            //These are not editable at this time
        }

        public class GridItem
        {
            public int KbArticleID { get; set; }
            public int kbCategoryID { get; set; }
            public string LanguageName { get; set; }
            public string Subject { get; set; }
        }
    }
}
