/*
 * Stores and reads the custom field values that belong to one user. SaveNewFieldValuesForUser
 * replaces a user's whole set: it deletes every row for that user first, then saves each supplied
 * item in list order. GetByUserIDAndCustomFieldID returns the rows matching both ids.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	[Serializable]
	public class CustomDataFieldForUserEntity : CustomDataFieldForUserEntityBase
	{

        #region Workflows
        public static void SaveNewFieldValuesForUser(int userId, List<CustomDataFieldForUserEntity> toSave)
        {
            // Because the delete runs first, any field left out of toSave is gone afterwards, and
            // an empty list leaves the user with no rows.
            string query = "delete from " + TableName + " where UserID = @userid";
            DataLayerShortcut.ExecuteNonQuery(query, new SqlParameter("@userid", userId));

            foreach (CustomDataFieldForUserEntity item in toSave)
            {
                item.Save();
            }
        }

        public static List<CustomDataFieldForUserEntity> GetByUserIDAndCustomFieldID(int userId, int customFieldID)
        {
            return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @cfid and UserID = @uid",
                                    new SqlParameter("@cfid", customFieldID), new SqlParameter("@uid", userId));
        }
        #endregion

	}
}
