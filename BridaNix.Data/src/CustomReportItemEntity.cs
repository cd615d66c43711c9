using System;
using System.Data.SqlClient;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;


namespace BridaNix.Data
{
	///<summary>
	///Entity Class providing a mid-level abstraction for a the <see cref="CustomReportItem" /> Table.
	///</summary>
	[Serializable]
	public class CustomReportItemEntity : CustomReportItemEntityBase
	{
        /// <summary>
        /// Deletes the row in the database specified by the primary key
        /// </summary>
        /// <param name="CustomReportItemID">The value of the primary key used to find the record to delete.</param>
        public static void Delete(int CustomReportItemID)
        {
            // Forwards to the base delete for the same key; a key with no matching row deletes
            // nothing and raises no error.
            CustomReportItemEntityBase.Delete(CustomReportItemID);
        }
	}
}
