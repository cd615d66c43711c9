using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;

using CoreLab.MySql;

namespace BridaNix.Data.Database
{
    /// <summary>
    /// Any database change that can be executed through C# will extend this class.
    /// </summary>
    public abstract class Task
    {
        /// <summary>
        /// When false, RenderString returns an empty list and Execute runs nothing, so the task can
        /// stay in a list without being applied.
        /// </summary>
        public bool IncludeInExecution = true;

        /// <summary>
        /// Abstract method that render the alteration of the database to a string in valid database SQL.
        /// </summary>
        /// <param name="props">The properties of the database to build the SQL against.</param>
        /// <returns>A string of valid alter table SQL for the specified database.</returns>
        public abstract List<string> RenderString(DBProperties props);

        /// <summary>
        /// Abstract method that execute the SQL on the database server.
        /// </summary>
        /// <param name="props">The properties of the database to build the SQL against.</param>
        public abstract void Execute(DBProperties props);
    }

    /// <summary>
    /// Class to combine all requirements for creating a new TABLE.
    /// </summary>
    public class CreateTableTask : Task
    {
        /// <summary>
        /// The table name to create.
        /// </summary>
        public string Name;

        /// <summary>
        /// All the columns to include in the create.
        /// </summary>
        public List<Column> Columns = new List<Column>();

        /// <summary>
        /// All the indexes to include in the create.
        /// </summary>
        public List<IndexDefinition> Indexes = new List<IndexDefinition>();

        public CreateTableTask()
        {
        }

        public CreateTableTask(string name, params Column[] cols)
        {
            Name = name;
            Columns.AddRange(cols);
        }

        /// <summary>
        /// Appends a column to the create task.
        /// </summary>
        /// <param name="col">Column information.</param>
        /// <returns>The provided column.</returns>
        public Column AddColumn(Column col)
        {
            Columns.Add(col);
            return col;
        }

        /// <summary>
        /// Appends an index to the create task.
        /// </summary>
        /// <param name="idx">The index information.</param>
        /// <returns>The provided index.</returns>
        public IndexDefinition AddIndex(IndexDefinition idx)
        {
            Indexes.Add(idx);
            return idx;
        }

        public override void Execute(DBProperties props)
        {
            if (!IncludeInExecution)
                return;

            // Each rendered statement runs in order inside one impersonation scope. The CREATE
            // TABLE must run before the key and index statements that alter the table.
            using (var impersonateForLogging = new DataLayerImpersonate())
            {
                foreach (string str in RenderString(props))
                {
                    DataLayerShortcut.ExecuteNonQueryWithWait(str, new SqlParameter[0]);
                }
            }
        }

        /// <summary>
        /// Generate the list of strings to be used by ExecuteNonQuery, or an empty list if the task is excluded from execution.
        /// </summary>
        /// <param name="props">The database properties being used to render the create table string.</param>
        /// <returns>A string of valid database SQL to create the represented table.</returns>
        public override List<string> RenderString(DBProperties props)
        {
            if (!IncludeInExecution)
            {
                return new List<string>();
            }
            // Any database type other than SQL Server is rendered as MySQL.
            if (props.DatabaseType == DBTypes.SQLServer)
            {
                return GenerateCreateTable_SQL(props);
            }
            else
            {
                return GenerateCreateTable_MySQL(props);
            }
        }

