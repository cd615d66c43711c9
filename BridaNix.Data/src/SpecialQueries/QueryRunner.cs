/*
 * Runs a text SQL query and hands each result row to a callback, choosing SQL Server or MySQL from
 * a settings flag. All of it runs inside a DataLayerImpersonate scope. QueryStringList builds on
 * ExecuteReader: its row callback adds column 0 of each row, as a string, to a list passed through
 * otherdata.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BridaNix.Data.SpecialQueries
{
    public class QueryRunner
    {
        /// <summary>
        /// otherdata is passed unchanged to every row call, so a caller can collect results across
        /// rows.
        /// </summary>
        public delegate void readerLoopDelegate(IDataReader reader, object otherdata);

        /// <summary>
        /// NOTE: This function assumes the query returns 1 string field!
        /// </summary>
        public static List<string> QueryStringList(string query, params SqlParameter[] parameters)
        {
            List<string> list = new List<string>();
            ExecuteReader(QueryStringList_Row, list, query, parameters);
            return list;
        }

        /// <summary>
        /// otherdata must be a List&lt;string&gt;, as QueryStringList passes it.
        /// </summary>
        private static void QueryStringList_Row(IDataReader reader, object otherdata)
        {
            List<string> list = otherdata as List<string>;
            list.Add(reader[0].ToString());
        }

        public static void ExecuteReader(readerLoopDelegate workFunction, object otherdata, string query, params SqlParameter[] parameters)
        {
            // The using block ends the impersonation scope when the method exits, including when
            // an exception is thrown.
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                {
                    using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
                    {
                        while (reader.Read())
                            workFunction(reader, otherdata);
                        reader.Close();
                    }
                }
                else
                {
                    // Converts the SqlParameter-based query into MySQL form, and tmp carries the
                    // converted query and parameters.
                    var tmp = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
                    // These are declared outside the try so the finally block can release whatever
                    // was created. The null checks cover a failure in the constructor, in Open or
                    // in ExecuteReader.
                    CoreLab.MySql.MySqlConnection conn = null;
                    CoreLab.MySql.MySqlDataReader reader = null;
                    try
                    {
                        conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        reader = Microsoft.ApplicationBlocks.Data.MySQLDirectHelper.ExecuteReader(conn, CommandType.Text, tmp.query, tmp.parameters);
                        // If the callback throws, the finally block still closes the reader first
                        // and then the connection.
                        while (reader.Read())
                            workFunction(reader, otherdata);
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Close();
                            reader.Dispose();
                        }
                        if (conn != null)
                        {
                            conn.Close();
                            conn.Dispose();
                        }
                    }
                }
            }
        }
    }
}
