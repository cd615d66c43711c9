/*
 * Manages translation links between news items, stored as rows that pair a primary item with a
 * secondary one. Each query works directly on the link table by item ID: an item's children are
 * the secondaries of rows where it is primary, and its parent is the primary of a row naming it as
 * secondary. CanHaveChildren and GetAllRelated build on GetParent and GetChildren, so a group is
 * one primary plus its direct secondaries.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Serialization;
using BridaNix.Data.Interfaces;
using System.ComponentModel.Design;

namespace BridaNix.Data
{
    // __LLBLGENPRO_USER_CODE_REGION_START AdditionalNamespaces
    // __LLBLGENPRO_USER_CODE_REGION_END
    /// <summary>Entity class which represents the entity 'NewsItemTranslation'.<br/><br/></summary>
    public class NewsItemTranslationEntity : NewsItemTranslationEntityBase
	{
		// __LLBLGENPRO_USER_CODE_REGION_START PrivateMembers
		// __LLBLGENPRO_USER_CODE_REGION_END

		/// <summary> Initializes a new instance of the <see cref="NewsItemTranslationEntity"/> class.</summary>
		/// <remarks>For framework usage.</remarks>
		public NewsItemTranslationEntity():base()
		{
			// __LLBLGENPRO_USER_CODE_REGION_START DefaultConstructor
			// __LLBLGENPRO_USER_CODE_REGION_END
		}
		
		// __LLBLGENPRO_USER_CODE_REGION_START CustomMethods
		
		// __LLBLGENPRO_USER_CODE_REGION_END	

		#region Included Code

        public static void DeleteChildren(int NewsItemID)
		{
			// Removes only the links in which this item is the primary, leaving any link to its
			// own parent.
			DataLayerShortcut.ExecuteNonQuery("delete from " + NewsItemTranslationEntityBase.TableName + " where NewsItemID_Primary=@id", new SqlParameter("@id",NewsItemID));
		}
		public static void Detach(int NewsItemID)
		{
			// Removes every link naming this item on either side, cutting it off from both its
			// parent and its children.
			DataLayerShortcut.ExecuteNonQuery("delete from " + NewsItemTranslationEntityBase.TableName + " where NewsItemID_Primary=@id or  NewsItemID_Secondary=@id", new SqlParameter("@id",NewsItemID));
		}
		public static List<int> GetChildrenIDs(int NewsItemID)
		{
			List<NewsItemTranslationEntity> items = NewsItemTranslationEntityBase.GetListFromQuery("select * from " + NewsItemTranslationEntityBase.TableName + " where NewsItemID_Primary=@id", new SqlParameter("@id",NewsItemID));
			// Distinct keeps each child ID once even if several link rows name the same pair.
			var distinctList = from r in items
					select r.NewsItemID_Secondary;
			return distinctList.Distinct().ToList();
		}
		public static int? GetParent(int NewsItemID)
		{
			List<NewsItemTranslationEntity> items = NewsItemTranslationEntityBase.GetListFromQuery("select * from " + NewsItemTranslationEntityBase.TableName + " where NewsItemID_Secondary=@id", new SqlParameter("@id",NewsItemID));
			// Returns null when the item has no parent; if several rows name it as secondary, the
			// first row returned wins.
			if(items == null || items.Count == 0) return null;
			return items[0].NewsItemID_Primary;
		}
		/// <summary>
		/// Only an item that is not itself a child may take children, which keeps groups one level
		/// deep.
		/// </summary>
		public static bool CanHaveChildren(int NewsItemID)
		{
			return GetParent(NewsItemID) == null;
		}
		public static List<NewsItemEntity> GetChildren(int NewsItemID)
		{
				string sql = "select n.* from " + NewsItemEntity.TableName + " n inner join " + NewsItemTranslationEntity.TableName + " t on n.NewsItemID = t.NewsItemID_Secondary " ;
				sql += " where t.NewsItemID_Primary=@id " ;
				sql += " order by n.Subject";
				return NewsItemEntity.GetListFromQuery(sql, new SqlParameter("@id",NewsItemID));
		}		
		public static List<NewsItemEntity> GetAllRelated(int NewsItemID, bool excludeSelf)
		{
			// A child resolves to its parent, so calling this for any member of a group yields the
			// same group. Example: item 7 has parent 3, and 3's children are 7 and 9. The list is
			// 7, 9 plus 3, and with excludeSelf it becomes 3 and 9, ordered by Subject.
			int parentID = GetParent(NewsItemID) ?? NewsItemID;
			List<NewsItemEntity> list = GetChildren(parentID);
			// A parent row that cannot be loaded is not added to the list.
			NewsItemEntity parentItem = NewsItemEntity.Get(parentID);
			if (parentItem != null)
				list.Add(parentItem);

			var orderedList = 
				from r in list
				where !excludeSelf || r.NewsItemID != NewsItemID
				orderby r.Subject
				select r;

			return orderedList.ToList();
		}

		#endregion
	}
}