        #region SQL Create Table
        /// <summary>
        /// Generates a create table SQL query for SQL server based on the create task.
        /// </summary>
        /// <param name="props">The database properties being used to render the create table string.</param>
        /// <returns>A string of valid database SQL to create the represented table.</returns>
        private List<string> GenerateCreateTable_SQL(DBProperties props)
        {
            List<string> result = new List<string>();

            // Initialize the string builder to append scripts
            StringBuilder sb = new StringBuilder();
            // Set when any column renders as text, ntext or image, so those columns get a
            // TEXTIMAGE_ON clause.
            bool textimages = false;

            sb.AppendFormat("CREATE TABLE [dbo].[{0}] (\r\n", Name);
            for (int i = 0; i < Columns.Count; i++)
            {
                Column col = Columns[i];
                if (i != 0)
                    sb.Append(",\r\n");

                string colType = col.DataTypeString(props);
                if (colType == "text" || colType == "ntext" || colType == "image")
                    textimages = true;
                sb.AppendFormat("  [{0}] {1}", col.Name, colType);
                // Identity columns skip the DEFAULT clause below, because SQL Server does not
                // allow a default on an identity column.
                if (col.AutoNumber)
                    sb.Append(" IDENTITY (1, 1)");
                if (!col.Nullable)
                    sb.Append(" NOT");
                sb.Append(" NULL");
                if (!col.AutoNumber)
                {
                    // An explicit default wins. Otherwise a NOT NULL string column gets an
                    // empty-string default, so inserts that leave it out still succeed.
                    if (col.DefaultValue.Length > 0)
                    {
                        sb.AppendFormat(" DEFAULT {0}", col.DefaultValue);
                    }
                    else
                    {
                        if (!col.Nullable)
                        {
                            if (col.DataType == DataTypes.NTEXT || col.DataType == DataTypes.NVARCHAR ||
                                col.DataType == DataTypes.TEXT || col.DataType == DataTypes.VARCHAR)
                            {
                                sb.Append(" DEFAULT ('')");
                            }
                        }
                    }
                }
            }
            sb.Append("\r\n) ON [PRIMARY]");
            if (textimages)
            {
                sb.Append(" TEXTIMAGE_ON [PRIMARY]");
            }
            result.Add(sb.ToString());

            // The key statement is always built, but it is only emitted if at least one column is
            // marked PrimaryKey. Multiple key columns form one composite key in column order.
            bool hasPrimaryKey = false;
            sb = new StringBuilder();
            sb.AppendFormat("ALTER TABLE [dbo].[{0}] WITH NOCHECK\r\n", Name);
            sb.AppendFormat("  ADD CONSTRAINT [PK_{0}]\r\n  PRIMARY KEY CLUSTERED\r\n  (", Name);
            for (int i = 0; i < Columns.Count; i++)
            {
                Column col = Columns[i];
                if (col.PrimaryKey)
                {
                    if (hasPrimaryKey)
                        sb.Append(", ");
                    sb.AppendFormat("[{0}]", col.Name);
                    hasPrimaryKey = true;
                }
            }
            sb.Append(") ON [PRIMARY]");
            if (hasPrimaryKey)
            {
                result.Add(sb.ToString());
            }

            // All Unique columns form a single composite UNIQUE constraint, not one constraint per
            // column. For example, columns A and B give UNIQUE ([A], [B]).
            bool hasUniqueKey = false;
            sb = new StringBuilder();
            sb.AppendFormat("ALTER TABLE [dbo].[{0}] WITH NOCHECK \r\n", Name);
            sb.AppendFormat("  ADD CONSTRAINT [UK_{0}]\r\n  UNIQUE \r\n  (", Name);
            for (int i = 0; i < Columns.Count; i++)
            {
                Column col = Columns[i];
                if (col.Unique)
                {
                    if (hasUniqueKey)
                        sb.Append(", ");
                    sb.AppendFormat("[{0}]", col.Name);
                    hasUniqueKey = true;
                }
            }
            sb.Append(") ON [PRIMARY]");
            if (hasUniqueKey)
            {
                result.Add(sb.ToString());
            }

            //The indexes must be done after because the primary key for most tables is the
            // autonumber, and adding an index before the main key changes the creation order
            // so that the table has two unique autonumbers instead of one.
            
            foreach(IndexDefinition index in Indexes)
            {
                // Each index becomes its own CREATE INDEX statement, after the keys, so the
                // returned list has 1 + (0 or 1) + (0 or 1) + Indexes.Count entries.
                sb = new StringBuilder();
                sb.AppendFormat("CREATE INDEX [{0}]\r\n", index.Name);
                sb.AppendFormat("  ON [dbo].[{0}] (", Name);
                for (int i = 0; i < index.Columns.Count; i++)
                {
                    if (i != 0)
                        sb.Append(", ");
                    sb.AppendFormat("[{0}]", index.Columns[i]);
                }

                sb.Append(")\r\n  ON [PRIMARY]");
                result.Add(sb.ToString());
            }

            return result;
        }
        #endregion

