/*
 * Adds a clustered primary key named PK_<table> over a list of columns. It first drops any primary
 * key the table already has. RenderString builds the ALTER TABLE statement only for SQL Server and
 * returns an empty list for any other database type. Execute looks up existing primary key
 * constraints on the table, drops each one, then runs the rendered statements. All of this happens
 * inside one DataLayerImpersonate scope. Both methods do nothing when IncludeInExecution is false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using System.Data.SqlClient;

namespace BridaNix.Data.Database
{
    public class CreatePrimaryKeyTask : Task
    {
        public string TableName;
        /// <summary>
        /// Starts empty so a task built with no columns never holds a null array.
        /// </summary>
        public string[] ColumnNames = new string[0];

        public CreatePrimaryKeyTask(string tableName, params string[] columnNames)
        {
            this.TableName = tableName;
            // An explicit null argument keeps the empty default array.
            if (columnNames != null) this.ColumnNames = columnNames;
        }

        public override List<string> RenderString(DBProperties props)
        {
            if (!IncludeInExecution) return new List<string>();
            List<string> sqls = new List<string>();

            if (props.DatabaseType == DBTypes.SQLServer)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(
@"ALTER TABLE [dbo].[{0}] WITH NOCHECK 
  ADD CONSTRAINT [PK_{0}] 
  PRIMARY KEY CLUSTERED (", TableName);

                // Column names are bracketed and comma-separated. Columns "A" and "B" give
                // "([A],[B])".
                bool first = true;
                foreach (string s in ColumnNames)
                {
                    if (first) first = false;
                    else sb.Append(",");
                    sb.AppendFormat("[{0}]", s);
                }
                sb.Append(") \r\nON [PRIMARY]");

                sqls.Add(sb.ToString());
            }

            return sqls;
        }

        public override void Execute(DBProperties props)
        {
            if (!IncludeInExecution) return;
            List<string> pks = new List<string>();
            using (DataLayerImpersonate impersonate = new DataLayerImpersonate()) //Database action
            {
                // Finds every constraint of type PK whose parent is the user table with this name,
                // in the sysobjects catalog.
                using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
                        "select s2.name as pkname from sysobjects s1 inner join sysobjects s2 on s1.id = s2.parent_obj where s1.xtype='U' and s1.name=@tablename and s2.xtype='PK'",
                        new SqlParameter("@tablename", TableName)))
                {
                    while (reader.Read())
                    {
                        pks.Add(reader["pkname"] as string);
                    }
                    reader.Close();
                }
                // SQL Server allows only one primary key per table, so the old key must be dropped
                // before the new one is added.
                foreach (string s in pks)
                {
                    DataLayerShortcut.ExecuteNonQueryWithWait(String.Format("ALTER TABLE [dbo].[{0}] DROP CONSTRAINT [{1}]", TableName, s));
                }

                //We are allowed to run the task at this time
                foreach (string sql in RenderString(props))
                {
                    DataLayerShortcut.ExecuteNonQueryWithWait(sql);
                }
            } //End database action
        }
    }
}
