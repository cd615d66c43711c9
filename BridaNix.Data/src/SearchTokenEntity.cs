/*
 * Finds search tokens by exact TokenText, either as an existence check or as an entity fetch.
 */
using System;
using System.Data.SqlClient;
using EvbeDex.Data;

namespace BridaNix.Data
{
    [Serializable()]
    public class SearchTokenEntity : SearchTokenEntityBase
    {
        public static bool Exists(string stem)
        {
            // Counts matching rows rather than loading them; duplicate tokens still just yield
            // true.
            return DataLayerShortcut.ExecuteScalar("select count(*) from " + TableName + " where TokenText = @tt",
                new SqlParameter("@tt", stem)) > 0;
        }

        public static SearchTokenEntity GetByTokenText(string stem)
        {
            return GetItemFromQuery("select * from " + TableName + " where TokenText = @tt", new SqlParameter("@tt", stem));
        }
    }
}
