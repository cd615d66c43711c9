/*
 * Turns a table rename into database-specific SQL and runs it. RenderString returns one statement,
 * or none when IncludeInExecution is false, and Execute runs each returned statement inside a
 * DataLayerImpersonate scope.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data.Database
{
    public class RenameTableTask : Task
    {
        public string NewName;
        public string OldName;

        public RenameTableTask(string oldTableName, string newTableName)
        {
            OldName = oldTableName;
            NewName = newTableName;
        }

        public override List<string> RenderString(DBProperties props)
        {
			if (!IncludeInExecution) return new List<string>();
            List<string> result = new List<string>();
            StringBuilder sb = new StringBuilder();

            if (props.DatabaseType == DBTypes.SQLServer)
            {
				// For names "A" and "B" this yields: sp_rename 'A', 'B', 'OBJECT'.
				sb.AppendFormat("sp_rename '{0}', '{1}', 'OBJECT'", OldName, NewName);
            }
            else
            {
				// Every type other than SQL Server gets this RENAME TABLE form.
				sb.AppendFormat("RENAME TABLE {0} TO {1}", OldName, NewName);
            }
            result.Add(sb.ToString());
            return result;
        }

        public override void Execute(DBProperties props)
        {
			if (!IncludeInExecution) return;
			using (new DataLayerImpersonate())
			{
				// Execution goes through RenderString, so the IncludeInExecution rule applies in
				// one place.
				foreach (string script in RenderString(props))
					DataLayerShortcut.ExecuteNonQueryWithWait(script);
			}
        }
    }
}
