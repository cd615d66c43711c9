/*
 * Maintains the rows linking KbArticle ids to brand ids: it replaces an article's whole set of
 * brand links, reads them back, or moves one link to another brand. The SQL runs either through
 * DataLayerShortcut or through the base-class Save and list helpers, always against TableName.
 */
using System;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;

namespace BridaNix.Data 
{
	[System.Serializable()]
	public class KbArticleBrandEntity : KbArticleBrandEntityBase
	{
		public static void SaveNewMappingsForKBArticle(KbArticleEntity kbArticle, List<int> checkedItemIds)
		{
			// Every existing mapping for the article is deleted first, so afterwards the table
			// holds only the ids in checkedItemIds; an empty list leaves the article with no
			// brands at all.
			string query = string.Format("delete from {0} where KbArticleID = @kbaid", TableName);
			DataLayerShortcut.ExecuteNonQuery(query,
				new SqlParameter("@kbaid", kbArticle.KbArticleID));

			foreach (int itemID in checkedItemIds)
			{
				// A new entity starts with IsNewRow true, so Save performs an insert, not an
				// update.
				KbArticleBrandEntity newMapping = new KbArticleBrandEntity {KbArticleID = kbArticle.KbArticleID, BrandID = itemID};
				newMapping.Save();
			}
		}

		public static List<KbArticleBrandEntity> GetAllForKbArticle(int kbArticleID)
		{
			string query = string.Format("select kbab.* from {0} kbab\r\n\t\t\t\t\t\t\twhere kbab.KbArticleID = @kbaid", TableName);
			return GetListFromQuery(query, new SqlParameter("@kbaid", kbArticleID));
		}

		public static void UpdateMappingsToBrand(int kbArticleId, int brandId, int sourceBrandId)
		{
			const string checkQuery = "select count(*) from {0} where BrandID = @brandid and KbArticleID = @kbaid";
			string queryForCheck = string.Format(checkQuery, TableName);
			int ct = DataLayerShortcut.ExecuteScalar(queryForCheck,
				new SqlParameter("@brandid", brandId),
				new SqlParameter("@kbaid", kbArticleId));
			// The source row is repointed only when the article is not yet mapped to brandId; if
			// that mapping already exists nothing is changed and the sourceBrandId row stays as it
			// was.
			if (ct == 0)
			{ 
				const string updateQuery = "Update {0} set BrandID = @brandid where KbArticleID = @kbarticleid and BrandID = @srcbrandid";
				string queryToUpdate = string.Format(updateQuery, TableName);
				DataLayerShortcut.ExecuteNonQuery(queryToUpdate,
				new SqlParameter("@brandid", brandId),
				new SqlParameter("@kbarticleid", kbArticleId),
				new SqlParameter("@srcbrandid", sourceBrandId));
			}
		}
	}
}
