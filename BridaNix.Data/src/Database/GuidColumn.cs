using System;

namespace BridaNix.Data.Database
{
    /// <summary>
    /// A column containing GUIDs
    /// </summary>
    public class GuidColumn : Column
    {
        /// <summary>
        /// Initializes an instance of the GUID column type
        /// </summary>
        /// <param name="name">The name of the column</param>
        /// <param name="flags">Flags passed to the constructor of <see cref="Column">column</see>. See <see cref="ColumnFlags">flags</see> for possible values</param>
        public GuidColumn(string name, params string[] flags)
            : base(name, DataTypes.GUID, 1, flags)
        {
            DefaultValue = String.Empty;
        }

        /// <summary>
        /// Returns the column data type
        /// </summary>
        /// <param name="props">Database properties</param>
        /// <returns>Column data type</returns>
        public override string DataTypeString(DBProperties props)
        {
            // varchar(36) fits the hyphenated text form of a GUID: 32 hex digits plus 4 hyphens.
            return props.DatabaseType == DBTypes.SQLServer ? "uniqueidentifier" : "varchar(36)";
        }

        /// <summary>
        /// Returns the column string for creating a table
        /// </summary>
        /// <returns>Column's string value</returns>
        public override string CreateTableColumnString(DBProperties props)
        {
            // The SQL Server form brackets the name and never adds a DEFAULT clause, for example
            // "[Id] uniqueidentifier NOT NULL".
            if (props.DatabaseType == DBTypes.SQLServer)
                return String.Format("[{0}] {1} {2}NULL", Name, DataTypeString(props), Nullable ? "" : "NOT ");
            string paddedDefaultValue = "";
            // A DEFAULT clause is added only when DefaultValue is non-empty. Because the
            // constructor sets it empty, none is added unless it is changed later.
            if (!String.IsNullOrEmpty(DefaultValue))
                paddedDefaultValue = " DEFAULT " + DefaultValue;
            // For example, a non-nullable column "Id" with no default gives "Id varchar(36) NOT
            // NULL".
            return String.Format("{0} {1} {2}NULL{3}", Name, DataTypeString(props), Nullable ? "" : "NOT ", paddedDefaultValue);
        }

        /// <summary>
        /// Returns if this column can have a default value on table creation
        /// </summary>
        /// <returns>Default value flag</returns>
        public override bool CanHaveDefaultValue(DBProperties props)
        {
            // This is false for every database type.
            return false;
        }
    }
}
