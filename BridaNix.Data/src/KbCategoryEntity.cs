/*
 * Knowledge-base category entity with tree helpers. KBCategoryWithChildren.GetHeirarchy builds a
 * tree from the cached flat category list, and CombineChildrenCountsToParent rolls per-category
 * counts up that tree. DeleteCategory and EnsureDefaultExists write through the base class's Save
 * and Delete, then clear KbCategoryCache so the next GetHeirarchy call sees the change.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BridaNix.Data.Caching;

namespace BridaNix.Data
{
    [Serializable]
    public class KbCategoryEntity : KbCategoryEntityBase
    {

        /// <summary>
        /// Walks the tree post-order: each child is totalled before its parent, so a parent adds
        /// its children's subtree sums, not just their direct counts. Example with tree 1→2→3 and
        /// counts {1:0, 2:1, 3:4}: node 3 stays 4, node 2 becomes 1+4=5, node 1 becomes 0+5=5. A
        /// category missing from counts is treated as 0 and written back, so every node in the tree
        /// ends up with a key.
        /// </summary>
        public static void CombineChildrenCountsToParent(KBCategoryWithChildren rootitem, Dictionary<int, int> counts)
        {
            int childCounts = 0;
            if (rootitem.Children != null)
            {
                int curCount;
                foreach (KBCategoryWithChildren child in rootitem.Children)
                {
                    CombineChildrenCountsToParent(child, counts);
                    if (counts.TryGetValue(child.KbCategoryID, out curCount))
                        childCounts += curCount;
                }
            }

            int i;
            counts.TryGetValue(rootitem.KbCategoryID, out i);
            i += childCounts;
            counts[rootitem.KbCategoryID] = i;
        }

        /// <summary>
        /// Retrieves all of the kb categories sorted by name in ascending order
        /// </summary>
        /// <returns></returns>
        public new static List<KbCategoryEntity> GetAll()
        {
            // Sorts by parent id, then by name, so siblings are grouped together and alphabetical
            // within each group.
            return KbCategoryEntityBase.GetAll("KbCategoryID_Parent, CategoryName");
        }

        /// <summary>
        /// Gets list of children sorted by name
        /// </summary>
        /// <returns></returns>
        public List<KbCategoryEntity> GetChildren()
        {
            return GetListFromQuery("select * from " + TableName + " where KbCategoryID_Parent=@categoryid order by KbCategoryID_Parent, CategoryName", new SqlParameter("@categoryid", this.KbCategoryID));
        }

        public enum DeleteAction
        {
            MoveChildrenToParent = 0
        }

        /// <summary>
        /// Deletes a KbCategory
        /// </summary>
        /// <param name="categoryID"></param>
        /// <param name="deleteAction"></param>
        public static void DeleteCategory(int categoryID, DeleteAction deleteAction)
        {
            // Order matters here: children and articles move to the deleted category's parent
            // before the row itself is removed, and the cache is cleared last.
            if (deleteAction == DeleteAction.MoveChildrenToParent)
            {
                KbCategoryEntity deleteCat = KbCategoryEntity.Get(categoryID);
                foreach (KbCategoryEntity cat in deleteCat.GetChildren())
                {
                    cat.KbCategoryID_Parent = deleteCat.KbCategoryID_Parent;
                    cat.Save();
                }

                // Articles are reassigned in one statement; a top-level category has parent 0, so
                // its articles get category id 0.
                DataLayerShortcut.ExecuteNonQuery("update " + KbArticleEntity.TableName + " set KbCategoryID = @catid where KbCategoryID = @oldcatid", new SqlParameter("@oldcatid", deleteCat.KbCategoryID), new SqlParameter("@catid", deleteCat.KbCategoryID_Parent));

                KbCategoryEntity.Delete(deleteCat.KbCategoryID);

                KbCategoryCache.Clear();
            }
        }

        /// <summary>
        /// Each call inserts a new public category named "Root Folder" with parent 0, which Save
        /// stores as NULL, and returns it with its new id; no lookup for an existing row is made.
        /// </summary>
        public static KbCategoryEntity EnsureDefaultExists()
        {
            KbCategoryEntity rContainer = new KbCategoryEntity();
            rContainer.CategoryName = "Root Folder";
            rContainer.IsPrivate = false;
            rContainer.Save();
            KbCategoryCache.Clear();
            return rContainer;
        }

    }

    /// <summary>
    /// KB Category with child categories that have recursive children.  The IsVisible property
    /// should be used when creating lists from this set to be sure that only the active KBCategories
    /// are displayed
    /// </summary>
    [Serializable]
    public class KBCategoryWithChildren : KbCategoryEntity
    {
        public List<KBCategoryWithChildren> Children = new List<KBCategoryWithChildren>();

        private KBCategoryWithChildren() { }
        /// <summary>
        /// Copies the four column values only; Children starts empty.
        /// </summary>
        private KBCategoryWithChildren(KbCategoryEntity cat)
        {
            this.KbCategoryID = cat.KbCategoryID;
            this.KbCategoryID_Parent = cat.KbCategoryID_Parent;
            this.CategoryName = cat.CategoryName;
            this.IsPrivate = cat.IsPrivate;
        }

        /// <summary>
        /// Builds the tree in repeated passes over the flat list, because a child may come before
        /// its parent. Each pass places roots (parent 0) and any category whose parent is already
        /// placed, and defers the rest. Example with list [C→B, B→A, A root]: pass 1 places A, pass
        /// 2 places B under A, pass 3 places C under B.
        /// </summary>
        public static List<KBCategoryWithChildren> GetHeirarchy()
        {
            List<KBCategoryWithChildren> toReturn = new List<KBCategoryWithChildren>();
            Dictionary<int, KBCategoryWithChildren> visitedCats = new Dictionary<int, KBCategoryWithChildren>();
            List<KbCategoryEntity> cats = KbCategoryCache.GetAll();

            bool done = false;
            while (!done)
            {
                done = true;

                // Reset at the start of each pass and set to false as soon as this pass places
                // anything, so it marks a pass that made no progress.
                bool wroteOut = true;
                foreach (KbCategoryEntity cat in cats)
                {
                    KBCategoryWithChildren curCat = new KBCategoryWithChildren(cat);
                    if (visitedCats.ContainsKey(curCat.KbCategoryID))
                        continue;

                    // Add to root
                    if (curCat.KbCategoryID_Parent == 0)
                    {
                        wroteOut = false;
                        toReturn.Add(curCat);
                        visitedCats[curCat.KbCategoryID] = curCat;
                        continue;
                    }

                    // Return later
                    if (!visitedCats.ContainsKey(curCat.KbCategoryID_Parent))
                    {
                        // The parent is not placed yet, which forces another pass.
                        done = false;
                        continue;
                    }

                    // add into parent's children
                    wroteOut = false;
                    visitedCats[curCat.KbCategoryID_Parent].Children.Add(curCat);
                    visitedCats[curCat.KbCategoryID] = curCat;
                }

                // A pass that placed nothing but still deferred items cannot progress, because a
                // parent is missing from the list or the parents form a cycle. The leftovers are
                // added at top level and the loop ends.
                if (wroteOut && !done)
                {
                    done = true;
                    foreach (KbCategoryEntity cat in cats)
                    {
                        KBCategoryWithChildren curCat = new KBCategoryWithChildren(cat);
                        if (visitedCats.ContainsKey(curCat.KbCategoryID))
                            continue;
                        toReturn.Add(curCat);
                        visitedCats[curCat.KbCategoryID] = curCat;
                    }
                }
            }

            return toReturn;
        }
    }
}
