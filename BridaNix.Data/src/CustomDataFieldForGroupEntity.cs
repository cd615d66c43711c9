using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// Entity <see cref="CustomDataFieldForGroupEntityBase"/> (<see cref="CustomDataFieldsForGroups"/>) is the mapping to the database table that maintains a row-by-row relationship to the fields in the database.
	/// </summary>
	[Serializable]
    public class CustomDataFieldForGroupEntity : CustomDataFieldForGroupEntityBase
	{		
		#region Get Functions

        /// <summary>
        /// Gets a list of custom data for the given group
        /// </summary>
        /// <param name="groupId">Group ID</param>
        /// <returns>List of custom data</returns>
        public static List<CustomDataFieldForGroupEntity> GetByGroupID(int groupId)
        {
            // Matches on GroupID only, so rows from all departments come back. No match gives an
            // empty list.
            string sql = "SELECT * FROM " + CustomDataFieldForGroupEntityBase.TableName + " WHERE GroupID = @groupID";
            return GetListFromQuery(sql, new SqlParameter("@groupID", groupId));
        }

        /// <summary>
        /// Executes a SQL query and returns the result as a list of objects
        /// </summary>
        public static List<CustomDataFieldForGroupEntity> GetByGroupAndCustomFieldID(int groupId, int customFieldId) {
            return GetListFromQuery("select * from " + CustomDataFieldForGroupEntityBase.TableName + " where CustomFieldID = @cfid and GroupID = @gid", new SqlParameter("@cfid", customFieldId), new SqlParameter("@gid", groupId));
        }
        #endregion

        /// <summary>
        /// Replaces the group's stored values. Every row with this GroupID, in every department, is
        /// deleted before any item is saved, so an empty toSave leaves the group with no rows. The
        /// delete and each save run as separate commands.
        /// </summary>
        public static void SaveNewFieldValuesForGroup(int groupID, List<CustomDataFieldForGroupEntity> toSave)
        {
            string sql = "delete from " + CustomDataFieldForGroupEntityBase.TableName + " where GroupID = @groupid";
            DataLayerShortcut.ExecuteNonQuery(sql, new SqlParameter("@groupid", groupID));

            foreach (CustomDataFieldForGroupEntity cdfg in toSave)
                cdfg.Save();
        }
    }
}
