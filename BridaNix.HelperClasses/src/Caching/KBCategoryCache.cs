using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;

using EvbeDex.Web;

using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Caching
{
	/// <summary>
	/// Handles operations pertaining to knowledge base categories in the site.
	/// NOTE:  Unlike most generated entity classes, this one uses a static locker for the entire class
	/// </summary>
	public class KBCategoryCache
	{
		/// <summary>
		/// Serializes root-folder creation so concurrent callers cannot each save a root.
		/// </summary>
		private static readonly object locker = new object();

        /// <summary>
        /// Gets the fully traversed path (separated by the given separator) of this category.
        /// </summary>
        /// <param name="CategoryID">A KB category ID</param>
        /// <returns>A path</returns>
        public static string GetFullCategoryPathName(int CategoryID, string separator)
        {
            // Walks up from the category to the root, prepending translated names, and leaves out
            // the root itself. For example, Root > Hardware > Printers with separator " / " gives
            // "Hardware / Printers". Names that translate to nothing are skipped.
            int kbId = CategoryID;
            StringBuilder searchPath = new StringBuilder();
            int rootId = GetRoot().KbCategoryID;
            while (kbId != rootId && kbId != 0)
            {
                KbCategoryEntity e = KbCategoryCache.Get(kbId);
                if (e == null) // Corrupt data - couldn't trace a path to a root folder
                    break;
                string catName = e.CategoryName;
                string translatedName = BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation(catName);
                if (translatedName.HasValue())
                {
                    if(searchPath.Length > 0)
                        searchPath.Insert(0, separator);
                    searchPath.Insert(0, translatedName);
                }
                kbId = e.KbCategoryID_Parent;
            }
            // Passing the root ID or 0, or having only untranslatable names, yields
            // GlobalStrings.Root.
            if (searchPath.Length == 0)
                searchPath.Append(GlobalStrings.Root);
            
            
            return searchPath.ToString();
        }

		/// <summary>
		/// Appends to results without clearing it, depth-first when recursing. Each level rescans
		/// every cached category.
		/// </summary>
		public static void GetSubCategories(int parentCatID, bool recurse, List<KbCategoryEntity> results)
		{
			foreach (var c in KbCategoryCache.GetAll())
			{
				if (c.KbCategoryID_Parent == parentCatID)
				{
					results.Add(c);
					if (recurse)
						GetSubCategories(c.KbCategoryID, true, results);
				}
			}
		}

        /// <summary>
        /// Gets a comma separated list of the searchable category IDs the current user may view
        /// </summary>
        /// <param name="catIDRoot">The category to search under</param>
        /// <param name="includePrivate">Whether private categories are included</param>
        public static string GetSearchableCategoryIDString(int catIDRoot, bool includePrivate)
        {
            List<int> categoryIDs = GetSearchableCategoryIDs(catIDRoot, includePrivate);
            // Signed-in users are checked against their own permissions; anonymous visitors
            // against the Everyone role.
            var catIDStrings = from s in categoryIDs
                               where
                               ((UserHelper.CurrentUser != null) ? UserHelper.CurrentUser.HasPermission(RolePageActionPermissionTypes.KbArticle_View, s) : Security.EffectiveRolePermissions.HasKBPermission(RoleEntity.Role_Everyone, RolePageActionPermissionTypes.KbArticle_View, s))
                               orderby s
                               select s.ToString();

            string strIDs = string.Join(",", catIDStrings.ToArray());

            // Never returns an empty string, so callers placing it in an SQL IN list always get at
            // least one value.
            if (strIDs.Length == 0)
                strIDs = "-1";
            return strIDs;
        }

        /// <summary>
        /// A catIDRoot of 0 selects every category, and the root category itself is included
        /// because IsUnder treats a category as under itself.
        /// </summary>
        public static List<int> GetSearchableCategoryIDs(int catIDRoot, bool includePrivate)
        {
            var cats = KbCategoryCache.GetAll();
            List<int> catIDs = new List<int>();
            foreach (var c in cats)
            {
                if (!IsPrivateOrParentPrivate(c.KbCategoryID) || includePrivate)
                {
                    if (IsUnder(c.KbCategoryID, catIDRoot))
                        catIDs.Add(c.KbCategoryID);
                }
            }
            return catIDs;
        }

        /// <summary>
        /// A category counts as private if it or any ancestor is private. The walk stops at ID 0,
        /// at a category missing from the cache, or at a root that is its own parent.
        /// </summary>
        public static bool IsPrivateOrParentPrivate(int catID)
        {
            bool isPrivate = false;
            int parentID = catID;
            while (parentID != 0 && !isPrivate)
            {
                var c = KbCategoryCache.Get(parentID);
                if (c == null)
                {
                    parentID = 0;
                    continue;
                }
                if (c.IsPrivate)
                    isPrivate = true;
                else
                    parentID = c.KbCategoryID_Parent == c.KbCategoryID ? 0 : c.KbCategoryID_Parent; //Check for root cat referencing itself
            }

            return isPrivate;
        }


        /// <summary>
        /// Checks if this category ID is a descendent of the specified parent category ID
        /// </summary>
        /// <param name="catID">The category to check</param>
        /// <param name="parentCatID">The parent category ID to check</param>
        /// <returns></returns>
        public static bool IsUnder(int catID, int parentCatID)
        {
            if (parentCatID == 0)
            {
                return true;
            }

            int id = catID;
            while (id != 0)
            {
                if (id == parentCatID)
                    return true;
                var c = KbCategoryCache.Get(id);
                if (c == null)
                {
                    id = 0;
                }
                else
                    id = c.KbCategoryID_Parent == c.KbCategoryID ? 0 : c.KbCategoryID_Parent; //Check for root cat referencing itself
            }
            return false;
        }

		/// <summary>
		/// The first scan runs without the lock because reads may overlap. The scan is repeated
		/// under the lock so that only one thread creates the root. The root is the first category
		/// whose parent is 0, and any exception here returns null.
		/// </summary>
		public static KbCategoryEntity GetRoot()
		{
			try
			{
				KbCategoryEntity ret;
				// Do an initial check before going deeper, which is ok due to concurrency of reads
				foreach (var e in KbCategoryCache.GetAll())
				{
					if (e.KbCategoryID_Parent == 0)
						return e;
				}
				// Root category not yet in the db - now we have to be worried about concurrency and lock
				lock (locker)
				{
					foreach (var e in KbCategoryCache.GetAll())
					{
						if (e.KbCategoryID_Parent == 0)
							return e;
					}

					ret = new KbCategoryEntity();
					ret.CategoryName = "Root Folder";
					ret.IsPrivate = false;
					ret.KbCategoryID_Parent = 0;
					ret.Save();

					// Some of our tree structures are entity populated - like kb article count by category - so clear those too
					KBCache.ClearAll();
					KbCategoryCache.Clear();

					return ret;
				}
			}
			catch { }
			return null;
		}

		/// <summary>
		/// A null parent means the root. A category that fails the check hides its whole subtree,
		/// even descendants that would pass on their own.
		/// </summary>
		public static List<int> GetVisibleCategories(int? parentKbCategory, bool recurse)
		{
			var roleIds = UserHelper.PortalUser.UserRoleIDs;
			List<int> cats = new List<int>();

			if (parentKbCategory == null)
				parentKbCategory = GetRoot().KbCategoryID;

			GetVisibleCategories_Recurse(cats, roleIds, (int)parentKbCategory);

			return cats;
		}

		private static void GetVisibleCategories_Recurse(List<int> cats, int[] roles, int categoryID)
		{
			bool allowed = IsKbCategoryAllowed(roles, categoryID);
			if (allowed)
			{
				cats.Add(categoryID);

				var subCats = new List<KbCategoryEntity>();
				GetSubCategories(categoryID, false, subCats);
				foreach (var c in subCats)
				{
					GetVisibleCategories_Recurse(cats, roles, c.KbCategoryID);
				}
			}
		}

		private static bool IsKbCategoryAllowed(int[] roles, int kbCategoryID)
		{
			// Entirely private categories are only viewable by local agents
			var c = KbCategoryCache.Get(kbCategoryID);
			// Local agents bypass the private flag. Everyone else also needs at least one role
			// with view permission on the category.
			if (!UserHelper.PortalUser.IsLocalAgent && c.IsPrivate == true)
				return false;
            foreach(int i in roles)
            {
                if(Security.EffectiveRolePermissions.HasKBPermission(i, RolePageActionPermissionTypes.KbArticle_View, kbCategoryID))
                    return true;
            }
			return false;
		}

		/// <summary>
		/// Maps category ID to article count; categories with no matching articles have no key. An
		/// article counts for BrandID if it is linked to that brand or shown in all brands.
		/// Excluding private articles also drops drafts and private categories.
		/// </summary>
		public static Dictionary<int, int> ArticleCountsByCategory(bool includePrivateArticles, bool countSubsInParent, int BrandID)
		{
			Dictionary<int, int> counts = new Dictionary<int, int>();

			string sqlQuery = "select C.KbCategoryID, count(*) as n from " + KbCategoryEntity.TableName + " C inner join " + KbArticleEntity.TableName + " A on C.KbCategoryID = A.KbCategoryID " +
				"where A.IsDeleted = 0 {0} {1} and ({2} in (select BrandID from " + KbArticleBrandEntity.TableName + " AB where A.KbArticleID = AB.KbArticleID) or A.DisplayInAllBrands = 1) group by C.KbCategoryID";
			string query = string.Format(sqlQuery, includePrivateArticles ? "" : " and A.IsDraft = 0 and A.IsPrivate = 0 and C.IsPrivate = 0 ",
				" and C.KbCategoryID in (" + GetSearchableCategoryIDString(0, includePrivateArticles) + ")", BrandID.ToString());
			Data.SpecialQueries.QueryRunner.ExecuteReader(new Data.SpecialQueries.QueryRunner.readerLoopDelegate(ArticleCountsByCategoryRowHandler), counts, query);

			if (countSubsInParent)
			{
				// This version of GetHeirarchy on the server is only to get the ID's.  Every call a variable is used, it just goes to the cache anyway to
				// get all of its' data.
				var heirarchy = KBCategoryWithChildren.GetHeirarchy();
				foreach (KBCategoryWithChildren cat in heirarchy)
					KbCategoryEntity.CombineChildrenCountsToParent(cat, counts);
			}

			return counts;
		}

		internal static void ArticleCountsByCategoryRowHandler(System.Data.IDataReader reader, object otherdata)
		{
			Dictionary<int, int> counts = otherdata as Dictionary<int, int>;
			int catid = reader.ReadInt32("KbCategoryID", 0);
			int n = reader.ReadInt32("n", 0);
			// The grouped query returns one row per category, so each key is written only once.
			counts[catid] = n;
		}
	}
}
