/*
 * Describes a variable-length text column for schema generation: it picks the SQL type from the
 * database type, version and UTF8 flag, and builds the column clause for CREATE TABLE. On non-SQL
 * Server targets, long lengths fall back to text, which also rules out a default value.
 */
using System;

namespace BridaNix.Data.Database
{
    public class VarCharColumn : Column
    {
        public VarCharColumn(string name, int length, params string[] flags) : base(name, DataTypes.VARCHAR, length, flags)
        {
            DefaultValue = string.Empty; // Mirror MySQL default behavior to avoid default 0 on MSSQL
        }

        /// <summary>
        /// Example: a UTF8 column of length 300 gives "text" on version 5.0.2, "varchar (300)" on
        /// 5.0.3, and "nvarchar (300)" on SQL Server; a non-UTF8 column uses plain varchar on SQL
        /// Server.
        /// </summary>
        public override string DataTypeString(DBProperties props)
        {
            if (UTF8)
            {
                if (props.DatabaseType == DBTypes.SQLServer)
                    return string.Format("nvarchar ({0})", DataLength);
                if (props.DatabaseVersion < new Version(5, 0, 3) && DataLength > 255) // UTF8 Only allowed from 4-bytes per character to 3 BUT indexes require at most 1000 BYTES.... so
                    return "text";
                if (props.DatabaseVersion >= new Version(5, 0, 3) && DataLength > 8192)
                    return "text";
                return string.Format("varchar ({0})", DataLength);
            }

            if (props.DatabaseType == DBTypes.SQLServer)
                return string.Format("varchar ({0})", DataLength);
            if (props.DatabaseVersion < new Version(5, 0, 3) && DataLength > 255)
                return "text";
            if (props.DatabaseVersion >= new Version(5, 0, 3) && DataLength > 8192)
                return "text"; // V5 introduces varchar 65,535 byte size
            return string.Format("varchar ({0})", DataLength);
        }

        /// <summary>
        /// For non-SQL Server targets this returns false exactly when DataTypeString falls back to
        /// "text", whatever the UTF8 flag.
        /// </summary>
        public override bool CanHaveDefaultValue(DBProperties props)
        {
            if (props.DatabaseType == DBTypes.SQLServer)
                return true;

            if (props.DatabaseVersion < new Version(5, 0, 3) && DataLength > 255) // UTF8 Only allowed from 4-bytes per character to 3 BUT indexes require at most 1000 BYTES.... so
                return false;
            if (props.DatabaseVersion >= new Version(5, 0, 3) && DataLength > 8192)
                return false;
            return true;
        }

        public override string CreateTableColumnString(DBProperties props)
        {
            string defaultSQLStatement = "";
            // The SQL Server clause brackets the name and never adds a DEFAULT.
            if (props.DatabaseType == DBTypes.SQLServer)
                return string.Format("[{0}] {1} {2}NULL", Name, DataTypeString(props), Nullable ? "" : "NOT ");
            // An empty DefaultValue, as set by the constructor, adds no DEFAULT clause; any other
            // value is appended as written.
            if (!string.IsNullOrEmpty(DefaultValue))
                defaultSQLStatement = " DEFAULT " + DefaultValue;
            return string.Format("{0} {1} {2}NULL{3}", Name, DataTypeString(props), Nullable ? "" : "NOT ", defaultSQLStatement);
        }
    }
}
