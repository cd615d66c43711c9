/*
 * Shows a paged, filterable grid of knowledge-base articles to a management user, with row actions
 * to delete, undelete or purge them. OnInit reads the mode, optional brand and category from the
 * query string and binds the session-held search state to that context. Page_Load then shows only
 * the toolbar icons the user's rights allow, and on the first load it runs any query-string action
 * before building the grid. GenerateGrid is the one path that fills the grid: it sets up columns,
 * builds search parameters from mode, brand, category and search text, queries one page of
 * articles, and wraps each article in a row object. Toolbar clicks, search buttons and grid
 * regeneration all end by calling GenerateGrid again.
 */
using System;
using System.Web;
using EvbeDex.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BridaNix.HelperClasses.Searching;
using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses.Caching;
using BridaNix.Data.SpecialQueries;
using System.Collections.Generic;
using System.Text;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Content
{
    public partial class frmKBArticles : HelperClasses.CustomPage
    {
        /// <summary>
        /// Category taken from the categoryid query value; 0 means no category, which switches
        /// permission checks to the area-wide form and leaves the search unscoped by category.
        /// </summary>
        private int KbCategoryID;
        /// <summary>
        /// Set only in branded mode; when it has a value, GenerateGrid passes it on as the search's
        /// brand filter.
        /// </summary>
        private int? BrandId;
        /// <summary>
        /// Listing mode chosen once per request in OnInit and read by Page_Load, GenerateGrid,
        /// SetupGridColumns and the delete handler.
        /// </summary>
        private Modes Mode;
        /// <summary>
        /// Row object bound to the grid; its property names are the data fields named by the
        /// columns in SetupGridColumns. Most of them read straight through to the wrapped Article,
        /// so Article must be set before any of them is read.
        /// </summary>
        protected class gridData
        {
            public gridData ()
            {
                // Starts empty rather than null, so a row built without a category name still
                // binds.
                CategoryName = "";
            }
            public string CategoryName
            {
                get;
                set;
            }
            public int Views
            {
                get;
                set;
            }
            public KbArticleEntity Article
            {
                get;
                set;
            }

            /// <summary>
            /// Always false; the grid's flags column is built on this field in every mode.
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
                    return Article.IsDeleted;
                }
            }

            public int KbArticleID
            {
                get
                {
                    return Article.KbArticleID;
                }
            }

            public string Subject
            {
                get
                {
                    return Article.Subject;
                }
            }

            /// <summary>
            /// Returns an image file name that the image column appends to the skin's 16x16 folder;
            /// an empty name means a public article shows no icon.
            /// </summary>
            public string PrivacyImage
            {
                get
                {
                    if (!Article.IsPrivate)
                        return "";
                    return "private.gif";
                }
            }

            public string DraftImage
            {
                get
                {
                    if (!Article.IsDraft)
                        return "Article.gif";
                    return "ArticleDraft.gif";
                }
            }

            /// <summary>
            /// Flagged for review wins over staleness, so an article that is both shows only the
            /// review icon. Staleness is judged against the configured number of days.
            /// </summary>
            public string ReviewImage
            {
                get
                {
                    if (Article.IsFlaggedForReview)
                        return "MajorReview.gif";
                    else if(Article.IsStale(Global.Settings.DB_KBStaleDays))
                        return "Upcoming.gif";
                    return "";
                }
            }

            public int KbCategoryID
            {
                get
                {
                    return Article.KbCategoryID;
                }
            }

            public DateTime DateLastReviewedUTC
            {
                get
                {
                    return Article.DateLastReviewedUTC;
                }
            }
        }

        /// <summary>
        /// Picks the mode and category before Page_Load runs, so permission checks and the grid see
        /// them on every request, postbacks included.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            RefreshIcon.Click += new System.EventHandler(RefreshIcon_Click);
          
            base.OnInit(e);
            // Unknown or missing values, "all" among them, fall back to Normal; only "branded"
            // also reads a brand id.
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
                case "branded":
                    Mode = Modes.Normal;
                    BrandId = GetQueryInt("brandid");
                    break;
                default:
                    Mode = Modes.Normal;
                    break;
            }

            //Get various variables and search info out of the query string and the context
            KbCategoryID = GetQueryInt("categoryid");
            // The search state lives in session and survives postbacks. SetContext clears the
            // stored text when the category or mode differs from the stored one, so a search does
            // not carry over into another folder or view.
            TheSearch = SearchVars.LocalInstance;
            TheSearch.SetContext(KbCategoryID, Mode);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Category 0 means no folder, so rights are checked for the whole knowledge-base area;
            // otherwise they are checked for this category. Lacking the view right sends the user
            // to the home page, and each missing create, modify or delete right hides its icon.
            if (KbCategoryID == 0)
            {
                if (!UserHelper.ManagementUser.HasPermission(RolePermissionsArea.KbArticles, RolePageActionPermissionTypes.KbArticle_View))
                    Response.Redirect("~/default.aspx");

                if (!UserHelper.ManagementUser.HasPermission(RolePermissionsArea.KbArticles, RolePageActionPermissionTypes.KbArticle_Create))
                    AddArticleIcon.Visible = false;
                if (!UserHelper.ManagementUser.HasPermission(RolePermissionsArea.KbArticles, RolePageActionPermissionTypes.KbArticle_Modify))
                    EditIcon.Visible = false;
                if (!UserHelper.ManagementUser.HasPermission(RolePermissionsArea.KbArticles, RolePageActionPermissionTypes.KbArticle_Delete))
                    DeleteIcon.Visible = false;
            }
            else
            {
                if (!UserHelper.ManagementUser.HasPermission(RolePageActionPermissionTypes.KbArticle_View, KbCategoryID))
                    Response.Redirect("~/default.aspx");

                if (!UserHelper.ManagementUser.HasPermission(RolePageActionPermissionTypes.KbArticle_Create, KbCategoryID))
                    AddArticleIcon.Visible = false;
                if (!UserHelper.ManagementUser.HasPermission(RolePageActionPermissionTypes.KbArticle_Modify, KbCategoryID))
                    EditIcon.Visible = false;
                if (!UserHelper.ManagementUser.HasPermission(RolePageActionPermissionTypes.KbArticle_Delete, KbCategoryID))
                    DeleteIcon.Visible = false;
            }

            HyperHelper.Setup(HyperPager1);
            HyperPager1.PagerImageFolder = UserHelper.SelectedSkinVPath + "Images/Pager/";

            Title = GlobalStrings.KnowledgeBase;
            // Hidden in advanced search mode, where the query comes from stored advanced
            // parameters and not from the quick search box.
            SearchToggleIcon.Visible = Mode != Modes.AdvSearch;

            // The new-article link opens a popup with the current category and the incoming
            // pagesrc value, which EncodePageSource prepares to sit inside both a URL and a
            // JavaScript string.
            AddArticleIcon.NavigateURL = "javascript:OpenNewMessage('" + WebPath.VirtualAppPath
                + "Content/frmKBArticle.aspx?categoryid=" + KbCategoryID
                + "&pagesrc=" + EncodePageSource(Request["pagesrc"]) + "', 800, 600);";

            // The deleted view swaps the toolbar for undelete and, with the purge right, purge; no
            // context menu is built for it.
            if (Mode == Modes.Deleted)
            {
                AddArticleIcon.Visible = false;
                EditIcon.Visible = false;
                DeleteIcon.Visible = false;
                UndeleteIcon.Visible = true;

                if (UserHelper.ManagementUser.HasPermission(RolePageActionPermissionTypes.KbArticle_PurgeDeleted, KbCategoryID))
                    PurgeIcon.Visible = true;
            }
            else
            {
                HyperContextMenu1.CreateMenu(HyperGrid1, null, new object[]{ EditIcon, DeleteIcon});
            }

            // Keeps the search row open whenever a stored search is active, postbacks included.
            if(TheSearch.IsSearching)
            {
                ShowSearchRow = true;
            }            

            // Query-string actions and the first grid build run only on the initial request; later
            // postbacks rebuild through the event handlers.
            if (!IsPostBack)
            {
                if (TheSearch.IsSearching)
                {
                    txtSearchString.Text = TheSearch.SearchString;
                }

                // DoActions and GenerateGrid both run inside the using scope of this object.
                var data = new DataLayerImpersonate();
                using (data)
                {
                    DoActions();
                    GenerateGrid();
                }
            }
        }
        /// <summary>
        /// Works on every checked row. In the deleted view each article is detached from its
        /// translations and purged from the database; in other views it is detached and marked
        /// deleted by the current user. The KB cache is cleared once after the loop, then the grid
        /// is rebuilt.
        /// </summary>
        public void DeleteIcon_Click(object sender, System.EventArgs e)
        {
            foreach (int id in HyperGrid1.CheckedRowIntegers)
            {
                if (Mode == Modes.Deleted)
                {
                    KbArticleTranslationEntity.Detach(id);
                    KbArticleEntity.PurgeFromDatabase(id);
                }
                else
                {
                    KbArticleTranslationEntity.Detach(id);
                    KbArticleEntity ke = KbArticleEntity.Get(id);
                    ke.MarkDeleted(UserHelper.ManagementUser.UserData, true);
                }
            }
            KBCache.ClearAll();
            GenerateGrid();
        }
        /// <summary>
        /// Clears the deleted mark on each checked article for the current user, then rebuilds the
        /// grid.
        /// </summary>
        public void UnDeleteIcon_Click(object sender, System.EventArgs e)
        {
            foreach (int id in HyperGrid1.CheckedRowIntegers)
            {
                KbArticleEntity ke = KbArticleEntity.Get(id);
                ke.MarkDeleted(UserHelper.ManagementUser.UserData, false);
            }
            GenerateGrid();          
        }

        /// <summary>
        /// Handles a single-article action from the query string; only action=delete with a
        /// non-zero articleid does anything, and other actions are ignored.
        /// </summary>
        private void DoActions()
        {
            string action = Request.QueryString["action"];
            int articleId = GetQueryInt("articleid");

            if (articleId == 0)
                return;

            if (string.IsNullOrEmpty(action))
                return;


            if (action.EqualsInvariant("delete"))
            {
                try
                {
                    KbArticleEntity ke = KbArticleEntity.Get(articleId);
                    // Rights are checked against the article's own category, not the page's, with
                    // the area-wide check used for articles in category 0. Without the right the
                    // method returns at once and the cache is left alone.
                    bool canDelete = ke.KbCategoryID == 0
                        ? UserHelper.ManagementUser.HasPermission(RolePermissionsArea.KbArticles, RolePageActionPermissionTypes.KbArticle_Delete)
                        : UserHelper.ManagementUser.HasPermission(RolePageActionPermissionTypes.KbArticle_Delete, ke.KbCategoryID);
                    if (!canDelete)
                        return;
                    KbArticleTranslationEntity.Detach(articleId);
                    ke.MarkDeleted(UserHelper.ManagementUser.UserData, true);
                }
                catch(Exception ex)
                {
                    // A failure is shown on the page and reported, and the page still goes on to
                    // load.
                    ResultFailure = GlobalStrings.ErrorFailedToDelete;
                    ProblemHandler.ReportProblem(ex, "Failed to delete KB Article", true, false);
                }
                // Runs after any delete attempt that passed the rights check, whether it succeeded
                // or threw.
                KBCache.ClearAll();
            }
        }

        /// <summary>
        /// Returns a map from article id to view count for the last 30 days. The map is shared
        /// through the application cache with a five-minute absolute expiry, so counts shown can
        /// lag by up to that long.
        /// </summary>
        private Dictionary<int, int> GetViewCountsLast30()
        {
            Dictionary<int, int> ret;
            ret = Cache["{5DDF4C2A-ECB7-49cf-B5B7-1517B6681E0B}"] as Dictionary<int,int>;
            if (ret == null)
            {
                DateTime now = DateTime.UtcNow;
                ret = KbViewLogEntity.GetViewCounts(now.AddDays(-30),DateTime.UtcNow);
                Cache.Insert("{5DDF4C2A-ECB7-49cf-B5B7-1517B6681E0B}", ret, null, DateTime.UtcNow.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration);
            }
            return ret;
        }

        private void SetCategoryName()
        {
            var name = GetCategoryName(KbCategoryID);
            // Falls back to the generic title for no category or an unknown one.
            Title = string.IsNullOrEmpty(name) ? GlobalStrings.KnowledgeBase : name;
        }

        /// <summary>
        /// Builds a breadcrumb path by following parent links up from catid until it reaches 0 or
        /// an id missing from the dictionary, inserting each name at the front. Example: category 7
        /// "Printers" with parent 3 "Hardware", whose parent is 0, gives "Hardware \ Printers".
        /// Returns empty for 0 or an unknown id.
        /// </summary>
        public string GetCategoryName(int catid)
        {
            var sb = new StringBuilder();
            var cats = KbCategoryEntity.GetDictionary();

            for (var id = catid; id != 0; )
            {
                KbCategoryEntity cat;
                if (!cats.TryGetValue(id, out cat))
                    break;
                if(sb.Length > 0)
                    sb.Insert(0, " \\ ");

                sb.Insert(0, cat.CategoryName);
                id = cat.KbCategoryID_Parent;
            }

            return sb.ToString();
        }

        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        /// <summary>
        /// Column setup and the category title come first; advanced search mode then overrides the
        /// title.
        /// </summary>
        protected void GenerateGrid()
        {
            SetupGridColumns();
            SetCategoryName();

            List<KbArticleEntity> articles;
            int totalItems;
            // Advanced search takes its parameters from the shared KBSearchParameters instance;
            // every other mode builds fresh parameters here.
            if (Mode == Modes.AdvSearch)
            {
                Title = GlobalStrings.AdvancedSearch;
                articles = KBSearchQueries.AdvancedSearch(KBSearchParameters.LocalInstance, HyperPager1.CurrentPageIndex, HyperPager1.ItemsPerPage, out totalItems);
            }
            else
            {
                var param = new KBSearchParameters();

                // Non-deleted articles are the default, and only the deleted view flips this. Mode
                // holds one value, so at most one of the mode filters below is added.
                param.IsDeleted = false;

                if(Mode == Modes.FlaggedForReview)
                {
                    param.IsFlaggedForReview = true;
                }
                if(Mode == Modes.Drafts)
                {
                    param.IsDraft = true;
                }
                if(Mode == Modes.Deleted)
                {
                    param.IsDeleted = true;
                }
                if(Mode == Modes.Stale)
                {
                    param.StaleDays = Global.Settings.DB_KBStaleDays;
                }
                
                if(BrandId.HasValue)
                {
                    param.BrandID = BrandId;
                }

                if(TheSearch.IsSearching)
                {
                    param.SearchString_StorageOnly = TheSearch.SearchString;
                    // The raw text is kept for storage, while the token list drives the query.
                    param.SearchStringTokenList = SearchHelper.GetTokenList(TheSearch.SearchString, true);// Break tokens down for packing the query
                }

                if(KbCategoryID != 0)
                {
                    param.KbCategoryID = KbCategoryID;
                }

                articles = KBSearchQueries.AdvancedSearch(param, HyperPager1.CurrentPageIndex, HyperPager1.ItemsPerPage, out totalItems);
            }

            var views = GetViewCountsLast30();

            var catnames = new Dictionary<int,string>();

            var allcats = KbCategoryEntity.GetAll();
            foreach (var cat in allcats)
            {
                catnames[cat.KbCategoryID] = cat.CategoryName;
            }

            // Key 0 maps to an empty name so articles without a category still bind, and the
            // Folder column shows a dash for them.
            catnames[0] = "";

            var ds = new List<gridData>();

            foreach(var article in articles)
            {
                int viewcount;
                // Articles with no logged views in the window get 0, since TryGetValue leaves
                // viewcount at its default.
                views.TryGetValue(article.KbArticleID, out viewcount);
                var row = new gridData {Article = article, CategoryName = catnames[article.KbCategoryID],Views = viewcount};
                ds.Add(row);
            }

            HyperGrid1.QuickBind(ds);

            // Ceiling division: with 20 per page and 45 items, (19 + 45) / 20 = 3 pages; with 0
            // items it gives 0 pages.
            HyperPager1.TotalPages = (HyperPager1.ItemsPerPage - 1 + totalItems) / HyperPager1.ItemsPerPage;

            //Message Counter
            MessageCounterLabel.Text = string.Format(Strings.Content.frmKBArticles.Counter, totalItems);

            // Auto-selects a row only on the initial load and only when there are rows.
            if (ds.Count > 0 && !IsPostBack)
                HyperGrid1.UseAutoSelect = true;
        }

        /// <summary>
        /// Column order matters: index 0 is the preview link and index 1 the edit popup link, and
        /// both are cast back below for the preview pane and double-click.
        /// </summary>
        private void SetupGridColumns()
        {
            HyperPager1.ItemsPerPage = DefaultPageSize;

            // In the edit link's format, {{0}} and {{1}} survive String.Format as placeholders for
            // the row's article and category ids, while {0} and {1} take the app path and the
            // encoded page source.
            HyperGrid1.Columns = new List<EvbeDex.HyperControls.HGDataColumn>(){
                new EvbeDex.HyperControls.HGUrlColumn("KbArticleID", WebPath.VirtualAppPath + "Content/frmKBPreview.aspx?articleid={0}"),
                new EvbeDex.HyperControls.HGUrlColumn("KbArticleID,KbCategoryID", String.Format("javascript:OpenNewMessage('{0}Content/frmKBArticle.aspx?articleid={{0}}&categoryid={{1}}&pagesrc={1}', 800, 600);",WebPath.VirtualAppPath, EncodePageSource(Request["pagesrc"]))),
                new EvbeDex.HyperControls.HGCheckBoxColumn("KbArticleID"),
                new EvbeDex.HyperControls.HGImageColumn("DraftImage", UserHelper.SelectedSkinVPath + "Images/16x16/{0}"){ CssClass = "statusimage"},
                new EvbeDex.HyperControls.HGImageColumn("ReviewImage", UserHelper.SelectedSkinVPath + "Images/16x16/{0}"){ CssClass = "statusimage"},
                new EvbeDex.HyperControls.HGImageColumn("PrivacyImage", UserHelper.SelectedSkinVPath + "Images/16x16/{0}"){ CssClass = "statusimage"},
                new EvbeDex.HyperControls.HGDataColumn("CategoryName", GlobalStrings.Folder){ DashOnEmpty = true, Visible = Mode == Modes.Stale ||
                    Request.QueryString["mode"] == "all" || Mode == Modes.Drafts || Mode == Modes.AdvSearch || Mode == Modes.Deleted },
                new EvbeDex.HyperControls.HGDataColumn("Subject", GlobalStrings.ArticleTitle){DashOnEmpty=true},
                new EvbeDex.HyperControls.HGNumberColumn("Views", Strings.Content.frmKBArticles.RecentViews ){HorizontalAlign = HorizontalAlign.Center},
                new EvbeDex.HyperControls.HGDateTimeColumn("DateLastReviewedUTC", Strings.Content.frmKBArticles.LastReviewed ){HorizontalAlign = HorizontalAlign.Center, TimeZone = UserHelper.ManagementUser.TimeZone, DataFormatString = "{0:d} {0:t}", Visible = Mode == Modes.Stale}
            };

            // The deleted view flags rows by IsNew only; other views also flag them by IsDeleted.
            if (Mode == Modes.Deleted)
                HyperGrid1.FlagsColumn = new EvbeDex.HyperControls.HGFlagsColumn("IsNew");
            else
                HyperGrid1.FlagsColumn = new EvbeDex.HyperControls.HGFlagsColumn("IsNew", "IsDeleted");

            HyperGrid1.PreviewUrlColumn = (EvbeDex.HyperControls.HGUrlColumn)HyperGrid1.Columns[0];
            HyperGrid1.PreviewPaneCallback = "NavPreviewPane";

            // Double-click opens the editor only for users who may modify articles in this
            // category.
            if (UserHelper.ManagementUser.HasPermission(RolePageActionPermissionTypes.KbArticle_Modify, KbCategoryID))
                HyperGrid1.DoubleClickUrlColumn = (EvbeDex.HyperControls.HGUrlColumn)HyperGrid1.Columns[1];

            // The Delete key fires the delete icon's command in every view but the deleted one.
            if (Mode != Modes.Deleted)
                HyperGrid1.DeleteKeyCallback = DeleteIcon.GetJavascriptCommand();

        }

        /// <summary>
        /// URL-encodes the value, escapes it for a JavaScript string, then turns each % into %25.
        /// Example: "a&amp;b" becomes "a%26b" and then "a%2526b"; null becomes an empty string.
        /// </summary>
        private static string EncodePageSource(string value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(value ?? string.Empty)).Replace("%", "%25");
        }

        protected void RefreshIcon_Click(object sender, System.EventArgs e)
        {
            try
            {
                // An "auto" event argument marks an automatic refresh, and in that case the grid
                // does not take focus.
                if (Request.Form["__EVENTARGUMENT"] == "auto")
                {
                    HyperGrid1.UseAutoFocus = false;
                }
                GenerateGrid();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the trimmed text in the session search state and returns to the first page and
        /// row before rebuilding. Input of only spaces clears the search, since IsSearching tests
        /// for empty text.
        /// </summary>
        protected void btnGo_Click(object sender, EventArgs e)
        {
            TheSearch.SearchString = txtSearchString.Text.Trim();
            HyperPager1.CurrentPageIndex = 0;
            HyperGrid1.SelectedIndex = 0;
            GenerateGrid();
            ShowSearchRow = TheSearch.IsSearching;
        }


        /// <summary>
        /// Clears both the box and the stored search, then returns to the first page and row.
        /// </summary>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            txtSearchString.Text = String.Empty;
            TheSearch.SearchString = String.Empty;
            HyperPager1.CurrentPageIndex = 0;
            HyperGrid1.SelectedIndex = 0;
            GenerateGrid();
            ShowSearchRow = false;
        }

        /// <summary>
        /// Per-session search state kept under a fixed session key; marked serializable, as session
        /// storage outside the process requires.
        /// </summary>
        [Serializable()]
        private class SearchVars
        {
            private const string instanceguid = "64582D2B-EEDD-4d14-B165-C45AB7F0930E";
            //Search Vars
            public int KbCategoryID;
            public Modes Mode;
            public string SearchString;

            private SearchVars() { }

            /// <summary>
            /// Creates and stores a new instance on first access in a session, so callers never get
            /// null; it needs a current HTTP context with session state.
            /// </summary>
            public static SearchVars LocalInstance
            {
                get
                {
                    var ret = HttpContext.Current.Session[instanceguid] as SearchVars;
                    if (ret == null)
                    {
                        ret = new SearchVars();
                        HttpContext.Current.Session[instanceguid] = ret;
                    }
                    return ret;
                }
            }

            public bool IsSearching
            {
                get
                {
                    return !String.IsNullOrEmpty(SearchString);
                }
            }

            /// <summary>
            /// Only a change of category or mode resets the search text; reloading the same view
            /// keeps it.
            /// </summary>
            public void SetContext(int newCategoryID, Modes newMode)
            {
                if (KbCategoryID != newCategoryID || Mode != newMode)
                {
                    KbCategoryID = newCategoryID;
                    SearchString = null;
                    Mode = newMode;
                }
            }
        }

        private SearchVars TheSearch;

        /// <summary>
        /// Only OnInit maps query-string text to these values.
        /// </summary>
        private enum Modes
        {
            Normal = 0,
            Stale = 1,
            FlaggedForReview = 2,
            Drafts = 3,
            AdvSearch = 4,
            Deleted = 5,
        }
    }
}
