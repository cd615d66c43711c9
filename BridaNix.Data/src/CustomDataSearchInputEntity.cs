/*
 * Adds a bulk delete to the generated input entity, removing every input row tied to one custom
 * data search.
 */
using System;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
    /// <summary>
    /// An object representation of the BridaNix.dbo.CustomDataSearchInputs table.
    /// </summary>
    [Serializable]
    public class CustomDataSearchInputEntity : CustomDataSearchInputEntityBase
    {
		#region Custom SQL

		public static void DeleteForCustomDataQuery(int CustomDataSearchID)
		{
			// The id is bound as a parameter; a search with no input rows deletes nothing.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where CustomDataSearchID = @id", new SqlParameter("@id", CustomDataSearchID));
		}
		#endregion
	}
}
