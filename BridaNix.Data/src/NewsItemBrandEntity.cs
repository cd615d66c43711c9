/*
 * Keeps a news item's brand links in the link table. It can replace the item's whole set of links,
 * read the links back, or move one link from a source brand to a target brand. Each method builds
 * its SQL around TableName and runs it through DataLayerShortcut or the base-class helpers.
 */
using System;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Common;
using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// The NewsItemBrand entity class which is used to represent entities in the NewsItemsBrands table.
	/// </summary>
	[Serializable]
	public class NewsItemBrandEntity:NewsItemBrandEntityBase
	{
		public static void SaveNewMappingsForNewsItem(NewsItemEntity newsItem, List<int> checkedItemIds)
		{
			// Deleting every existing link first means brands missing from the list lose their
			// link, and an empty list leaves the news item with none.
			string qry = string.Format("delete from {0} where NewsItemID = @niid", TableName);
			DataLayerShortcut.ExecuteNonQuery(qry, new SqlParameter("@niid", newsItem.NewsItemID));

			foreach (var id in checkedItemIds)
			{
				var nib = new NewsItemBrandEntity
				{
					NewsItemID = newsItem.NewsItemID,
					BrandID = id
				};
				// A freshly built entity counts as a new row, so Save inserts it.
				nib.Save();
			}
		}

		public static List<NewsItemBrandEntity> GetAllForNewsItem(int newsItemId)
		{
			string qry = string.Format(@"select nib.* from {0} nib
							where nib.NewsItemID = @niid", TableName);

            return GetListFromQuery(qry,
                            new SqlParameter("@niid", newsItemId));
		}

		public static void UpdateMappingsToBrand(int newsItemID, int brandId, int sourceBrandId)
		{
			string qry = string.Format(@"select count(*) from {0} where brandId = @brandId and newsitemid = @newsitemid", TableName);
			int mappingC = DataLayerShortcut.ExecuteScalar(qry, 
				new SqlParameter("@brandId", brandId),
                new SqlParameter("@newsitemid", newsItemID));

			// When the target link already exists, nothing changes and the source link stays as it
			// was.
			if (mappingC == 0)
			{
				string q = string.Format("Update {0} set BrandID = @brandId where NewsItemID = @newsItemId and BrandID = @srcBrandID", TableName);
				DataLayerShortcut.ExecuteNonQuery(q, 
					new SqlParameter("@brandId", brandId), 
					new SqlParameter("@newsItemId", newsItemID),
					new SqlParameter("@srcbrandid", sourceBrandId));
			}
		}
	}
}