        #region MySQL Create Table
        /// <summary>
        /// Generates a create table SQL query for MySQL based on the create task.
        /// </summary>
        /// <param name="props">The database properties being used to render the create table string.</param>
        /// <returns>A string of valid database SQL to create the represented table.</returns>
        private List<string> GenerateCreateTable_MySQL(DBProperties props)
        {
            List<string> result = new List<string>();

            // Initialize the string builder to append scripts
            StringBuilder sb = new StringBuilder();
            // MySQL renders everything as one CREATE TABLE statement with keys and indexes inline,
            // so the result list always has exactly one entry.
            sb.AppendFormat("CREATE TABLE {0} (\r\n", Name);
            for (int i = 0; i < Columns.Count; i++)
            {
                Column col = Columns[i];
                if (i != 0)
                    sb.Append(",\r\n");
                sb.AppendFormat("  {0} {1}", col.Name, col.DataTypeString(props));
                if (!col.Nullable)
                    sb.Append(" NOT");
                sb.Append(" NULL");
                // Unlike the SQL Server path, the auto-increment marker comes after NULL/NOT NULL,
                // and defaults apply only where CanHaveDefaultValue allows.
                if (col.AutoNumber)
                    sb.Append(" AUTO_INCREMENT");
                else if (col.DefaultValue.Length > 0 && col.CanHaveDefaultValue(props))
                {
                    // A getdate() default is dropped on MySQL and the column gets no default at
                    // all.
                    if (col.DefaultValue.ToLowerInvariant() != "getdate()")
                        sb.AppendFormat(" DEFAULT {0}", col.DefaultValue);
                }
                else if (!col.Nullable && col.CanHaveDefaultValue(props))
                {
                    if (col.DataType == DataTypes.NTEXT || col.DataType == DataTypes.NVARCHAR ||
                        col.DataType == DataTypes.TEXT || col.DataType == DataTypes.VARCHAR)
                    {
                        sb.Append(" DEFAULT ''");
                    }
                }
            }

            StringBuilder pkKeys = new StringBuilder();
            pkKeys.Append(",\r\n  PRIMARY KEY (");
            // first stays true while no key column has been found, so the clause is only appended
            // when at least one column matches.
            bool first = true;
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].PrimaryKey)
                {
                    if (!first)
                        pkKeys.Append(", ");
                    else
                        first = false;
                    pkKeys.AppendFormat("{0}", Columns[i].Name);
                }
            }
            pkKeys.Append(")");
            if (!first)
                sb.Append(pkKeys);

            StringBuilder unKeys = new StringBuilder();
            unKeys.Append(",\r\n  UNIQUE (");
            first = true;
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].Unique)
                {
                    if (!first)
                        unKeys.Append(", ");
                    else
                        first = false;
                    unKeys.AppendFormat("{0}", Columns[i].Name);
                }
            }
            unKeys.Append(")");
            if (!first)
                sb.Append(unKeys);

            foreach (IndexDefinition index in Indexes)
            {
                // Index names are not used here. MySQL receives unnamed INDEX clauses built from
                // the column lists only.
                sb.Append(",\r\n  INDEX (");
                for (int i = 0; i < index.Columns.Count; i++)
                {
                    if (i != 0)
                        sb.Append(", ");
                    sb.AppendFormat("{0}", index.Columns[i]);
                }
                sb.Append(")");
            }

            sb.Append("\r\n)");
            // The charset clause is only added for server version 4.1.0 or later. ENGINE=InnoDB is
            // always appended.
            if (props.DatabaseVersion >= new Version(4, 1, 0))
                sb.Append(" DEFAULT CHARSET=utf8");
            sb.Append(" ENGINE=InnoDB");

            result.Add(sb.ToString());
            return result;
        }
        #endregion
    }
}
