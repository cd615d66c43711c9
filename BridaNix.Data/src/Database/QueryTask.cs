using System.Collections.Generic;
using System.Data.SqlClient;

namespace BridaNix.Data.Database
{
    /// <summary>
    /// Represents a task which executes a parameterless query
    /// </summary>
    public class QueryTask : Task
    {
        /// <summary>
        /// Query to use when MySQL
        /// </summary>
        public string QueryMySQL;
        /// <summary>
        /// Query to use when Sql Server
        /// </summary>
        public string QuerySQL;

        /// <summary>
        /// Query to use when Sql Server
        /// </summary>
        public QueryTask(string queryall)
        {
            QuerySQL = queryall;
            QueryMySQL = queryall;
        }

        /// <summary>
        /// Query when either Sql or MySql
        /// </summary>
        /// <param name="querySQL">Query to use when Sql Server</param>
        /// <param name="queryMySQL">Query to use when MySQL</param>
        public QueryTask(string querySQL, string queryMySQL)
        {
            QuerySQL = querySQL;
            QueryMySQL = queryMySQL;
        }
        /// <summary>
        /// Returns the query apropriately based on database type
        /// </summary>
        /// <param name="props">Database properties describing the environment the rendered table will be in</param>
        /// <returns></returns>
        public override List<string> RenderString(DBProperties props)
        {
            var toRet = new List<string>();
            if (props.DatabaseType == DBTypes.MySQL)
            {
                toRet.Add(QueryMySQL);
            }
            else
            {
                toRet.Add(QuerySQL);
            }
            return toRet;
        }
        /// <summary>
        /// Executes the query
        /// </summary>
        /// <param name="props"></param>
        public override void Execute(DBProperties props)
        {
            using (new DataLayerImpersonate())
            {
                foreach (string s in RenderString(props))
                {
                    DataLayerShortcut.ExecuteNonQuery(s, new SqlParameter[] {});
                }
            }
        }
    }
}
