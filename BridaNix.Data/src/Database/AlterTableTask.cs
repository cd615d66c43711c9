using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using BridaNix.Data.Database;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data.Database
{
    /// <summary>
    /// This task is to alter a table using the datalayer's DBProperties
    /// </summary>
    public class AlterTableTask : Task
    {
        private const string TempConversionColumn = "TempConversionColumn1643";

        /// <summary>
        /// List of columns to add
        /// </summary>
        public List<Column> ColumnsToAdd = new List<Column>();
        /// <summary>
        /// List of columns to change type for
        /// </summary>
        public List<Column> ColumnsToChangeType = new List<Column>();
        /// <summary>
        /// List of columns to drop
        /// </summary>
        public List<string> ColumnsToDrop = new List<string>();
        /// <summary>
        /// List of columns to rename - the key is the old name, the value is the column with the new name
        /// </summary>
        public Dictionary<string, Column> ColumnsToRename = new Dictionary<string, Column>();
        /// <summary>
        /// List of foreign keys to add
        /// </summary>
        public List<ForeignKeyDefinition> FKsToAdd = new List<ForeignKeyDefinition>();
        /// <summary>
        /// List of foreign keys to drop
        /// </summary>
        public List<string> FKsToDrop = new List<string>();
        /// <summary>
        /// List of indexes to add
        /// </summary>
        public List<IndexDefinition> IndexesToAdd = new List<IndexDefinition>();
        /// <summary>
        /// List of indexes to drop
        /// </summary>
        public List<string> IndexesToDrop = new List<string>();
        /// <summary>
        /// Name of table to alter
        /// </summary>
        public string Name;

        /// <summary>
        /// Constructor that lets you specify the table name
        /// </summary>
        /// <param name="name">Name of table</param>
        public AlterTableTask(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Executes the contained SQL on the database
        /// </summary>
        /// <param name="props">Contains settings used in rendering a particular version of the create table SQL</param>
        public override void Execute(DBProperties props)
        {
            if (!IncludeInExecution)
                return;

            using (DataLayerImpersonate impersonation = new DataLayerImpersonate())
            {
                // SQL Server will not drop or alter a column that still has a default constraint, so those are removed first
                if (props.DatabaseType == DBTypes.SQLServer)
                {
                    foreach (string dropColumn in ColumnsToDrop)
                        RemoveColumnDefault(dropColumn);
                    foreach (Column c in ColumnsToChangeType)
                        RemoveColumnDefault(c.Name);

                    // text and ntext columns cannot be altered in place, so the data is moved through a temporary column
                    for (int i = 0; i < ColumnsToChangeType.Count; ++i)
                    {
                        Column col = ColumnsToChangeType[i];
                        if (col.DataType == DataTypes.NTEXT || col.DataType == DataTypes.TEXT)
                        {
                            AddNTextColumn(TempConversionColumn, col);
                            MoveColumnData(col.Name, TempConversionColumn);
                            AddNTextColumn(col.Name, col);
                            MoveColumnData(TempConversionColumn, col.Name);
                        }
                    }
                }

                foreach (string statement in RenderString(props))
                {
                    if (statement.StartsWith("--"))
                        continue;
                    DataLayerShortcut.ExecuteNonQueryWithWait(statement, new SqlParameter[0]);
                }
            }
        }

        private void AddNTextColumn(string columnName, Column col)
        {
            string sql;
            if (col.Nullable)
                sql = string.Format("ALTER TABLE [dbo].[{0}] \r\n  ADD {1} ntext NULL", Name, columnName);
            else if (!string.IsNullOrEmpty(col.DefaultValue))
                sql = string.Format("ALTER TABLE [dbo].[{0}] \r\n  ADD {1} ntext NOT NULL DEFAULT {2}", Name, columnName, col.DefaultValue);
            else
                sql = string.Format("ALTER TABLE [dbo].[{0}] \r\n  ADD {1} ntext NOT NULL DEFAULT ('')", Name, columnName);
            DataLayerShortcut.ExecuteNonQueryWithWait(sql, new SqlParameter[0]);
        }

        private void MoveColumnData(string fromColumn, string toColumn)
        {
            DataLayerShortcut.ExecuteNonQueryWithWait(string.Format("UPDATE [dbo].[{0}] SET {1} = {2}", Name, toColumn, fromColumn), new SqlParameter[0]);
            RemoveColumnDefault(fromColumn);
            DataLayerShortcut.ExecuteNonQueryWithWait(string.Format("ALTER TABLE [dbo].[{0}] \r\n  DROP COLUMN {1}", Name, fromColumn), new SqlParameter[0]);
        }

        private void RemoveColumnDefault(string columnName)
        {
            // remove default constraint
            List<string> queries = new List<string>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select s2.name as defaultname from sysobjects s1 inner join syscolumns c on s1.id=c.id inner join sysobjects s2 on s2.parent_obj=s1.id and s2.id=c.cdefault where s1.xtype='U' and s1.name=@tablename and c.name=@colname", new SqlParameter("@tablename", this.Name), new SqlParameter("@colname", columnName)))
            {
                // first, go ahead and collect all the unique constraint names that we will have to drop
                while (reader.Read())
                    queries.Add(reader["defaultname"] as string);
                reader.Close();
            }
            // now run the queries to remove the constraints
            foreach (string query in queries)
            {
                if (query != null)
                    DataLayerShortcut.ExecuteNonQueryWithWait("ALTER TABLE [dbo].[" + Name + "] DROP CONSTRAINT [" + query + "]", new SqlParameter[0]);
            }
        }

        /// <summary>
        /// This returns a string that represents the SQL statements necessary to execute this task using the specified property set
        /// </summary>
        /// <param name="props">Contains settings used in rendering a particular version of the create table SQL</param>
        /// <returns>The string that represents the SQL statements to creat the tables</returns>
        public override List<string> RenderString(DBProperties props)
        {
            if (!IncludeInExecution)
                return new List<string>();

            if (props.DatabaseType == DBTypes.SQLServer)
                return GenerateAlterTable_SQL(props);
            else
                return GenerateAlterTable_MySQL(props);
        }

        private List<string> GenerateAlterTable_SQL(DBProperties props)
        {
            List<string> ret = new List<string>();
            StringBuilder sb;

            #region Indexes to drop
            for (int i = 0; i < IndexesToDrop.Count; ++i)
            {
                string indexToDrop = IndexesToDrop[i];
                sb = new StringBuilder();
                sb.AppendFormat("DROP INDEX [{1}] ON [dbo].[{0}]", Name, indexToDrop);
                ret.Add(sb.ToString());
            }
            #endregion

            #region FK to drop
            for (int i = 0; i < FKsToDrop.Count; ++i)
            {
                string fkToDrop = FKsToDrop[i];
                sb = new StringBuilder();
                sb.AppendFormat("ALTER TABLE [dbo].[{0}] \r\n  DROP CONSTRAINT [{1}]", Name, fkToDrop);
                ret.Add(sb.ToString());
            }
            #endregion
            #region Columns to drop
            for (int i = 0; i < ColumnsToDrop.Count; ++i)
            {
                string colToDrop = ColumnsToDrop[i];
                sb = new StringBuilder();
                sb.AppendFormat("ALTER TABLE [dbo].[{0}] \r\n  DROP COLUMN [{1}]", Name, colToDrop);
                ret.Add(sb.ToString());
            }
            #endregion

            #region ALTER with columns to add
            sb = new StringBuilder();
            sb.AppendFormat("ALTER TABLE [dbo].[{0}] ADD", Name);
            for (int i = 0; i < ColumnsToAdd.Count; ++i)
            {
                Column col = ColumnsToAdd[i];
                string dataTypeString = col.DataTypeString(props);

                if (i != 0)
                    sb.Append(",");
                sb.AppendFormat("\r\n  [{0}] {1}", col.Name, dataTypeString);
                if (col.AutoNumber)
                    sb.Append(" IDENTITY (1, 1)");
                // is nullability specified?
                if (!col.Nullable)
                    sb.Append(" NOT");
                sb.Append(" NULL");

                // default value
                if (!col.AutoNumber)
                {
                    if (col.DefaultValue.Length > 0)
                        sb.AppendFormat(" DEFAULT {0}", col.DefaultValue);
                    else
                    {
                        if (!col.Nullable)
                        {
                            if (col.DataType == DataTypes.NTEXT || col.DataType == DataTypes.NVARCHAR || col.DataType == DataTypes.TEXT || col.DataType == DataTypes.VARCHAR)
                                sb.Append(" DEFAULT ('')");
                        }
                    }
                }
            }
            if (ColumnsToAdd.Count > 0)
                ret.Add(sb.ToString());
            #endregion

            #region RENAME
            foreach (string key in ColumnsToRename.Keys)
            {
                Column newCol = ColumnsToRename[key];
                sb = new StringBuilder();
                sb.AppendFormat("sp_rename '[dbo].[{0}].{1}', '{2}', 'COLUMN'", Name, key, newCol.Name);
                ret.Add(sb.ToString());
            }
            #endregion

            #region ADD indexes
            foreach (IndexDefinition id in IndexesToAdd)
            {
                sb = new StringBuilder();
                sb.AppendFormat("CREATE INDEX [{0}]\r\n  ON [dbo].[{1}] (", id.Name, Name);
                for (int i = 0; i < id.Columns.Count; ++i)
                {
                    if (i != 0)
                        sb.Append(", ");
                    sb.AppendFormat("[{0}]", id.Columns[i]);
                }
                sb.Append(")\r\n  ON [PRIMARY]");
                ret.Add(sb.ToString());
            }
            #endregion

            #region ALTER for datatype changes
            for (int i = 0; i < ColumnsToChangeType.Count; ++i)
            {
                Column col = ColumnsToChangeType[i];
                string dataTypeString = col.DataTypeString(props);

                if (col.DataType == DataTypes.NTEXT || col.DataType == DataTypes.TEXT)
                {
                    // these columns are converted through a temporary column during Execute
                    ret.Add(string.Format("-- Convert {0} column to new datatype", col.Name));
                }
                else
                {
                    sb = new StringBuilder();
                    sb.AppendFormat("ALTER TABLE [dbo].[{0}]\r\n  ALTER COLUMN [{1}] {2}", Name, col.Name, dataTypeString);
                    // ALTER COLUMN takes no IDENTITY clause; an identity column keeps its identity
                    // when its type is changed
                    // is nullability specified?
                    if (!col.Nullable)
                        sb.Append(" NOT");
                    sb.Append(" NULL");

                    ret.Add(sb.ToString());
                }
            }
            #endregion

            #region FK to add
            foreach (ForeignKeyDefinition fk in FKsToAdd)
            {
                sb = new StringBuilder();
                sb.AppendFormat("ALTER TABLE [dbo].[{0}] WITH NOCHECK \r\n  ADD CONSTRAINT {1}\r\n  FOREIGN KEY({2})\r\n", Name, fk.Name, fk.Column);
                sb.AppendFormat("  REFERENCES [dbo].[{0}] ({1})\r\n", fk.ForeignTable, fk.ForeignColumn);
                switch (fk.UpdateAction)
                {
                    case ForeignKeyDefinition.CascadeActions.Cascade:
                        sb.Append("  ON UPDATE CASCADE\r\n");
                        break;
                    case ForeignKeyDefinition.CascadeActions.SetNull:
                        if (props.IsSql2005OrLater)
                            sb.Append("  ON UPDATE SET NULL\r\n");
                        else
                            sb.Append("  ON UPDATE NO ACTION\r\n");
                        break;
                    case ForeignKeyDefinition.CascadeActions.SetDefault:
                        if (props.IsSql2005OrLater)
                            sb.Append("  ON UPDATE SET DEFAULT\r\n");
                        else
                            sb.Append("  ON UPDATE NO ACTION\r\n");
                        break;
                    default:
                        sb.Append("  ON UPDATE NO ACTION\r\n");
                        break;
                }
                switch (fk.DeleteAction)
                {
                    case ForeignKeyDefinition.CascadeActions.Cascade:
                        sb.Append("  ON DELETE CASCADE");
                        break;
                    case ForeignKeyDefinition.CascadeActions.SetNull:
                        if (props.IsSql2005OrLater)
                            sb.Append("  ON DELETE SET NULL\r\n");
                        else
                            sb.Append("  ON DELETE NO ACTION\r\n");
                        break;
                    case ForeignKeyDefinition.CascadeActions.SetDefault:
                        if (props.IsSql2005OrLater)
                            sb.Append("  ON DELETE SET DEFAULT\r\n");
                        else
                            sb.Append("  ON DELETE NO ACTION\r\n");
                        break;
                    default:
                        sb.Append("  ON DELETE NO ACTION");
                        break;
                }
                ret.Add(sb.ToString());
            }
            #endregion

            return ret;
        }
        private List<string> GenerateAlterTable_MySQL(DBProperties props)
        {
            List<string> ret = new List<string>();
            StringBuilder sb;

            #region Indexes to drop
            for (int i = 0; i < IndexesToDrop.Count; ++i)
            {
                string indexToDrop = IndexesToDrop[i];
                sb = new StringBuilder();
                sb.AppendFormat("DROP INDEX {1} ON {0}", Name, indexToDrop);
                ret.Add(sb.ToString());
            }
            #endregion
            #region FK to drop
            for (int i = 0; i < FKsToDrop.Count; ++i)
            {
                string fkToDrop = FKsToDrop[i];
                sb = new StringBuilder();
                sb.AppendFormat("ALTER TABLE {0} \r\n  DROP FOREIGN KEY `{1}`", Name, fkToDrop);
                ret.Add(sb.ToString());
            }
            #endregion
            #region Columns to drop
            for (int i = 0; i < ColumnsToDrop.Count; ++i)
            {
                string colToDrop = ColumnsToDrop[i];
                sb = new StringBuilder();
                sb.AppendFormat("ALTER TABLE {0}\r\n  DROP COLUMN {1}", Name, colToDrop);
                ret.Add(sb.ToString());
            }
            #endregion

            #region ALTER with columns to add
            for (int i = 0; i < ColumnsToAdd.Count; ++i)
            {
                Column col = ColumnsToAdd[i];
                string dataTypeString = col.DataTypeString(props);
                sb = new StringBuilder();
                sb.AppendFormat("ALTER TABLE {0} \r\n  ADD {1} {2}", Name, col.Name, dataTypeString);
                // is nullability specified?
                if (!col.Nullable)
                    sb.Append(" NOT");
                sb.Append(" NULL");
                if (col.AutoNumber)
                    sb.Append(" AUTO_INCREMENT");
                else if (col.DefaultValue.Length > 0 && col.CanHaveDefaultValue(props))
                {
                    if (col.DefaultValue.ToLowerInvariant() != "getdate()")
                        sb.AppendFormat(" DEFAULT {0}", col.DefaultValue);
                }
                else if (!col.Nullable && col.CanHaveDefaultValue(props))
                {
                    if (col.DataType == DataTypes.NTEXT || col.DataType == DataTypes.NVARCHAR || col.DataType == DataTypes.TEXT || col.DataType == DataTypes.VARCHAR)
                        sb.Append(" DEFAULT ''");
                }

                ret.Add(sb.ToString());
            }

            #endregion
            #region CHANGE for column renames
            foreach (string key in ColumnsToRename.Keys)
            {
                string oldName = key;
                Column col = ColumnsToRename[key];
                sb = new StringBuilder();
                sb.AppendFormat("ALTER TABLE {0}\r\n  CHANGE COLUMN {1} {2} {3}", Name, oldName, col.Name, col.DataTypeString(props));
                // is nullability specified?
                if (!col.Nullable)
                    sb.Append(" NOT");
                sb.Append(" NULL");
                if (col.AutoNumber)
                    sb.Append(" AUTO_INCREMENT");
                else if (col.DefaultValue.Length > 0 && col.CanHaveDefaultValue(props))
                {
                    if (col.DefaultValue.ToLowerInvariant() != "getdate()")
                        sb.AppendFormat(" DEFAULT {0}", col.DefaultValue);
                }
                else if (!col.Nullable && col.CanHaveDefaultValue(props))
                {
                    if (col.DataType == DataTypes.NTEXT || col.DataType == DataTypes.NVARCHAR || col.DataType == DataTypes.TEXT || col.DataType == DataTypes.VARCHAR)
                        sb.Append(" DEFAULT ''");
                }
                ret.Add(sb.ToString());
            }
            #endregion

            #region ADD indexes
            for (int i = 0; i < IndexesToAdd.Count; ++i)
            {
                IndexDefinition id = IndexesToAdd[i];
                sb = new StringBuilder();
                sb.AppendFormat("ALTER TABLE {0}\r\n  ADD INDEX(", Name);
                for (int i2 = 0; i2 < id.Columns.Count; ++i2)
                {
                    if (i2 != 0)
                        sb.Append(", ");
                    sb.Append(id.Columns[i2]);
                }
                sb.Append(")");
                ret.Add(sb.ToString());
            }
            #endregion

            #region MODIFY for datatype changes
            for (int i = 0; i < ColumnsToChangeType.Count; ++i)
            {
                Column col = ColumnsToChangeType[i];
                string dataTypeString = col.DataTypeString(props);

                sb = new StringBuilder();
                sb.AppendFormat("ALTER TABLE {0}\r\n  MODIFY {1} {2}", Name, col.Name, dataTypeString);

                // is nullability specified?
                if (!col.Nullable)
                    sb.Append(" NOT");
                sb.Append(" NULL");
                if (col.AutoNumber)
                    sb.Append(" AUTO_INCREMENT");
                else if (col.DefaultValue.Length > 0 && col.CanHaveDefaultValue(props))
                {
                    if (col.DefaultValue.ToLowerInvariant() != "getdate()")
                        sb.AppendFormat(" DEFAULT {0}", col.DefaultValue);
                }
                else if (!col.Nullable && col.CanHaveDefaultValue(props))
                {
                    if (col.DataType == DataTypes.NTEXT || col.DataType == DataTypes.NVARCHAR || col.DataType == DataTypes.TEXT || col.DataType == DataTypes.VARCHAR)
                        sb.Append(" DEFAULT ''");
                }
                ret.Add(sb.ToString());
            }
            #endregion

            #region FK to add
            foreach (ForeignKeyDefinition fk in FKsToAdd)
            {
                sb = new StringBuilder();
                sb.AppendFormat("ALTER TABLE {0} \r\n  ADD CONSTRAINT `{1}`\r\n    FOREIGN KEY({2})\r\n", Name, fk.Name, fk.Column);
                sb.AppendFormat("    REFERENCES {0} ({1})\r\n", fk.ForeignTable, fk.ForeignColumn);
                switch (fk.UpdateAction)
                {
                    case ForeignKeyDefinition.CascadeActions.Cascade:
                        sb.Append("  ON UPDATE CASCADE\r\n");
                        break;
                    case ForeignKeyDefinition.CascadeActions.SetNull:
                        sb.Append("  ON UPDATE SET NULL\r\n");
                        break;
                    case ForeignKeyDefinition.CascadeActions.SetDefault:
                        sb.Append("  ON UPDATE SET DEFAULT\r\n");
                        break;
                    default:
                        sb.Append("  ON UPDATE NO ACTION\r\n");
                        break;
                }
                switch (fk.DeleteAction)
                {
                    case ForeignKeyDefinition.CascadeActions.Cascade:
                        sb.Append("  ON DELETE CASCADE");
                        break;
                    case ForeignKeyDefinition.CascadeActions.SetNull:
                        sb.Append("  ON DELETE SET NULL");
                        break;
                    case ForeignKeyDefinition.CascadeActions.SetDefault:
                        sb.Append("  ON DELETE SET DEFAULT");
                        break;
                    default:
                        sb.Append("  ON DELETE NO ACTION");
                        break;
                }
                ret.Add(sb.ToString());
            }
            #endregion

            return ret;
        }

        /// <summary>
        /// This creates a foreign key definition
        /// </summary>
        /// <param name="ForeignCol">Column in this table relating to the external table's primary key</param>
        /// <param name="PrimaryTable">External table referenced by a foreign key</param>
        /// <param name="PrimaryCol">Primary key column in the external table. (This generally has to be the same in both tables, typically named 'xxxxxID')</param>
        /// <param name="cascade">Specify how deletes should be handled on the external table</param>
        /// <returns>A foreign key definition object that can be modified for specific contexts</returns>
        public ForeignKeyDefinition AddFK(string ForeignCol, string PrimaryTable, string PrimaryCol, FKCascadeMode cascade)
        {
            return AddFK(ForeignCol, PrimaryTable, PrimaryCol, cascade, "");
        }
        /// <summary>
        /// This creates a foreign key definition
        /// </summary>
        /// <param name="SharedColumnName">The column shared by the parent (PrimaryTable) and this (child) table</param>
        /// <param name="PrimaryTable">Parent of this table in the foreign key relationship.</param>
        /// <param name="cascade">Specify how deletes should be handled on the external table</param>
        /// <returns>A foreign key definition object that can be modified for specific contexts</returns>
        public ForeignKeyDefinition AddFK(string SharedColumnName, string PrimaryTable, FKCascadeMode cascade)
        {
            return AddFK(SharedColumnName, PrimaryTable, SharedColumnName, cascade, "");
        }
        /// <summary>
        /// This creates a foreign key definition
        /// </summary>
        /// <param name="ForeignCol">Column in this table relating to the external table's primary key</param>
        /// <param name="PrimaryTable">External table referenced by a foreign key</param>
        /// <param name="PrimaryCol">Primary key column in the external table. (This generally has to be the same in both tables, typically named 'xxxxxID')</param>
        /// <param name="cascade">Specify how deletes should be handled on the external table</param>
        /// <param name="FKNameEnding">This gets appended to the auto-generated name. This is required when you have more than one FK defined between certain tables, and it needs to be different than other FKs on the table</param>
        /// <returns>A foreign key definition object that can be modified for specific contexts</returns>
        public ForeignKeyDefinition AddFK(string ForeignCol, string PrimaryTable, string PrimaryCol, FKCascadeMode cascade, string FKNameEnding)
        {
            string fkName = string.Format("FK_{0}_{1}{2}", Name, PrimaryTable, FKNameEnding);

            ForeignKeyDefinition.CascadeActions deleteAction = ForeignKeyDefinition.CascadeActions.NoAction;
            ForeignKeyDefinition fk;

            switch (cascade)
            {
                case FKCascadeMode.CascadeDelete:
                    deleteAction = ForeignKeyDefinition.CascadeActions.Cascade;
                    break;
                case FKCascadeMode.SetDefault:
                    deleteAction = ForeignKeyDefinition.CascadeActions.SetDefault;
                    break;
                case FKCascadeMode.SetNull:
                    deleteAction = ForeignKeyDefinition.CascadeActions.SetNull;
                    break;
            }

            fk = new ForeignKeyDefinition(fkName, ForeignCol, PrimaryTable, PrimaryCol, ForeignKeyDefinition.CascadeActions.NoAction, deleteAction);
            FKsToAdd.Add(fk);

            return fk;
        }

        /// <summary>
        /// This enumerated type is a shortcut for specifying how deletion is cascaded in a foreign key
        /// </summary>
        public enum FKCascadeMode
        {
            /// <summary>
            /// No cascade for deletes - DBMS won't allow an row to be deleted from the primary table if a FK reference exists in this table
            /// </summary>
            None,
            /// <summary>
            /// If a row is deleted from the primary key, autodelete rows in this table with matching FK
            /// </summary>
            CascadeDelete,
            /// <summary>
            /// If a row is deleted from the primary table, make a FK containing it in this table NULL
            /// </summary>
            SetNull,
            /// <summary>
            /// If a row is deleted from the primary key, set the FK column in this table to default (often zero)
            /// </summary>
            SetDefault
        }
    }
}
