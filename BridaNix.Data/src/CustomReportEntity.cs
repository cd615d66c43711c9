using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CoreLab.MySql;

namespace BridaNix.Data
{
	///<summary>
	///Entity Class providing a mid-level abstraction for a the <see cref="CustomReport" /> Table.
	///</summary>
	[Serializable]
	public class CustomReportEntity : CustomReportEntityBase
	{
        public static List<CustomReportEntity> GetByUser(int userid)
        {
            // Results are sorted by display name, unlike GetByUserID, which leaves the order
            // unspecified.
            return GetListFromQuery("select * from " + CustomReportEntityBase.TableName + " where UserID = @userid order by DisplayName", new SqlParameter("@userid", userid));
        }

        /// <summary>
        /// Deletes the row in the database specified by the primary key
        /// </summary>
        /// <param name="CustomReportID">The value of the primary key used to find the record to delete.</param>
        public static void Delete(int CustomReportID)
        {
            // Forwards to the protected base delete so callers can delete through this entity
            // type.
            CustomReportEntityBase.Delete(CustomReportID);
        }
	}
}
