/*
 * Shows the published news items as a paged list inside a customer side panel. DoSearch takes
 * every non-deleted, non-draft item from a shared five-minute cache, filling the cache when it is
 * empty. It then keeps only what the current user may see and cuts out the current page. DoSearch
 * runs on load and again when the pager changes page. RenderChildren filters that page by brand
 * and language, writes one row per item, and adds the pager when there is more than one page.
 * OnPreRender hides the part when the page is empty or the user lacks news-view permission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Caching;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.HyperControls;
using BridaNix.Data;
using Enums = BridaNix.Data.Enums;

namespace BridaNix.MRS.Main.WebParts
{
    public class NewsList : CustomerSidePanelBase
    {
        /// <summary>
        /// Key of the application-wide cache entry that holds the sorted item list shared by every
        /// request and user.
        /// </summary>
        public const string cacheKey = "{118264DC-03AD-4d52-819F-803FD1E66EEC}";
        private const int ItemsPerPage = 10;
        /// <summary>
        /// Holds the full visible list during DoSearch and, after it, only the items of the current
        /// page.
        /// </summary>
        private List<NewsItemEntity> NewsItems;
        /// <summary>
        /// Count of the cached list before per-user filtering; it decides the empty message and
        /// whether the pager is drawn.
        /// </summary>
        private int TotalItems;
        protected HyperPager HyperPager1 = new HyperPager();

        /// <summary>
        /// Assigning either format string also switches the pager to query-string navigation.
        /// </summary>
        public string PagerNavigateQueryFormatString { get { return HyperPager1.NavigateQueryFormatString; } set { HyperPager1.NavigateQueryFormatString = value; HyperPager1.NavigateMode = HyperPager.NavigateModes.QueryString; } }
        public string PagerNavigateQueryFormatStringFirstPage { get { return HyperPager1.NavigateQueryFormatStringFirstPage; } set { HyperPager1.NavigateQueryFormatStringFirstPage = value; HyperPager1.NavigateMode = HyperPager.NavigateModes.QueryString; } }
        public int PageNumber { get { return HyperPager1.CurrentPageIndex; } set { HyperPager1.CurrentPageIndex = value; } }
        [WebBrowsable(true), Personalizable(), Bindable(true), Category("Functionality")]
        public int MaxResults { get; set; }

        public NewsList()
        {
            MaxResults = 100;
        }

        protected override void OnInit(EventArgs e)
        {
            // The pager joins the control tree and gets its page-change handler before base
            // initialisation runs.
            Controls.Add(HyperPager1);
            HyperPager1.PageChanged += HyperPager1_PageChanged;
            base.OnInit(e);
            BodyClass = "cBody3NoIndent";
            HyperPager1.ItemsPerPage = ItemsPerPage;
            HyperPager1.CssClass = "CustPager";
            HyperPager1.Page = Page;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Title = Data.GlobalStrings.News;
            HyperPager1.PagerImageFolder = HelperClasses.UserHelper.SelectedSkinVPath + "Images/Customer/Pager/";
            DoSearch();
        }

        void HyperPager1_PageChanged(object sender, EvbeDex.HyperControls.HyperPager.PageChangedEventArgs args)
        {
            DoSearch();
        }

        protected void DoSearch()
        {
            // The cached list is shared by all users, so it also holds private items; per-user
            // filtering happens further down on a copy.
            NewsItems = Page.Cache[cacheKey] as List<NewsItemEntity>;
            if (NewsItems == null)
            {
                NewsItems = new List<NewsItemEntity>();
                foreach (NewsItemEntity neFound in NewsItemEntity.GetAll().Where(n => !n.IsDeleted && !n.IsDraft))
                    NewsItems.Add(neFound);

                NewsItems.Sort();
                
                // The expiry is absolute, so news changes can take up to five minutes to show.
                Page.Cache.Insert(cacheKey, NewsItems, null, DateTime.UtcNow.AddMinutes(5.0D), Cache.NoSlidingExpiration);
            }
            TotalItems = NewsItems.Count;

            // Where/ToList builds a new list and leaves the cached instance untouched. Private
            // items stay only for local agents, and items with a future EventDateUTC are dropped.
            NewsItems = NewsItems.Where(n => !n.IsDeleted && !n.IsDraft && (!n.IsPrivate || HelperClasses.UserHelper.PortalUser.IsLocalAgent) && DateTime.UtcNow >= n.EventDateUTC).ToList();
            HyperPager1.SetupPageLimits(ItemsPerPage, NewsItems.Count);

            var currentPage = new List<BridaNix.Data.NewsItemEntity>();

            // PageNumber is zero-based here. With 23 items at 10 per page, page 2 takes min(10, 23
            // - 20) = 3 items from index 20; page 3 fails this check and gives an empty page.
            if (NewsItems.Count > PageNumber * HyperPager1.ItemsPerPage)
            {
                int itemsToTake = Math.Min(HyperPager1.ItemsPerPage, NewsItems.Count - (PageNumber * HyperPager1.ItemsPerPage));

                currentPage = new List<BridaNix.Data.NewsItemEntity>(NewsItems.GetRange(PageNumber * HyperPager1.ItemsPerPage, itemsToTake));
            }

            NewsItems = currentPage;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Visible = NewsItems != null && NewsItems.Count > 0 && HelperClasses.UserHelper.PortalUser.HasPermission(Enums.RolePermissionsArea.NewsItems, Enums.RolePageActionPermissionTypes.NewsItem_View);
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            writer.Write("<table class='KBArticleResult'>");
            if (TotalItems == 0)
                writer.Write("<tr><td>{0}</td></tr>", GlobalStrings.NoItemsInThisView);

            int currentLanguageID = BridaNix.HelperClasses.Languages.LanguageHelper.GetLanguageId(EvbeDex.Web.Localization.Translation.CurrentTranslation.UICultureName);

            // Brand and language checks run after paging, so a page can show fewer than ten rows.
            foreach (var n in NewsItems.Where(i => !i.IsDraft && (!i.IsPrivate || HelperClasses.UserHelper.PortalUser.IsLocalAgent) && DateTime.UtcNow >= i.EventDateUTC))
            {
                if (!n.DisplayInAllBrands && !NewsItemBrandEntity.GetAllForNewsItem(n.NewsItemID).Any(b => b.BrandID == CurrentBrandID))
                    continue;

                // A LanguageID of zero or less shows the item in every language.
                if (n.LanguageID > 0 && n.LanguageID != currentLanguageID)
                    continue;

                var row = new NewsResultRow(n);
                Controls.Add(row);
                row.RenderControl(writer);
            }

            writer.Write("</table>");
            // The pager goes into its own wrapper after the enclosing div is closed.
            if (TotalItems > HyperPager1.ItemsPerPage)
            {
                writer.Write("</div><div class='cPagerWrapper'>");
                HyperPager1.RenderControl(writer);
            }
        }
    }
}
