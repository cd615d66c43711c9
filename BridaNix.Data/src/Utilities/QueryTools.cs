/*
 * Caps a query's row count for the active database: MySQL gets a trailing LIMIT, otherwise a
 * leading "select " becomes "select TOP n". A zero count or a non-select query passes through
 * trimmed.
 */
using System;

namespace BridaNix.Data.Utilities
{
    public class QueryTools
    {
        #region custom query implementations
        public static string Limit(string query, int rows)
        {
            if (rows == 0)
                return query.Trim();

            query = query.Trim();

            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                return query + " LIMIT " + rows;
            }
            else
            {
                if (!query.StartsWithInvariant("select "))
                    return query;  //not sure how to apply a limit

                return "select TOP " + rows + " " + query.Substring(7);
            }
        }
        #endregion
    }
}
