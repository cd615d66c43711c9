/*
 * Replaces the stored per-department values of custom fields and looks up the value rows for one
 * department and field pair. Both methods run parameterized SQL through the base entity and
 * DataLayerShortcut.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

using CoreLab.MySql;

namespace BridaNix.Data
{
    [Serializable]
    public class CustomDataFieldForDepartmentEntity : CustomDataFieldForDepartmentEntityBase
    {
        /// <summary>
        /// Replaces the saved custom field values of a department with the given list.
        /// </summary>
        public static void SaveNewFieldValuesForDepartment(int departmentId, List<CustomDataFieldForDepartmentEntity> toSave)
        {
            // All existing rows for the department are deleted first, so each item then saved is
            // the department's only row for its field. The delete and each Save are separate
            // statements.
            string deleteQuery = "delete from " + TableName + " where DepartmentID = @deptid";
            DataLayerShortcut.ExecuteNonQuery(deleteQuery, new SqlParameter("@deptid", departmentId));
            // Each Save inserts if the item's IsNewRow is true and otherwise runs an update keyed
            // by DepartmentID and CustomFieldID.
            foreach (CustomDataFieldForDepartmentEntity cdfd in toSave)
                cdfd.Save();
        }

        public static List<CustomDataFieldForDepartmentEntity> GetByDepartmentIDAndCustomFieldID(int departmentId, int customFieldID)
        {
            // The result is a list, which is empty when no row matches the department and field
            // pair.
            return GetListFromQuery("select * from " + CustomDataFieldForDepartmentEntity.TableName + " where CustomFieldID = @cfid and DepartmentID = @did", new SqlParameter("@cfid", customFieldID), new SqlParameter("@did", departmentId));
        }
    }

}
