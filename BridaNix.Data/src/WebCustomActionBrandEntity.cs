using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	#region entity class

	/// <summary>
	/// Entity class which represents the table 'stTrack_WebCustomActionsBrands'.
	/// </summary>
	[Serializable]
	public class WebCustomActionBrandEntity : WebCustomActionBrandEntityBase
	{
		#region Get By Parent
		/// <summary>
		/// Get all Mappings for a WebCustomAction
		/// </summary>
		/// <param name="in_WebCustomActionID"></param>
		/// <returns></returns>
		public static List<WebCustomActionBrandEntity> GetAllForWebCustomAction(int in_WebCustomActionID)
		{
			// Returns the same rows as GetByWebCustomActionID, with the table aliased.
			string query = String.Format(@"select wcab.* from {0} wcab
							where wcab.WebCustomActionID = @wcaid", WebCustomActionBrandEntityBase.TableName);

			return GetListFromQuery(query, new SqlParameter("@wcaid", in_WebCustomActionID));
		}
		#endregion

		#region Mapping Save/Update
		/// <summary>
		/// Helper funciton for mapping saves - this will replace the mappings for the action with the ones in the passed in list.
		/// </summary>
		/// <param name="action"></param>
		/// <param name="checkedItemIds"></param>
		public static void SaveNewMappingsForWebCustomAction(WebCustomActionEntity action, List<int> checkedItemIds)
		{
			// Every existing mapping is removed first, then the list is re-inserted one row at a
			// time. The steps share no transaction, so a failing Save leaves only the mappings
			// saved before it.
			string query = String.Format(@"delete from {0} where WebCustomActionID = @wcaid", WebCustomActionBrandEntityBase.TableName);
			DataLayerShortcut.ExecuteNonQuery(query, new SqlParameter("@wcaid", action.WebCustomActionID));

			WebCustomActionBrandEntity mapping;
			// An empty list leaves the action with no brands. A repeated id is saved once per
			// occurrence.
			foreach (int itemId in checkedItemIds)
			{
				mapping = new WebCustomActionBrandEntity();
				mapping.WebCustomActionID = action.WebCustomActionID;
				mapping.BrandID = itemId;

				mapping.Save();
			}
		}

		public static void UpdateMappingsToBrand(int customActionID, int brandId, int sourceBrandId)
		{
			string query = string.Format("select count(*) from {0} where brandId = @brandId and WebCustomActionID = @wcaid", WebCustomActionBrandEntity.TableName);
			// The move happens only when the target pair does not exist yet, which avoids a
			// duplicate pair. When it already exists, the source mapping is left in place.
			int count = DataLayerShortcut.ExecuteScalar(query, new SqlParameter("@brandId", brandId), new SqlParameter("@wcaid", customActionID));
			if (count == 0) //If no item with the brandId is found.
			{
				string query2 = string.Format(@"Update {0} set BrandID = @brandId where WebCustomActionID = @webcustomactionid and brandId = @srcBrandId", WebCustomActionBrandEntity.TableName);
				DataLayerShortcut.ExecuteNonQuery(query2, new SqlParameter("@brandId", brandId), new SqlParameter("@webcustomactionid", customActionID), new SqlParameter("@srcbrandid", sourceBrandId));
			}
		}
		#endregion
	}
	#endregion
}
