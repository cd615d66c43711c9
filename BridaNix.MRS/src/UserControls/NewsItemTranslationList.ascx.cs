using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using System.Data.SqlClient;
using BridaNix.Data.Enums;
using EvbeDex.HyperControls;
using EvbeDex.Web;

namespace BridaNix.MRS.UserControls
{
    public class NewsItemTranslationList : UserControl
    {
        protected PlaceHolder phResults;
        protected HyperGrid HyperGridTranslations;
        protected HtmlGenericControl NoResultsDiv;
        protected Label NoResults;

        private int NewsItemID;
        #region Public properties
        /// <summary>
        /// Gets a List of IDs of the checked items.
        /// If no rows are checked, one should call CheckedRows.Count == 0
        /// to determine if rows have been checked.
        /// </summary>
        public List<string> CheckedRows
        {
            get
            {
                return HyperGridTranslations.CheckedRows;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating if the preview of results is activated
        /// </summary>
        public bool IsPreview { get; set; }
        #endregion

        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            // The ID comes from "NewsItemID" when viewing and from "edit" when editing; QueryInt
            // gives 0 when missing.
            NewsItemID = Request.QueryInt("NewsItemID", 0);
            if (NewsItemID == 0)
            {
                NewsItemID = Request.QueryInt("edit", 0);
            }
            // The grid is built only on first load and relies on view state on postbacks; preview rows are rebuilt on every load.
            if (!IsPostBack || IsPreview)
            {
                if (!IsPreview)
                {
                    GenerateGrid();
                }
                else
                {
                    HyperGridTranslations.Visible = false;
                    GeneratePreview();
                }
            }
        }
        #endregion


        private void GeneratePreview()
        {
            // Get is expected to return an item; if it returns null, the next line throws.
            var item = NewsItemEntity.Get(NewsItemID);
            List<NewsItemEntity> translations = NewsItemTranslationEntity.GetAllRelated(item.NewsItemID, true);
            bool hasRows = false;
            phResults.Controls.Clear();
            foreach (NewsItemEntity ni in translations)
            {
                // The current article is left out, so only its other translations are listed.
                if (NewsItemID != ni.NewsItemID)
                {
                    var lang = ni.LanguageDisplayName(false);
                    ni.Subject = String.Format("{0} - {1}", ni.Subject, lang);
                    ni.Subject.Trim();
                    // Each translation opens in a new browser window.
                    phResults.Controls.Add(new NewsResultRow(ni) { NavigateTarget="_blank"});
                    hasRows = true;
                }
            }
            NoResults.Text = BridaNix.Data.GlobalStrings.NoItemsInThisView;
            // The empty-state message is shown only when no other translation was added.
            NoResultsDiv.Visible = !hasRows;
           
        }

        #region Supporting Methods
        /// <summary>
        /// This will create the grid columns and fill its data
        /// 
        /// Note:
        /// If the values are changed on a control in between data loads then we need to recreate the controls because of viewstate (only row level stuff, not page level)
        /// </summary>
        private void GenerateGrid()
        {
            SetupGridColumns();
            List<GridItem> gridItems = new List<GridItem>();
            List<NewsItemEntity> translations = new List<NewsItemEntity>();

            // A zero ID means the article has not been saved yet, so the list is taken from the
            // session's pending associations.
            if (NewsItemID != 0)
            {
                var item = NewsItemEntity.Get(NewsItemID);

                // Get the related articles
                translations = NewsItemTranslationEntity.GetAllRelated(item.NewsItemID, true);
            }
            else
            {
                //makes a list for preview
                if (Session["NewsTranslationAssociations"] == null) return;
                else
                {
                    List<int> tempList = (List<int>)Session["NewsTranslationAssociations"];
                    foreach (int newsItemID in tempList)
                    {
                        NewsItemEntity item;
                        // IDs no longer in the cache are skipped without any message.
                        item = BridaNix.Data.Caching.NewsItemCache.Get(newsItemID);
                        if (item != null)
                        {
                            translations.Add(item);
                        }
                    }
                }
            }

            foreach (NewsItemEntity ni in translations)
            {
                gridItems.Add(new GridItem()
                {
                    LanguageName = ni.LanguageID > 0 ? ni.LanguageDisplayName(false) : GlobalStrings.AllLanguages,
                    NewsItemID = ni.NewsItemID,
                    Subject = ni.Subject
                });
            }

            HyperGridTranslations.QuickBind(gridItems);

            HyperGridTranslations.Visible = true;
        }

        private void SetupGridColumns()
        {
            HyperGridTranslations.Columns.Clear();

            HGDataColumn radioButtons;


            if (IsPreview)
            {
                // Doubled braces keep "{0}" for the grid to fill in with the row's ID; pagesrc is
                // escaped so it stays inside the URL, and its escapes are escaped again because the
                // browser decodes a javascript: URL before it runs it.
                radioButtons = new HGUrlColumn("NewsItemID", string.Format("javascript:OpenNewMessage('{0}Content/frmNewsItem.aspx?NewsItemID={{0}}&pagesrc={1}&popup=true', 800, 600);", WebPath.VirtualAppPath, Uri.EscapeDataString(Request["pagesrc"] ?? string.Empty).Replace("%", "%25")));
            }
            else
            {
                radioButtons = new HGCheckBoxColumn("NewsItemID");
            }

            HyperGridTranslations.Columns = new List<HGDataColumn>() {
                    radioButtons,
                    new HGDataColumn("LanguageName",GlobalStrings.Language){
                        HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left
                    },
                    new HGDataColumn("Subject",GlobalStrings.Subject){
                        HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center
                    }
            };

            if (IsPreview)
            {
                // In preview, double-clicking a row follows the same link as the first column.
                HyperGridTranslations.DoubleClickUrlColumn = HyperGridTranslations.Columns[0] as HGUrlColumn;
            }

        }
        
        #endregion


        #region Public methods
        /// <summary>
        /// Refreshes the associated grid.
        /// </summary>
        public void RefreshGrid()
        { 
            GenerateGrid(); 
        }

        public void DeleteCheckedItems()
        {
            return;
        }

        public void Save(NewsItemEntity newsItem)
        {
            return;
        }


        #endregion

        #region Subclasses
        public class GridItem
        {
            public int NewsItemID { get; set; }

            public string LanguageName { get; set; }

            public string Subject { get; set; }
        }
        #endregion
    }
}
