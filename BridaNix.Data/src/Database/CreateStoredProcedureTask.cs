/*
 * Builds and runs the statements that replace a stored procedure: a drop followed by the create
 * body that matches the configured database type. RenderString chooses between the SQL Server and
 * MySQL bodies, and Execute runs each rendered statement in order inside a DataLayerImpersonate
 * scope. When the task is excluded from execution, or has no body for the current type, nothing is
 * produced or run.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BridaNix.Data.Database
{
    public class CreateStoredProcedureTask : Task
    {
        public string Name;

        public string SprocMySQL;

        public string SprocSQL;

        public CreateStoredProcedureTask(string name, string sprocSQL, string sprocMySQL)
        {
            Name = name;
            SprocSQL = sprocSQL;
            SprocMySQL = sprocMySQL;
        }

        public override List<string> RenderString(DBProperties props)
        {
            if (!IncludeInExecution)
                return new List<string>();

            var toReturn = new List<string>();
            // A type whose body is null or empty falls through both branches and yields an empty
            // list.
            if(props.DatabaseType == DBTypes.SQLServer && !string.IsNullOrEmpty(SprocSQL))
            {
                // The SQL Server drop has no existence check, so it throws when the procedure is
                // absent; Execute ignores that failure.
                toReturn.Add(string.Format("DROP PROCEDURE [dbo].[{0}]", Name));
                toReturn.Add(SprocSQL);
            }
            else if (props.DatabaseType == DBTypes.MySQL && !string.IsNullOrEmpty(SprocMySQL))
            {
                toReturn.Add(string.Format("DROP PROCEDURE IF EXISTS {0}", Name));
                toReturn.Add(SprocMySQL);
            }

            return toReturn;
        }

        public override void Execute(DBProperties props)
        {
            if (!IncludeInExecution)
                return;

            // The impersonation scope covers both the drop and the create, and it is disposed even
            // if a statement throws.
            using (var impersonate = new DataLayerImpersonate())
            {
                foreach (var sql in RenderString(props))
                {
                    // Only SQL Server drop statements have their errors ignored; a failing create,
                    // or any failing MySQL statement, propagates to the caller.
                    if (props.DatabaseType == DBTypes.SQLServer && sql.ToLowerInvariant().Trim().StartsWith("drop procedure"))
                    {
                        try
                        {
                            DataLayerShortcut.ExecuteNonQueryWithWait(sql);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        DataLayerShortcut.ExecuteNonQueryWithWait(sql);
                    }
                }
            }
        }
    }
}
