using System;
using Microsoft.ApplicationBlocks.Data;
using BridaNix.Data.Utilities;

namespace BridaNix.Data.Utilities
{
    /// <summary>Methods for testing database connectivity</summary>
    public static class DatabaseTest
    {
        /// <summary>Connects to a database and excutes a query</summary>
        /// <param name="cs">The connection string information</param>
        /// <param name="query">The query to execute</param>
        /// <param name="dontread">Indicates whether we should read any data from the query or simply return true if the query executed without exceptions</param>
        /// <param name="exception">If an exception is throw and connection fails, the exception will be set here</param>
        /// <returns>Returns true if connected and able to execute the query. False if not, along with an exception passed back describing the issue.</returns>
        public static bool TryConnectQuery(ConnectionString cs, string query, bool dontread, out Exception exception)
        {
            var connected = false;
            var q = query;
            // Works on a copy because the SQL Server branch rewrites InitialCatalog, and the
            // caller's connection string must stay as it was.
            var useCS = (ConnectionString)cs.Clone();
            exception = null;

            switch (useCS.DatabaseType)
            {
                case DataLayerGenerator_DatabaseType.SqlServer:
                    // Only the configured catalog is tried when a query is given. An empty query
                    // also tries "master" first, so a server that is reachable can be told apart
                    // from a catalog that is missing.
                    var dbToTry = new System.Collections.Generic.List<string>() { cs.InitialCatalog };
                    if (q == string.Empty)
                    {
                        q = "select GetDate()";
                        dbToTry.Insert(0, "master");
                    }

                    // Stops at the first catalog that fails. If "master" fails, the configured
                    // catalog is never tried, and the result is true only when every catalog tried
                    // succeeded.
                    foreach (var dbName in dbToTry)
                    {
                        useCS.InitialCatalog = dbName;
                        try
                        {
                            using (new DataLayerImpersonate(useCS.ToString()))
                            {
                                using (var dr = SqlHelper.ExecuteReader(useCS.ToString(), System.Data.CommandType.Text, q))
                                {
                                    // With dontread, running the query without an exception counts
                                    // as success even if it returns no rows. Otherwise at least
                                    // one row must come back.
                                    if (dontread || dr.Read())
                                    {
                                        connected = true;
                                    }
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            exception = ex;
                            connected = false;
                        }

                        if (!connected)
                        {
                            break;
                        }
                    }
                    break;

                case DataLayerGenerator_DatabaseType.MySQLDirect:
                    if (q == string.Empty)
                    {
                        q = "select CURRENT_DATE";
                    }
                    try
                    {
                        // This branch uses the caller's connection string unchanged and runs
                        // without impersonation.
                        using (var conn = new CoreLab.MySql.MySqlConnection(cs.ToString()))
                        {
                            conn.Open();
                            using (var dr = MySQLDirectHelper.ExecuteReader(conn, System.Data.CommandType.Text, q))
                            {
                                if (dontread || dr.Read())
                                {
                                    connected = true;
                                }
                            }
                            conn.Close();
                        }
                    }
                    catch (Exception e)
                    {
                        exception = e;
                        connected = false;
                    }
                    break;

                // Any other database type is reported as reachable, and exception stays null.
                default:
                    connected = true;
                    break;
            }

            return connected;
        }
    }
}
