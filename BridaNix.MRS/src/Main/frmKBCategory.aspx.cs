/*
 * Shows a knowledge base category. Page_Load resolves the category from the catID query value,
 * falling back to the root, and redirects users who lack view permission. It then builds
 * breadcrumbs, the paged article list and one popular-articles block per qualifying subcategory.
 * ExistsInSubCategory decides recursively whether a subcategory's descendants hold any visible
 * article for the current brand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvbeDex.Common;
using EvbeDex.MasterPages.V5;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using static BridaNix.Data.Strings;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Main.WebParts;

namespace BridaNix.MRS.Main
{
	public partial class frmKBCategory : CustomPage
	{
        public KbCategoryEntity Category;
        public int CategoryID;
        public int PageIndex;

		protected void Page_Load(object sender, System.EventArgs e)
        {
            CategoryID = GetQueryInt("catID");

            // A catID of 0 loads the root, and KBSearch1's parent category is not set in that case
            // or on any postback.
            if (CategoryID == 0)
            {
                Category = KBCategoryCache.GetRoot();
                CategoryID = Category.KbCategoryID;
            }
            else
            {
                Category = KbCategoryCache.Get(CategoryID);
                if (!IsPostBack)
                {
                    KBSearch1.ParentCategoryID = CategoryID;
                }
            }

            // The check runs after the lookup, so the root's ID is checked when catID was 0.
            // Response.Redirect ends the request here.
            if (!UserHelper.PortalUser.HasPermission(RolePageActionPermissionTypes.KbArticle_View, CategoryID))
            {
                Response.Redirect("~/Main/Default.aspx");
            }

            //Set the tooltip for RSS link button for new articles
            if (Master is CustomerEntry)
                (Master as CustomerEntry).SetRSSLink(WebPath.VirtualAppPath + "RSS.ashx?type=newestkbarticles&catid=" + CategoryID, BridaNix.Data.Strings.Main.frmKBCategory.RSSNameNewestArticles);

            EnableViewState = false;

            PageIndex = GetQueryInt("pi");

            UrlFactory.CheckKBCategoryPage(Category, PageIndex);

            // Do any breadcrumbStuff
            BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), WebPath.VirtualAppPath + "Main/Default.aspx");
            // A parent ID of 0 marks the root, whose knowledge base breadcrumb gets no link. Other
            // categories get a linked one plus their own category chain.
            if (Category.KbCategoryID_Parent == 0)
            {
                // Root category
                BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_KnowledgeBase"), "");
            }
            else
            {
                BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_KnowledgeBase"), UrlFactory.KBCategoryPage(null));
                BreadcrumbsPanel1.AddKBCategoryBreadcrumbs(CategoryID);
            }

            KBAllArticles1.ParentCategoryID = CategoryID;
            KBAllArticles1.PageNumber = PageIndex;
            KBAllArticles1.PagerNavigateQueryFormatString = UrlFactory.KBCategoryPageWithPagePlaceholder(Category);
            KBAllArticles1.PagerNavigateQueryFormatStringFirstPage = UrlFactory.KBCategoryPage(Category);

            Title = string.Format(BridaNix.Data.Strings.Main.frmKBCategory.Title, Category.CategoryName);

            List<KbCategoryEntity> subcats = new List<KbCategoryEntity>();

            KBCategoryCache.GetSubCategories(CategoryID, false, subcats);

            foreach (KbCategoryEntity c in subcats)
            {
                if (c.IsPrivate && !UserHelper.PortalUser.IsLocalAgent)
                    continue;
                else if (!UserHelper.PortalUser.HasPermission(RolePageActionPermissionTypes.KbArticle_View, c.KbCategoryID))
                    continue;

                BrandEntity brand = BrandCache.GetCurrentBrandFromContext(Context);
                // Descendants are checked first, and the subcategory's own articles are counted
                // only if none is found. An article counts when it is not deleted and the user is
                // a local agent or it is neither private nor draft. A subcategory with no such
                // article anywhere gets no block.
                if (ExistsInSubCategory(c, brand) == false)
                {
                    if (KbArticleEntity.GetAllByBrand(c.KbCategoryID, false, brand.BrandID).Where(p => !p.IsDeleted &&
                        (UserHelper.PortalUser.IsLocalAgent || (!p.IsPrivate && !p.IsDraft))).Count() == 0)
                        continue;
                }

                // Each qualifying subcategory gets a block of 3 popular articles from the last 90
                // days, including deeper categories, titled with a link to the subcategory.
                KBPopularArticles popularArticles = new KBPopularArticles();
                popularArticles.ParentCategoryID = c.KbCategoryID;
                popularArticles.DaysToInclude = 90;
                popularArticles.ItemsToShow = 3;
                popularArticles.IncludeSubCategories = true;
                popularArticles.ShowViews = true;
                popularArticles.ShowMoreArticlesLink = true;
                popularArticles.Title = string.Format("<a href='{0}' class='MainLink'>{1}</a>", UrlFactory.KBCategoryPage(KbCategoryCache.Get(c.KbCategoryID)), c.CategoryName);
                SubFolderArticlesPlaceholder.Controls.Add(popularArticles);
            }
        }

        /// <summary>
        /// Depth-first search over cat's direct children taken from KbCategoryCache.GetAll(),
        /// stopping at the first descendant with a visible article for the brand; cat's own
        /// articles are not checked. Example: A has child B with no visible articles and B has
        /// child C with one published article. B fails, the recursion into B finds C, and true is
        /// returned.
        /// </summary>
        private bool ExistsInSubCategory(KbCategoryEntity cat, BrandEntity brand)
        {
            bool exists = false;

            foreach (KbCategoryEntity subCat in KbCategoryCache.GetAll().Where(p => p.KbCategoryID_Parent == cat.KbCategoryID))
            {
                if (KbArticleEntity.GetAllByBrand(subCat.KbCategoryID, false, brand.BrandID).Where(p => !p.IsDeleted &&
                    (UserHelper.PortalUser.IsLocalAgent || (!p.IsPrivate && !p.IsDraft))).Count() > 0)
                {
                    exists = true;
                    break;
                }
                else
                {
                    exists = ExistsInSubCategory(subCat, brand);

                    if (exists)
                        break;
                }
            }

            return exists;
        }
	}
}
