/*
 * Builds a grid of knowledge-base categories that sit directly under the configured parent, each
 * shown with its article count, plus an optional row that links up to the grandparent category. On
 * the first request OnLoad takes an initial sort from the "sort" query string and sets the title
 * depending on whether a parent is set. GenerateGrid then rebuilds the columns through SetupGrid,
 * filters the cached categories, attaches the article counts, sorts the rows in memory with
 * gridItemComparer and binds them. A sort change on the grid runs GenerateGrid again. The panel
 * hides itself when no rows remain or the user lacks the knowledge-base permission.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.Web;
using System.ComponentModel;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses;
using BridaNix.Data;
using Global;
using BridaNix.HelperClasses.Caching;

namespace BridaNix.MRS.Main.WebParts
{
    public class KBCategoriesPanel : HyperGridCustomerPart
    {
        /// <summary>
        /// Zero lists the categories whose parent ID is 0, and GenerateGrid adds no up-link row in
        /// that case.
        /// </summary>
        int _ParentCategoryID = 0;
        [WebBrowsable(true), Category("Functionality"), Personalizable, Bindable(true)]
        public int ParentCategoryID
        {
            get { return _ParentCategoryID; }
            set { _ParentCategoryID = value; }
        }

        protected override void OnInit(EventArgs e)
        {
            // With paging off, GenerateGrid binds every row without the pager. The sort handler is
            // wired here so that a sort click on the grid rebuilds the list.
            AllowPaging = false;
            HyperGrid1.SortChanged += new EvbeDex.HyperControls.HyperGrid.SortChangedEventHandler(HyperGrid1_SortChanged);
            // View state is off, so the grid is not restored from a postback. OnLoad rebuilds it
            // on every request.
            this.EnableViewState = false;
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            HyperPager1.PagerImageFolder = UserHelper.SelectedSkinVPath + "Images/Customer/Pager/";

            // The query-string sort is applied only on the first request. On postbacks the grid
            // keeps its own SortString.
            if (!Page.IsPostBack)
            {
                string query = Page.Request.QueryString["sort"];
                if (!string.IsNullOrEmpty(query))
                    SortMode = query;
                // An empty SortMode leaves SortString empty, and GenerateGrid then skips sorting,
                // so rows keep their list order.
                HyperGrid1.SortString = SortMode;
            }

            // The title must be set before GenerateGrid runs, because SetupGrid uses Title as the
            // header of the first column.
            if (ParentCategoryID == 0)
                Title = Strings.Main.WebParts.KBCategoriesPanel.Title;
            else
                Title = Strings.Main.WebParts.KBCategoriesPanel.TitleSub;

            GenerateGrid();
        }
        /// <summary>
        /// Holds a "column:direction" key such as "ArticleCount:d", in the same form that
        /// GenerateGrid splits.
        /// </summary>
        public string SortMode = "";

        protected void SetupGrid()
        {
            HyperGrid1.SortUpImg = UserHelper.SelectedSkinVPath + "Images/misc/up.gif";
            HyperGrid1.SortDownImg = UserHelper.SelectedSkinVPath + "Images/misc/down.gif";
            // Clearing first lets repeated calls from GenerateGrid start from an empty column set.
            HyperGrid1.Columns.Clear();
            EvbeDex.HyperControls.HGLinkColumn col1 = (EvbeDex.HyperControls.HGLinkColumn)HyperGrid1.AddColumn(new EvbeDex.HyperControls.HGLinkColumn("CategoryTitle", Title, "CategoryUrl", "{0}"));
            // These keys must match the lowercase names GenerateGrid switches on after splitting
            // at ':'.
            col1.EnableSorting("CategoryTitle:a", "CategoryTitle:d");
            EvbeDex.HyperControls.HGNumberColumn col2 = (EvbeDex.HyperControls.HGNumberColumn)HyperGrid1.AddColumn(new EvbeDex.HyperControls.HGNumberColumn("ArticleCount", Strings.Main.WebParts.KBCategoriesPanel.Articles));
            col2.EnableSorting("ArticleCount:a", "ArticleCount:d", "ArticleCount:d");
            col2.HorizontalAlign = HorizontalAlign.Right;

        }

        /// <summary>
        /// Orders rows by title or by article count, in either direction, for the in-memory sort in
        /// GenerateGrid.
        /// </summary>
        private class gridItemComparer : IComparer<gridItem>
        {
            public enum SortModes { CategoryTitle, ArticleCount }

            public SortModes SortMode;
            public bool SortDescending;

            public int Compare(gridItem x, gridItem y)
            {
                // The sign multiplier flips every comparison result when sorting descending.
                int sort = SortDescending ? -1 : 1;
                int compare = 0;
                switch (SortMode)
                {
                    case SortModes.ArticleCount:
                        compare = x.ArticleCount.CompareTo(y.ArticleCount) * sort;
                        // Ties on count fall back to the title in the same direction. For example,
                        // two categories with 5 articles each, "A" and "B", come out A then B
                        // ascending and B then A descending.
                        if (compare == 0) compare = x.CategoryTitle.CompareTo(y.CategoryTitle) * sort;
                        break;
                    default:
                        // Every title starts with the same image markup, so this comparison in
                        // effect orders rows by category name.
                        compare = x.CategoryTitle.CompareTo(y.CategoryTitle) * sort;
                        break;
                }
                return compare;
            }
        }

        /// <summary>
        /// Wraps a category with a precomputed count and exposes the properties the grid columns
        /// bind by name.
        /// </summary>
        private class gridItem
        {
            private BridaNix.Data.KbCategoryEntity Category;
            private int _articleCount;

            public string CategoryTitle
            {
                get
                {
                    // Returns HTML, a folder icon followed by the name, which the link column
                    // renders as its text.
                    return "<img src='" + UserHelper.SelectedSkinVPath + "Images/16x16/Folder.gif' align=absmiddle /> " + Category.CategoryName;
                }
            }
            public string CategoryUrl
            {
                get
                {
                    return BridaNix.HelperClasses.UrlFactory.KBCategoryPage(Category);
                }
            }
            public int ArticleCount
            {
                get
                {
                    return _articleCount;
                }
            }

            public gridItem(Data.KbCategoryEntity cat, int articles)
            {
                Category = cat;
                _articleCount = articles;
            }
        }
        protected override void GenerateGrid()
        {
            SetupGrid();
            List<gridItem> gItems = new List<gridItem>();
            List<Data.KbCategoryEntity> cats = new List<Data.KbCategoryEntity>();
            List<Data.KbCategoryEntity> categoryies = KBCategoryCache.GetList();
            // Keeps only the direct children of ParentCategoryID. Private categories are kept only
            // for local agents.
            foreach (Data.KbCategoryEntity cat in categoryies)
                if (cat.KbCategoryID_Parent == ParentCategoryID)
                    if (!cat.IsPrivate || UserHelper.IsLocalAgent)
                        cats.Add(cat);

            //Articles
            int articleTotal;
            Dictionary<int, int> articleCounts = Data.KbCategoryEntity.ArticleCountsByCategory(UserHelper.IsLocalAgent, true);
            // The up-link row is added only when a subcategory that is not the root is being
            // viewed.
            if (ParentCategoryID != 0 && ParentCategoryID != KBCategoryCache.GetRoot().KbCategoryID)
            {
                //Get the Parent Parent ID
                Data.KbCategoryEntity parent = KBCategoryCache.Get(ParentCategoryID);
                if (parent != null && parent.KbCategoryID_Parent != 0)
                {
                    Data.KbCategoryEntity parentParent = KBCategoryCache.Get(parent.KbCategoryID_Parent);
                    if (parentParent != null)
                    {
                        // Builds a fresh entity with copied fields and a formatted name, so the
                        // cached grandparent object is left unchanged.
                        Data.KbCategoryEntity parentCat = new Data.KbCategoryEntity();
                        parentCat.KbCategoryID = parentParent.KbCategoryID;
                        parentCat.IsPrivate = parentParent.IsPrivate;
                        parentCat.KbCategoryID_Parent = parentParent.KbCategoryID_Parent;
                        parentCat.CategoryName = string.Format(Strings.Main.WebParts.KBCategoriesPanel.ParentCategorySubject, parentParent.CategoryName);
                        articleTotal = 0;
                        // A category with no entry keeps a count of 0. The up-link row is still
                        // added with 0 articles, unlike child rows.
                        articleCounts.TryGetValue(parentCat.KbCategoryID, out articleTotal);
                        gItems.Add(new gridItem(parentCat, articleTotal));
                    }
                }
            }

            foreach (Data.KbCategoryEntity cat in cats)
            {
                articleTotal = 0;
                articleCounts.TryGetValue(cat.KbCategoryID, out articleTotal);
                // Child categories with no articles are left out of the grid.
                if (articleTotal > 0)
                {
                    gItems.Add(new gridItem(cat, articleTotal));
                }
            }

            //Sorting
            if (!string.IsNullOrEmpty(HyperGrid1.SortString))
            {
                gridItemComparer sorter = new gridItemComparer();
                // For example, "ArticleCount:d" splits into ["ArticleCount","d"], which selects
                // count mode, descending. An unknown name leaves the enum default, CategoryTitle.
                // A key without ':' sorts ascending.
                string[] split = HyperGrid1.SortString.Split(':');
                switch (split[0].ToLowerInvariant())
                {
                    case "categorytitle":
                        sorter.SortMode = gridItemComparer.SortModes.CategoryTitle;
                        break;
                    case "articlecount":
                        sorter.SortMode = gridItemComparer.SortModes.ArticleCount;
                        break;
                }
                sorter.SortDescending = split.Length > 1 && split[1].EqualsInvariant("d");
                // The up-link row is in the same list, so it is sorted together with the child
                // rows.
                gItems.Sort(sorter);
            }

            if (AllowPaging)
                HyperGrid1.QuickBind<gridItem>(gItems, HyperPager1, HyperPager1.ItemsPerPage);
            else
                HyperGrid1.QuickBind<gridItem>(gItems);

            // Runs after binding, so the hidden panel has still built its grid.
            if (gItems.Count == 0 || !UserHelper.HasPermissionType(Global.Settings.DB_WebSupportKBSystemRestriction))
                Visible = false;
        }

        /// <summary>
        /// Rebuilds the grid, which picks up the SortString the grid has just changed.
        /// </summary>
        void HyperGrid1_SortChanged(object sender, EvbeDex.HyperControls.HyperGrid.SortChangedEventArgs args)
        {
            GenerateGrid();
        }
    }
}
