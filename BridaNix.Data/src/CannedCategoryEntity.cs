/*
 * Adds tree operations to canned reply categories, which form a hierarchy through
 * CannedCategoryID_Parent, where 0 means no parent. Deleting a category can move its child
 * categories and replies up to its parent first. GetRoot finds the parentless category or creates
 * one. CannedCategoryEntityWithChildren copies every stored category into an in-memory tree,
 * ordered by name, that the caller can walk.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    [Serializable()]
    public class CannedCategoryEntity : CannedCategoryEntityBase
    {
        #region Custom Methods

        /// <summary>
        /// Gets all of a category's children one level down
        /// </summary>
        /// <returns>All child categories</returns>
        public List<CannedCategoryEntity> GetChildren()
        {
            // Returns only direct children. Since every row shares the same parent value, the
            // effective order is by CategoryName as the database collates it.
            return GetListFromQuery("select * from "+TableName+" where CannedCategoryID_Parent=@categoryid order by CannedCategoryID_Parent, CategoryName",
                                    new SqlParameter("@categoryid", CannedCategoryID));
        }

        /// <summary>
        /// Deletes a category and determines what to do with any child categories it has
        /// </summary>
        /// <param name="categoryId">The category to be deleted</param>
        /// <param name="deleteAction">What to do with any child categories</param>
        public static void DeleteCategory(Int32 categoryId, CategoryDeleteAction deleteAction)
        {
            // Only MoveChildrenToParent has a case here; any other action leaves the category and
            // its contents untouched.
            switch (deleteAction)
            {
                case CategoryDeleteAction.MoveChildrenToParent:
                    {
                        CannedCategoryEntity cat = Get(categoryId);
                        List<CannedCategoryEntity> children = cat.GetChildren();
                        foreach (CannedCategoryEntity child in children)
                        {
                            // Children take the deleted category's own parent, so they move one
                            // level up. If the deleted category was a root, this is 0 and Save
                            // writes NULL, which turns them into roots.
                            child.CannedCategoryID_Parent = cat.CannedCategoryID_Parent;
                            child.Save();
                        }
                        // Replies are moved to the parent before the delete so that no reply is
                        // left pointing at a category ID that no longer exists.
                        List<CannedReplyEntity> replies = CannedReplyEntity.GetByCannedCategoryID(categoryId);
                        foreach (CannedReplyEntity reply in replies)
                        {
                            reply.CannedCategoryID = cat.CannedCategoryID_Parent;
                            reply.Save();
                        }
                        // The delete runs last, after every child and reply has been saved with
                        // its new parent.
                        Delete(cat.CannedCategoryID);
                        break;
                    }
            }
        }

        /// <summary>
        /// Serializes root creation within this process so that concurrent GetRoot calls do not
        /// each insert a root.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// FillRow reads a NULL parent as 0, so the root is the first category with parent 0 in
        /// GetAll's unordered result. If none exists, a "Root Folder" category is created and
        /// returned.
        /// </summary>
        public static CannedCategoryEntity GetRoot()
        {
            CannedCategoryEntity entity;
            var entities = CannedCategoryEntity.GetAll();
            foreach (var categoryEntity in entities)
            {
                if (categoryEntity.CannedCategoryID_Parent == 0)
                {
                    return categoryEntity;
                }
            }
            // The scan is repeated inside the lock. A thread that waited here then finds the root
            // that the thread ahead of it just saved instead of inserting a second one.
            lock(locker)
            {
                foreach (var categoryEntity in CannedCategoryEntity.GetAll())
                {
                    if (categoryEntity.CannedCategoryID_Parent == 0)
                    {
                        return categoryEntity;
                    }
                }
                // The new entity has IsNewRow set, so Save inserts it and fills in its
                // CannedCategoryID. Its parent of 0 is stored as NULL.
                entity = new CannedCategoryEntity();
                entity.CategoryName = "Root Folder";
                entity.CannedCategoryID_Parent = 0;
                entity.Save();
            }
            return entity;
        }

        #endregion
    }

    /// <summary>
    /// A category together with its loaded child categories, built only by GetHierarchy through the
    /// private constructors.
    /// </summary>
    [Serializable]
    public class CannedCategoryEntityWithChildren : CannedCategoryEntity
    {
        private readonly List<CannedCategoryEntityWithChildren> _Children = new List<CannedCategoryEntityWithChildren>();
        private CannedCategoryEntityWithChildren()
        {
        }
        /// <summary>
        /// Copies only the three column values. The copy is not filled from a reader, so its
        /// IsNewRow stays true and the setters leave its change flags set.
        /// </summary>
        private CannedCategoryEntityWithChildren(CannedCategoryEntity cat)
            : this()
        {
            CannedCategoryID = cat.CannedCategoryID;
            CannedCategoryID_Parent = cat.CannedCategoryID_Parent;
            CategoryName = cat.CategoryName;
        }

        public List<CannedCategoryEntityWithChildren> Children
        {
            get { return _Children; }
        }

        /// <summary>
        /// Builds the category forest in passes. Each pass places every unplaced category that is a
        /// root or whose parent is already placed. Passes repeat until none are left, or until a
        /// pass places nothing. Example with names sorted A(id 1, root), B(id 2, parent 3), C(id 3,
        /// parent 1): pass one puts A at the top and C under A, but skips B because category 3 is
        /// not yet placed. Pass two puts B under C.
        /// </summary>
        public static List<CannedCategoryEntityWithChildren> GetHierarchy()
        {
            List<CannedCategoryEntityWithChildren> tree = new List<CannedCategoryEntityWithChildren>();
            Dictionary<Int32, CannedCategoryEntityWithChildren> dictionary = new Dictionary<Int32, CannedCategoryEntityWithChildren>();
            List<CannedCategoryEntity> cats = new List<CannedCategoryEntity>(GetAll());
            // Sorting by name once means siblings placed in the same pass are appended in name
            // order. A sibling placed in a later pass goes after those.
            cats.Sort(new CannedCategoryEntityComparer());

            bool success = false;
            // success becomes false when some category's parent has not been placed yet. nextFound
            // becomes false when the pass placed at least one category.
            while (!success)
            {
                success = true;
                bool nextFound = true;

                foreach (var cat in cats)
                {
                    // A fresh wrapper is made for every category on every pass; wrappers for
                    // categories already in the dictionary are simply discarded.
                    CannedCategoryEntityWithChildren item = new CannedCategoryEntityWithChildren(cat);
                    if (!dictionary.ContainsKey(item.CannedCategoryID))
                    {
                        if (item.CannedCategoryID_Parent == 0)
                        {
                            nextFound = false;
                            tree.Add(item);
                            dictionary[item.CannedCategoryID] = item;
                        }
                        else
                        {
                            if (!dictionary.ContainsKey(item.CannedCategoryID_Parent))
                            {
                                // The parent may still appear later in this pass or in a later
                                // one. It may also never be placed, when it does not exist or the
                                // parents form a loop.
                                success = false;
                            }
                            else
                            {
                                nextFound = false;
                                CannedCategoryEntityWithChildren parent = dictionary[item.CannedCategoryID_Parent];
                                parent.Children.Add(item);
                                dictionary[item.CannedCategoryID] = item;
                            }
                        }
                    }
                }

                // A pass that placed nothing while categories remain means those parents can never
                // be resolved. Every remaining category is then added as a top-level entry and the
                // loop ends. For example, a category whose parent 99 does not exist ends up at the
                // top level.
                if (nextFound && !success)
                {
                    success = true;
                    foreach (CannedCategoryEntity cat in cats)
                    {
                        CannedCategoryEntityWithChildren item = new CannedCategoryEntityWithChildren(cat);
                        if (!dictionary.ContainsKey(item.CannedCategoryID))
                        {
                            tree.Add(item);
                            dictionary[item.CannedCategoryID] = item;
                        }
                    }
                }
            }

            return tree;
        }

        #region Nested type: CannedCategoryEntityComparer

        /// <summary>
        /// Orders categories by CategoryName using the current culture, ignoring case.
        /// </summary>
        private class CannedCategoryEntityComparer : IComparer<CannedCategoryEntity>
        {
            #region IComparer<CannedCategoryEntity> Members

            Int32 IComparer<CannedCategoryEntity>.Compare(CannedCategoryEntity x, CannedCategoryEntity y)
            {
                return String.Compare(x.CategoryName, y.CategoryName, StringComparison.CurrentCultureIgnoreCase);
            }

            #endregion
        }

        #endregion
    }
}
