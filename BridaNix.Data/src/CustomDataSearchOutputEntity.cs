namespace BridaNix.Data
{
    using System;
    using System.Data.SqlClient;

    /// <summary>
    /// This class is used to represent rows in the CustomDataSearchOutputs database table.
    /// </summary>
    [Serializable]
    public class CustomDataSearchOutputEntity : CustomDataSearchOutputEntityBase
    {
        /// <summary> 
        /// Removes all the child rows for the specified CustomDataSearchID from the database
        /// </summary>
        /// <param name="CustomDataSearchID">Parent CustomDataSearch ID</param>
        public static void DeleteForCustomDataQuery(int CustomDataSearchID)
        {
            SqlParameter[] parameters =
			{				
				new SqlParameter("@id", CustomDataSearchID)
									  };

            // Deletes every output row for the search in one statement; no rows matching is not an
            // error.
            DataLayerShortcut.ExecuteNonQuery("delete from " + CustomDataSearchOutputEntityBase.TableName + " where CustomDataSearchID = @id", parameters);
        }
    }
}
