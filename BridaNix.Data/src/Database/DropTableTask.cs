/*
 * Drops one named table: Execute runs each statement that RenderString builds, inside a
 * DataLayerImpersonate scope, and the properties' database type picks SQL Server or MySQL syntax.
 */
using CoreLab.MySql;
using EvbeDex.Data;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BridaNix.Data.Database {
	public class DropTableTask : Task {
		public string Name;

		public DropTableTask(string name) {
			Name = name;
		}

		public override void Execute(DBProperties props) {
			//only execute tasks that are marked for inclusion
			if (!IncludeInExecution) {
				return;
			}

			using (DataLayerImpersonate dataLayerImpersonate = new DataLayerImpersonate()) {
				foreach (string s in RenderString(props)) {
					DataLayerShortcut.ExecuteNonQueryWithWait(s);
				}
			}
		}

		public override List<string> RenderString(DBProperties props) {
			if (!IncludeInExecution) {
				return new List<string>();
			}

			// Any database type other than SQL Server gets the MySQL form.
			if (props.DatabaseType == DBTypes.SQLServer) {
				return GenerateCreateTable_SQL(props);
			} else {
				return GenerateCreateTable_MySQL(props);
			}
		}

		private List<string> GenerateCreateTable_SQL(DBProperties props) {
			// Closing brackets are doubled so the name stays one bracketed identifier; a]b renders
			// as [dbo].[a]]b].
			return new List<string> {
				$@"DROP TABLE [dbo].[{Name?.Replace("]", "]]")}]"
			};
		}

		private List<string> GenerateCreateTable_MySQL(DBProperties props) {
			// Backticks are doubled the same way, so a`b renders as `a``b`.
			return new List<string> {
				$@"DROP TABLE `{Name?.Replace("`", "``")}`"
			};
		}
	}
}
