/*
 * Drop-down list of knowledge base categories for the current portal user, indented by depth,
 * whose first item has value "0" and AllCategoriesText. On init FillCategories takes a per-user
 * list, kept separately for ShowPrivate on or off, from the page cache, or builds it with
 * FillCache, which walks the category hierarchy depth first through FillCategoryRecursive. Each
 * cached item is then checked again against the category cache, privacy, view permission and the
 * current brand. A category is left out when neither it nor any descendant holds an article the
 * user can see. ClearCache clears the knowledge base caches and the two base cache keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.Common
{
    /// <summary>
    /// Summary description for KBCategoryList
    /// </summary>
    public class KBCategoryList : DropDownList
    {
        #region constants
        /// <summary>
        /// cache ID of categories so that we can clear it and rebuild when categories are edited.
        /// </summary>
        protected const string KBCategoryCacheID = "{E2EC9990-B56C-42be-9913-9A3F53727902}";

        /// <summary>
        /// Cache key prefix for lists built with ShowPrivate set; both prefixes get the portal user
        /// id appended.
        /// </summary>
        protected const string KBCategoryWithPrivateCacheID = "{90650BEB-4F57-48e8-90C5-7F41A00EBA70}";
        #endregion
        #region structs

        #region Nested type: CategoryItemInfo

        /// <summary>
        /// Serializable pair of category id, as text, and indented display text, stored as a list
        /// in the page cache.
        /// </summary>
        [Serializable]
        protected class CategoryItemInfo
        {
            public string ID;
            public string Text;
        }

        #endregion
        #endregion
        public KBCategoryList()
        {

            // AllCategoriesText starts empty, so the first item has blank text unless the property
            // is set.
            this.AllCategoriesText = "";
        }


        #region properties

        /// <summary>
        /// Whether private categories go into the cached list. The final list still shows private
        /// categories only to local agents.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        public bool ShowPrivate { get; set; }


        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Bindable(true)]
        public string AllCategoriesText { get; set; }

        #endregion

        #region events

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // View state is off, so FillCategories rebuilds the items on every request.
            this.EnableViewState = false;
            FillCategories();
        }
        #endregion
        #region methods


        /// <summary>
        /// Clears the shared knowledge base caches and removes the entries stored under the two
        /// base keys from the page cache.
        /// </summary>
        public static void ClearCache(Page p)
        {
            BridaNix.HelperClasses.Caching.KBCache.ClearAll();
            BridaNix.Data.Caching.KbCategoryCache.Clear();
            
            p.Cache.Remove(KBCategoryCacheID);
            p.Cache.Remove(KBCategoryWithPrivateCacheID);
        }

        protected void FillCategories()
        {
            // The cached list is built under the current user's permissions, so it is kept for
            // that user alone. Each item is checked again below for the current user.
            string cacheID = (this.ShowPrivate ? KBCategoryWithPrivateCacheID : KBCategoryCacheID) + UserHelper.PortalUser.UserID;

            // A missing entry, or one of another type, triggers FillCache, which also stores the
            // list it builds.
            List<CategoryItemInfo> ICateogires = this.Page.Cache[cacheID] as List<CategoryItemInfo> ?? this.FillCache(cacheID);

            this.Items.Clear();
            this.Items.Add(new ListItem(this.AllCategoriesText, "0"));

            int nCatID = 0;


            foreach (CategoryItemInfo info in ICateogires)
            {
                nCatID = 0;
                // Items whose id does not parse, or whose category is gone from the category
                // cache, are skipped.
                if (info != null && int.TryParse(info.ID, out nCatID))
                {
                    KbCategoryEntity cat = KbCategoryCache.Get(nCatID);
                    if (cat != null)
                    {
                        if (!cat.IsPrivate || UserHelper.PortalUser.IsLocalAgent)
                        {
                            if (UserHelper.PortalUser.HasPermission(BridaNix.Data.Enums.RolePageActionPermissionTypes.KbArticle_View,
                                cat.KbCategoryID))
                            {
                                var brand = BrandCache.GetCurrentBrandFromContext(this.Context);
                                // A category with a visible article in any descendant is kept even
                                // if it has none of its own. Otherwise it needs at least one
                                // non-deleted article for the current brand; non-agents count only
                                // articles that are neither private nor draft.
                                if (!ExistsInSubCategory(cat, brand))
                                {
                                    if ((from p in KbArticleEntity.GetAllByBrand(cat.KbCategoryID, false, brand.BrandID)
                                         where !p.IsDeleted && (UserHelper.PortalUser.IsLocalAgent || (!p.IsPrivate && !p.IsDraft))
                                         select p).Count() == 0)
                                    {
                                        continue;
                                    }
                                }
                                this.Items.Add(new ListItem(info.Text, info.ID));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true at the first descendant with a visible article for the brand, found
        /// directly or deeper. For A with child B (no articles) and grandchild C (one public
        /// article), B fails the count, the recursion into B finds C, and the result is true.
        /// </summary>
        private static bool ExistsInSubCategory(KbCategoryEntity cat, BrandEntity brand)
        {
            bool ret = false;
            foreach (var subCat in (from p in KbCategoryCache.GetAll()
                                    where p.KbCategoryID_Parent == cat.KbCategoryID
                                    select p))
            {
                if ((from p in KbArticleEntity.GetAllByBrand(subCat.KbCategoryID, false, brand.BrandID)
                     where !p.IsDeleted && (UserHelper.PortalUser.IsLocalAgent || (!p.IsPrivate && !p.IsDraft))
                     select p).Count() > 0)
                {
                    ret = true;
                    break;

                }
                if (!ret)
                {
                    ret = ExistsInSubCategory(subCat, brand);
                }

                
            }
            return ret;
        }

        /// <summary>
        /// Builds the indented list from the hierarchy roots, checking privacy and permission on
        /// each root before recursing, and stores it in the page cache under cacheID.
        /// </summary>
        protected List<CategoryItemInfo> FillCache(string cacheID)
        {
            List<CategoryItemInfo> ret = new List<CategoryItemInfo>();
            List<KBCategoryWithChildren> cats = KBCategoryWithChildren.GetHeirarchy();

            foreach (KBCategoryWithChildren cat in cats)
            {
                if (!cat.IsPrivate || this.ShowPrivate)
                {
                    if (BridaNix.MRS.HelperClasses.UserHelper.PortalUser.HasPermission(Data.Enums.RolePageActionPermissionTypes.KbArticle_View,
                        cat.KbCategoryID))
                        this.FillCategoryRecursive(cat, 0, ret);
                }
            }

            // Sliding 15-minute expiry: the entry stays cached as long as it is read at least once
            // every 15 minutes and the knowledge-base root key it depends on stays; ClearCache
            // replaces that key, and it expires within five minutes.
            this.Page.Cache.Insert(cacheID, ret, BridaNix.HelperClasses.Caching.KBCache.CacheDependencyToUse, System.Web.Caching.Cache.NoAbsoluteExpiration, new TimeSpan(0, 15, 0));

            return ret;
        }

        protected void FillCategoryRecursive(KBCategoryWithChildren cat, int level, List<CategoryItemInfo> infos)
        {
            if (cat.IsPrivate && !this.ShowPrivate)
                return;

            if (BridaNix.MRS.HelperClasses.UserHelper.PortalUser.HasPermission(Data.Enums.RolePageActionPermissionTypes.KbArticle_View,
                cat.KbCategoryID) == false)
                return;

            string strIndent = "";
            // Depth 0 gets no prefix; depth n gets '|' followed by n pairs of dashes. A space
            // always follows, so level 2 gives "|---- Name" and level 0 gives " Name".
            if (level > 0)
            {
                strIndent = "|";
                for (int i = 0; i < level; i++)
                    strIndent += "--";
            }

            infos.Add(new CategoryItemInfo()
            {
                Text = strIndent + " " + cat.CategoryName,
                ID = cat.KbCategoryID.ToString()
            });

            // Children are added right after their parent, giving depth-first order. A private or
            // unpermitted category returns early above, so its whole subtree is left out.
            foreach (KBCategoryWithChildren child in cat.Children)
                this.FillCategoryRecursive(child, level + 1, infos);
        }
        #endregion
    }
}
