/*
 * Lists canned replies in a paged grid, filtered by a mode read from the query string (normal,
 * stale, drafts, flagged for review, advanced search, deleted), an optional category id and an
 * optional quick-search string. OnInit resolves the mode and category and binds them to a
 * per-session SearchVars object, which drops the stored search string whenever the category or
 * mode changes. Page_Load sets the toolbar for the mode and builds the grid on first load. On
 * postbacks, the delete, undelete, refresh, search and clear handlers change state and then call
 * GenerateGrid. GenerateGrid rebuilds the columns, queries one page of replies, wraps each in a
 * gridData row that supplies category, owner and status images, then sorts and binds the rows.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvbeDex.Web; using EvbeDex.Web.Controls; using EvbeDex.HyperControls;
using BridaNix.Data.Caching;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.MRS.Content
{
    public partial class frmCannedReplies : BridaNix.MRS.HelperClasses.CustomPage
    {
        /// <summary>
        /// Marked Serializable so the object can be kept in session state, including session modes
        /// that store it out of process.
        /// </summary>
        [Serializable]
        private class SearchVars
        {
            /// <summary>
            /// Session key for the one SearchVars object this page keeps per session, so the quick
            /// search carries over between requests in that session.
            /// </summary>
            private const string instanceguid = "259F54A9-5013-4475-8892-9453CC53A466";
            public int CannedCategoryID;
            public Modes Mode;
            public string SearchString;

            private SearchVars()
            {
            }

            /// <summary>
            /// Returns the local instance object for the request
            /// </summary>
            public static SearchVars LocalInstance
            {
                get
                {
                    // Creates and stores the instance on first access; later reads in the same
                    // session return that same object, so changes to its fields persist without
                    // being assigned back to Session.
                    SearchVars v = HttpContext.Current.Session[instanceguid] as SearchVars;
                    if (v == null)
                    {
                        v = new SearchVars();
                        HttpContext.Current.Session[instanceguid] = v;
                    }
                    return v;
                }
            }

            /// <summary>
            /// Returns whether results are filtered by the search string
            /// </summary>
            public bool IsSearching
            {
                get
                {
                    // Null and "" both mean no filter; btnGo_Click stores trimmed text, so
                    // whitespace-only input also ends the search.
                    return !string.IsNullOrEmpty(SearchString);
                }
            }

            /// <summary>
            /// Sets the search context, clearing the search string if the context has changed
            /// </summary>
            /// <param name="newCategoryID">The new category id</param>
            /// <param name="newMode">The new mode</param>
            public void SetContext(int newCategoryID, Modes newMode)
            {
                // Example: the session holds category 3, Normal and the search "refund"; a request
                // for category 4 or for drafts mode resets the search to null, while the same
                // category and mode keep "refund".
                if (CannedCategoryID != newCategoryID || Mode != newMode)
                {
                    CannedCategoryID = newCategoryID;
                    SearchString = null;
                    Mode = newMode;
                }
            }
        }

        private int CannedCategoryID = 0;
        private Modes Mode = Modes.Normal;
        private SearchVars TheSearch = null;

        protected override void OnInit(EventArgs e)
        {
            this.RefreshIcon.Click += new EventHandler(this.RefreshIcon_Click);

            base.OnInit(e);

            // A missing or unrecognised value, including "all", falls back to Normal; the raw
            // "all" value is checked again when the Folder column's visibility is set.
            switch (Request.QueryString["mode"])
            {
                case "stale":
                    Mode = Modes.Stale;
                    break;
                case "drafts":
                    Mode = Modes.Drafts;
                    break;
                case "advsearch":
                    Mode = Modes.AdvSearch;
                    break;
                case "flaggedforreview":
                    Mode = Modes.FlaggedForReview;
                    break;
                case "deleted":
                    Mode = Modes.Deleted;
                    break;
                default:
                    Mode = Modes.Normal;
                    break;
            }

            // A value of 0 means no category filter, both in the query parameters and in the row
            // filter applied after the query.
            CannedCategoryID = GetQueryInt("categoryid");

            // Done in OnInit so TheSearch is set before Page_Load and any postback event handler
            // reads it.
            TheSearch = SearchVars.LocalInstance;
            TheSearch.SetContext(CannedCategoryID, Mode);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            HyperHelper.Setup(HyperPager1);
            HyperPager1.PagerImageFolder = BridaNix.MRS.HelperClasses.UserHelper.SelectedSkinVPath + "Images/Pager/";

            Title = GlobalStrings.CannedReplies;
            
            // Deleted replies can only be undeleted or purged, so the add, edit and delete icons
            // are hidden; the context menu holding edit and delete is built only in the other
            // modes.
            if (Mode == Modes.Deleted)
            {
                AddResponseIcon.Visible = false;
                UndeleteIcon.Visible = true;
                EditIcon.Visible = false;
                DeleteIcon.Visible = false;
                PurgeIcon.Visible = true;
            }
            else
            {
                HyperContextMenu1.CreateMenu(HyperGrid1, null, new object[] { EditIcon, DeleteIcon });
            }

            // Advanced search has its own criteria, so the quick-search toggle is hidden in that
            // mode.
            SearchToggleIcon.Visible = Mode != Modes.AdvSearch;
            // pagesrc is URL-encoded and every % is then escaped again as %25, so the value stays
            // encoded after one extra decoding; e.g. "/a b" becomes "%2fa+b" and then "%252fa+b".
            AddResponseIcon.NavigateURL = "javascript:" + "OpenNewMessage('" + EvbeDex.Web.WebPath.VirtualAppPath + "Content/frmCannedReply.aspx?categoryid=" + CannedCategoryID + "&pagesrc=" + HttpUtility.UrlEncode(Request["pagesrc"] ?? string.Empty).Replace("%", "%25") + "', 800, 600);";

            // Keeps the search row open on every request while a search string is stored in
            // session.
            if (TheSearch.IsSearching)
            {
                this.ShowSearchRow = true;
            }

            // On postbacks the grid is rebuilt by the event handlers instead, so it is not queried
            // twice here.
            if (!this.IsPostBack)
            {
                if (TheSearch.IsSearching)
                {
                    // Restores the text box from the session copy, since the text box starts empty
                    // on a fresh load.
                    this.txtSearchString.Text = TheSearch.SearchString;
                }

                using (DataLayerImpersonate layer = new DataLayerImpersonate())
                {
                    GenerateGrid();
                }
            }
        }       

        /// <summary>
        /// Sets the title of the canned reply category
        /// </summary>
        private void SetCategoryName()
        {
            // Falls back to the generic title when the category is 0 or not found, because
            // GetCategoryName returns "" in those cases.
            string path = GetCategoryName(this.CannedCategoryID);
            Title = !string.IsNullOrEmpty(path) ? path : GlobalStrings.CannedReplies;
        }

        /// <summary>
        /// Get the name of a category along with its hierarchy
        /// </summary>
        /// <param name="catid">The parent id of the category</param>
        /// <returns>The full hierarchy of the requested category</returns>
        public string GetCategoryName(int catid)
        {
            // Walks up the parent chain from catid, prepending each name, until a parent id of 0
            // or an id missing from the cached dictionary stops it. Example: catid 7 "Refunds"
            // with parent 2 "Billing", whose parent is 0, gives "Billing \ Refunds"; catid 0 gives
            // "".
            StringBuilder builder = new StringBuilder();
            Dictionary<int, CannedCategoryEntity> categoryDict = CannedCategoryEntityBase.GetDictionary();                       
            int testcatid = catid;
            while (testcatid != 0)
            {
                CannedCategoryEntity callbackcategory;
                if (!categoryDict.TryGetValue(testcatid, out callbackcategory))
                {
                    break;
                }

                if (builder.Length > 0)
                {
                    // The separator goes in only between names, so a top-level category gets none.
                    builder.Insert(0, " \\ ");
                }
                builder.Insert(0, callbackcategory.CategoryName);

                testcatid = callbackcategory.CannedCategoryID_Parent;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Fires when a canned reply should be deleted.
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">The event arguments associated with this event</param>
        public void DeleteIcon_Click(object sender, EventArgs e)
        {
            // The checked values are CannedReplyID strings from the checkbox column; any that fail
            // to parse are skipped.
            List<string> checkedrows = HyperGrid1.CheckedRows;
            int cannedreplyid = 0;
            foreach (string s in checkedrows)
            {   
                if(Int32.TryParse(s, out cannedreplyid))
                {
                    // In Deleted mode this handler removes the reply permanently; in other modes
                    // it only marks the reply deleted, recording the current management user's id.
                    if (Mode == Modes.Deleted)
                    {
                        CannedReplyEntity.PurgeFromDatabase(cannedreplyid);
                    }
                    else
                    {
                        CannedReplyEntity cr = CannedReplyEntity.Get(cannedreplyid);
                        cr.MarkDeleted(BridaNix.MRS.HelperClasses.UserHelper.ManagementUser.UserID, true);
                    }
                }
            }

            // Rebinding after the loop makes the affected rows leave the current page.
            GenerateGrid();
        }

        /// <summary>
        /// Fires when a canned reply should be undeleted.
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">The event arguments associated with this event</param>
        public void UnDeleteIcon_Click(object sender, EventArgs e)
        {
            // Restores each checked reply with a parseable id, then rebuilds the grid once after
            // all of them.
            List<string> checkedrows = HyperGrid1.CheckedRows;
            int cannedreplyid = 0;
            foreach (string s in checkedrows)
            {   
                if(Int32.TryParse(s, out cannedreplyid))
                {
                    CannedReplyEntity.Undelete(cannedreplyid);
                }
            }

            GenerateGrid();
        }

        /// <summary>
        /// Handler for the grid's regenerate event; it rebuilds the grid the same way the toolbar
        /// handlers do.
        /// </summary>
        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        protected void GenerateGrid()
        {
            // Columns, page size and title are rebuilt on every call, and before the query, so
            // ItemsPerPage is already set when the query reads it.
            SetupGridColumns();
            SetCategoryName();

            List<CannedReplyEntity> cannedList;
            int total;
            if (Mode == Modes.AdvSearch)
            {
                // Advanced search reuses the criteria stored in
                // CannedReplySearchParameters.LocalInstance, but first forces IsDeleted to false
                // on that shared object.
                CannedReplySearchParameters.LocalInstance.IsDeleted = false;

                cannedList = CannedReplyQueries.AdvancedSearch(CannedReplySearchParameters.LocalInstance, HyperPager1.CurrentPageIndex, HyperPager1.ItemsPerPage, out total, BridaNix.MRS.HelperClasses.UserHelper.ManagementUser.UserData);
            }
            else
            {
                // The other modes build fresh parameters: the deleted flag from the mode, one
                // extra filter for flagged, drafts or stale, plus the quick search and category
                // when they are set.
                CannedReplySearchParameters pms = new CannedReplySearchParameters();
                pms.IsDeleted = Mode == Modes.Deleted;

                if (Mode == Modes.FlaggedForReview)
                {
                    pms.IsFlaggedForReview = true;
                }
                if (Mode == Modes.Drafts)
                {
                    pms.IsDraft = true;
                }
                if (Mode == Modes.Stale)
                {
                    // Stale filtering uses the configured DB_KBStaleDays, the same value
                    // ReviewImage passes to IsStale for the row icon.
                    pms.StaleDays = Global.Settings.DB_KBStaleDays;
                }

                if (TheSearch.IsSearching)
                {
                    pms.SearchString_StorageOnly = TheSearch.SearchString;
                    // Both the raw string and its token list are passed to the query.
                    pms.SearchStringTokenList = BridaNix.HelperClasses.Searching.SearchHelper.GetTokenList(TheSearch.SearchString, false);
                }

                if (CannedCategoryID != 0)
                {
                    pms.CannedReplyCategoryID = this.CannedCategoryID;
                }

                // Returns the page at CurrentPageIndex and, through total, the count of all
                // matches, which sets the pager and the counter label.
                cannedList = CannedReplyQueries.AdvancedSearch(pms, HyperPager1.CurrentPageIndex, HyperPager1.ItemsPerPage, out total, BridaNix.MRS.HelperClasses.UserHelper.ManagementUser.UserData);
            }

            Dictionary<int, CannedCategoryEntity> categoryDict = CannedCategoryEntityBase.GetDictionary();
            Dictionary<int, DepartmentEntity> deptDict = DepartmentCache.GetDictionary();

            List<gridData> gridCannedList = new List<gridData>();
            foreach (CannedReplyEntity cr in cannedList)
            {
                // With a category selected, only replies filed directly in it are kept; this also
                // applies in advanced-search mode, whose parameters carry no category from this
                // page.
                if (CannedCategoryID == 0 || cr.CannedCategoryID == CannedCategoryID)
                {
                    CannedCategoryEntity cat = null;
                    // A category id of 0, or one missing from the cache, leaves CategoryName as
                    // "".
                    if (cr.CannedCategoryID != 0)
                    {
                        categoryDict.TryGetValue(cr.CannedCategoryID, out cat);
                    }

                    gridData gridData = new gridData();
                    gridData.TheCannedReply = cr;
                    gridData.CategoryName = cat != null ? cat.CategoryName : "";

                    // Owner precedence: no user and no department gives Everyone; a user id other
                    // than User_Queue gives that user's display name; otherwise the department's
                    // translated name is used. A department missing from the cache leaves
                    // OwnerName as "".
                    if (cr.UserID == 0 && cr.DepartmentID == 0)
                    {
                        gridData.OwnerName = BridaNix.Data.GlobalStrings.Everyone;
                    }
                    else if (cr.UserID != 0 && cr.UserID != UserEntity.User_Queue)
                    {
                        UserEntity ue = UserCache.GetByUserID(cr.UserID);
                        gridData.OwnerName = ue.DisplayName;
                    }
                    else if (cr.DepartmentID != 0)
                    {
                        DepartmentEntity de;
                        if (deptDict.TryGetValue(cr.DepartmentID, out de))
                        {
                            gridData.OwnerName = BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation(de.DisplayName);
                        }
                    }

                    gridCannedList.Add(gridData);
                }
            }

            // Sorts only the rows on the current page, by category name and then subject, as
            // gridData.CompareTo defines.
            gridCannedList.Sort();

            HyperGrid1.QuickBind<gridData>(gridCannedList);
            // Ceiling division: with 20 per page, 45 replies give (19 + 45) / 20 = 3 pages, 40
            // give 2, and 0 give 0.
            HyperPager1.TotalPages = ((HyperPager1.ItemsPerPage - 1) + total) / HyperPager1.ItemsPerPage;
            MessageCounterLabel.Text = string.Format(Strings.Content.frmCannedReplies.Counter, total);
            
            // The first row is auto-selected only on the initial load, and only when there is at
            // least one row.
            if (gridCannedList.Count > 0 && !IsPostBack)
            {
                HyperGrid1.UseAutoSelect = true;
            }
        }

        /// <summary>
        /// Set up the HyperGrid column names, properties, etc
        /// </summary>
        private void SetupGridColumns()
        {
            HyperPager1.ItemsPerPage = DefaultPageSize;

            // {0} is filled with the image file name returned by DraftImage or ReviewImage.
            string imageFolder = BridaNix.MRS.HelperClasses.UserHelper.SelectedSkinVPath + "Images/16x16/{0}";

            // Column order matters: the first two URL columns are read back by index as the
            // preview and double-click targets. In each URL, {0} and {1} take CannedReplyID and
            // CannedReplyCategoryID in the order the field list names them.
            HyperGrid1.Columns = new List<HGDataColumn>
            {
                new HGUrlColumn("CannedReplyID,CannedReplyCategoryID", WebPath.VirtualAppPath + "Content/frmCannedReplyPreview.aspx?categoryid={1}&edit={0}"),
                new HGUrlColumn("CannedReplyID,CannedReplyCategoryID", "javascript:" + "OpenNewMessage('" + WebPath.VirtualAppPath + "Content/frmCannedReply.aspx?categoryid={1}&edit={0}&pagesrc=" + HttpUtility.UrlEncode(Request["pagesrc"] ?? string.Empty).Replace("%", "%25") + "', 800, 600);"),
                new HGCheckBoxColumn("CannedReplyID"),
                new HGImageColumn("DraftImage", imageFolder){CssClass = "statusimage"},
                new HGImageColumn("ReviewImage", imageFolder){CssClass = "statusimage"},
                
                new HGDataColumn("CategoryName", GlobalStrings.Folder)
                {
                    DashOnEmpty = true,
                    Visible = Request.QueryString["mode"] == "all" || Mode == Modes.AdvSearch
                },
                new HGDataColumn("Subject", GlobalStrings.CannedReplyTitle)
                {
                    DashOnEmpty = true
                },
                new HGDataColumn("OwnerName", GlobalStrings.Owner)
                {
                    DashOnEmpty = true,
                    HorizontalAlign = HorizontalAlign.Left
                },
            };

            HyperGrid1.PreviewUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];
            HyperGrid1.PreviewPaneCallback = "NavPreviewPane";
            HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[1];
            
            // In Deleted mode the rows are queried with IsDeleted set, so IsDeleted is not shown
            // as a flag there.
            if (Mode == Modes.Deleted)
            {
                HyperGrid1.FlagsColumn = new HGFlagsColumn("IsNew");
            }
            else
            {
                HyperGrid1.FlagsColumn = new HGFlagsColumn("IsNew", "IsDeleted");
            }

            // Outside Deleted mode the Delete key runs the delete icon's command; in Deleted mode
            // that icon is hidden and the key is not wired.
            if (Mode != Modes.Deleted)
            {
                HyperGrid1.DeleteKeyCallback = DeleteIcon.GetJavascriptCommand();
            }
        }

        protected void RefreshIcon_Click(object sender, EventArgs e)
        {
            try
            {
                //If an auto refresh was called, don't reselect the first message.
                if (Request.Form["__EVENTARGUMENT"] == "auto")
                {
                    HyperGrid1.UseAutoFocus = false;
                }

                GenerateGrid();
            }
            catch
            { }
        }

        /// <summary>
        /// Row wrapper bound to the grid. Its property names are the field names the columns refer
        /// to, so renaming one breaks the matching column; CompareTo sets the row order.
        /// </summary>
        protected class gridData : IComparable<gridData>
        {
            public gridData()
            {
                OwnerName = "";
                CategoryName = "";
            }

            public string CategoryName { get; set; }

            public CannedReplyEntity TheCannedReply { get; set; }

            public string OwnerName { get; set; }

            /// <summary>
            /// Always false, so no row ever gets the IsNew flag.
            /// </summary>
            public bool IsNew
            {
                get
                {
                    return false;
                }
            }

            public bool IsDeleted
            {
                get
                {
                    return TheCannedReply.IsDeleted;
                }
            }

            /// <summary>
            /// Always empty.
            /// </summary>
            public string PrivacyImage
            {
                get
                {
                    return "";
                }
            }

            public string Subject
            {
                get
                {
                    return TheCannedReply.Subject;
                }
            }

            public int CannedReplyID
            {
                get
                {
                    return TheCannedReply.CannedReplyID;
                }
            }

            public int CannedReplyCategoryID
            {
                get
                {
                    return TheCannedReply.CannedCategoryID;
                }
            }

            public string ClickUrl
            {
                get
                {
                    return "frmCannedReply.aspx?edit=" + CannedReplyID + "&pagesrc=" + HttpUtility.UrlEncode(HttpContext.Current.Request["pagesrc"] ?? string.Empty);
                }
            }
            
            public string DraftImage
            {
                get
                {
                    // The image columns combine these file names with the skin's 16x16 image
                    // folder.
                    if (TheCannedReply.IsDraft)
                    {
                        return "ArticleDraft.gif";
                    }
                    else
                    {
                        return "Article.gif";
                    }
                }
            }

            public string ReviewImage
            {
                get
                {
                    // Flagged for review takes precedence over stale; a reply that is neither gets
                    // "", so no status image name is supplied.
                    if (TheCannedReply.IsFlaggedForReview)
                    {
                        return "MajorReview.gif";
                    }
                    else if (TheCannedReply.IsStale(Global.Settings.DB_KBStaleDays))
                    {
                        return "Upcoming.gif";
                    }
                    else
                    {
                        return "";
                    }
                }
            }

            public DateTime DateLastReviewedUTC
            {
                get
                {
                    return TheCannedReply.DateLastReviewedUTC;
                }
            }
            
            /// <summary>
            /// Orders by category name, then subject, using culture-sensitive string comparison;
            /// e.g. ("Billing","Refund") comes before ("Billing","Welcome"), which comes before
            /// ("Sales","Apology").
            /// </summary>
            public int CompareTo(gridData other)
            {
                int match = this.CategoryName.CompareTo(other.CategoryName);
                if (match == 0)
                {
                    return this.Subject.CompareTo(other.Subject);
                }
                else
                {
                    return match;
                }
            }
        }

        /// <summary>
        /// Modes for the Canned Replies List page
        /// </summary>
        private enum Modes
        {
            /// <summary>
            /// Normal mode
            /// </summary>
            Normal,
            /// <summary>
            /// Canned Replies are stale
            /// </summary>
            Stale,
            /// <summary>
            /// Canned Replies are flagged for review
            /// </summary>
            FlaggedForReview,
            /// <summary>
            /// Canned Replies are drafts
            /// </summary>
            Drafts,
            /// <summary>
            /// Advanced search mode
            /// </summary>
            AdvSearch,
            /// <summary>
            /// Deleted Canned Replies
            /// </summary>
            Deleted
        }

        /// <summary>
        /// Fires when the go button is clicked.  Filters the grid by the search string
        /// </summary>
        /// <param name="sender">Object firing the event</param>
        /// <param name="e">Arguments associated with the event</param>
        protected void btnGo_Click(object sender, EventArgs e)
        {
            // The trimmed text is stored in session so it persists for later requests;
            // whitespace-only input stores "" and clears the search.
            TheSearch.SearchString = this.txtSearchString.Text.Trim();

            // The result set changed, so paging and selection restart at the first page and first
            // row.
            this.HyperPager1.CurrentPageIndex = 0;
            this.HyperGrid1.SelectedIndex = 0;
            GenerateGrid();

            // Hides the search row when the trimmed text was empty.
            this.ShowSearchRow = TheSearch.IsSearching;
        }

        /// <summary>
        /// Fires when the clear button is clicked.  Clears the filter.
        /// </summary>
        /// <param name="sender">Object firing the event</param>
        /// <param name="e">Arguments associated with the event</param>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            // Clears both the text box and the session copy; clearing only the box would leave the
            // stored search active on later requests.
            this.txtSearchString.Text = string.Empty;
            TheSearch.SearchString = string.Empty;

            this.HyperPager1.CurrentPageIndex = 0;
            this.HyperGrid1.SelectedIndex = 0;
            GenerateGrid();

            this.ShowSearchRow = false;
        }
    }
}
