using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Data.SqlClient;


namespace BridaNix.Data
{
    /// <summary>
    /// Object to connect KB Articles together when using Kb Article translations
    /// </summary>
    public class KbArticleTranslationEntity : KbArticleTranslationEntityBase
    {
        /// <summary>
        ///     Removes any KbArticleTranslations related to this KbArticle that the KbArticle is parent of (primary)
        /// </summary>
        public static void DeleteChildren(int KbArticleID)
        {
            // This deletes only the links where the article is the primary. Links where it is the
            // secondary are kept.
            DataLayerShortcut.ExecuteNonQuery("delete from " + KbArticleTranslationEntity.TableName + " where KbArticleID_Primary=@id",
                                              new SqlParameter("@id", KbArticleID)
                );
        }

        /// <summary>
        /// Removes any KbArticleTranslations that reference the KbArticle id
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void Detach(int KbArticleID)
        {
            // This removes every link the article is part of, as either primary or secondary.
            DataLayerShortcut.ExecuteNonQuery("delete from " + KbArticleTranslationEntity.TableName + " where KbArticleID_Primary=@id or  KbArticleID_Secondary=@id",
                                              new SqlParameter("@id", KbArticleID)
                );
        }

        /// <summary>
        /// Retrieves a list of KbArticleIDs that are linked as a child to the input KbArticleID
        /// </summary>
        public static List<int> GetChildrenIDs(int KbArticleID)
        {
            List<KbArticleTranslationEntity> ret = KbArticleTranslationEntity.GetListFromQuery("select * from " + KbArticleTranslationEntity.TableName + " where KbArticleID_Primary=@id",
                                              new SqlParameter("@id", KbArticleID)
                );
            // Distinct collapses duplicate links to the same child, so each child ID appears once.
            IEnumerable<int> values = (ret.Select(r => r.KbArticleID_Secondary).Distinct());
            return values.ToList();
        }

        /// <summary>
        /// Returns the parent KbArticleID for this id, or null if this KbArticle is not linked to another as a child.
        /// </summary>
        public static int? GetParent(int KbArticleID)
        {
            List<KbArticleTranslationEntity> ret = KbArticleTranslationEntity.GetListFromQuery("select * from " + KbArticleTranslationEntity.TableName + " where KbArticleID_Secondary=@id",
                                              new SqlParameter("@id", KbArticleID)
                );
            // Only the first matching link is used. With several parents, the one returned depends
            // on row order.
            if (ret == null || ret.Count == 0)
                return null;
            else
                return ret[0].KbArticleID_Primary;
        }

        /// <summary>
        /// Returns true if this KbArticleID can have children, false if this KbArticle is considered a child already.
        /// </summary>
        public static bool CanHaveChildren(int KbArticleID)
        {
            // An article that is already a child, meaning it is secondary in some link, cannot
            // take children of its own.
            return GetParent(KbArticleID) == null;
        }

        /// <summary>
        /// Retrieves a list of KbArticle objects that are linked as a child to the input KbArticleID
        /// </summary>
        public static List<KbArticleEntity> GetChildren(int KbArticleID)
        {
            string query = "select kb.* from " + KbArticleEntity.TableName + " kb inner join " + KbArticleTranslationEntity.TableName + 
                    " t on kb.KbArticleID = t.KbArticleID_Secondary " +
                    " where t.KbArticleID_Primary=@id " + 
                    " order by kb.Subject";
            return KbArticleEntity.GetListFromQuery(query,
                                              new SqlParameter("@id", KbArticleID)
                );
        }

        /// <summary>
        /// Retrieves all KbArticles related to the input. Either the parent and all its children, 
        /// or this article the parent and all its children. 
        /// </summary>
        public static List<KbArticleEntity> GetAllRelated(int KbArticleID, bool excludeSelf)
        {
            // For a child this resolves to its parent. Otherwise the article is treated as the
            // parent itself.
            int? parentID = GetParent(KbArticleID);
            int kbParentID = parentID ?? KbArticleID;

            List<KbArticleEntity> articles = GetChildren(kbParentID);
            // KbArticleEntity.Get may return null for an ID with no article, and that null is
            // not added to the list.
            KbArticleEntity parentArticle = KbArticleEntity.Get(kbParentID);
            if (parentArticle != null)
                articles.Add(parentArticle);
            //Filter out this kb id if requested - OrderBy Subject
            var toReturn = (from r in articles
                    where !excludeSelf || r.KbArticleID != KbArticleID
                    orderby r.Subject
                    select r);
            return toReturn.ToList();
        }
    }
}
