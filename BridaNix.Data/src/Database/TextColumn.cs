using System;

namespace BridaNix.Data.Database
{
    /// <summary>Column for text values</summary>
    public class TextColumn : Column
    {
        private readonly ColumnTypeMode _columnType;

        /// <summary>Column type for TEXT</summary>
        /// <param name="name">The name of the field</param>
        /// <param name="flags">Any flags to apply when creating</param>
        public TextColumn(string name, params string[] flags) : base(name, DataTypes.TEXT, 0, flags)
        {
            base.DefaultValue = string.Empty;
        }

        /// <summary>Column type for TEXT</summary>
        /// <param name="name">The name of the field</param>
        /// <param name="type">The type of text column</param>
        /// <param name="flags">Any flags to apply when creating</param>
        public TextColumn(string name, ColumnTypeMode type, params string[] flags) : base(name, DataTypes.TEXT, 0, flags)
        {
            base.DefaultValue = string.Empty;
            _columnType = type;
        }

        /// <summary>Returns the datatype string by database type</summary>
        /// <param name="props">The database properties</param>
        /// <returns>The datatype for the field in the database</returns>
        public override string DataTypeString(DBProperties props)
        {
            // On SQL Server the ColumnTypeMode is ignored, and only the UTF8 setting picks between
            // ntext and text.
            switch (props.DatabaseType)
            {
                case DBTypes.SQLServer: return UTF8 ? "ntext" : "text";
                default:
                    // The MySQL-style types honour the mode, and ShortText falls through to plain
                    // "text".
                    if (_columnType == ColumnTypeMode.MediumText) return "mediumtext";
                    if (_columnType == ColumnTypeMode.LongText) return "longtext";
                    return "text";
            }
        }

        /// <summary>Returns the create table statement for this column</summary>
        public override string CreateTableColumnString(DBProperties props)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>Tells if the text has default values</summary>
        /// <param name="props">The database properties</param>
        /// <returns>True if yes, false if not</returns>
        public override bool CanHaveDefaultValue(DBProperties props)
        {
            // A default value is allowed only on SQL Server. MySQL does not accept defaults on
            // TEXT columns, so the empty-string default set in the constructors applies there
            // only.
            return props.DatabaseType == DBTypes.SQLServer;
        }

        /// <summary>Describes the type of text column</summary>
        public enum ColumnTypeMode
        {
            /// <summary>Short text</summary>
            ShortText,
            /// <summary>Medium text only supported by MySQL</summary>
            MediumText,
            /// <summary>Long text only supported by MySQL</summary>
            LongText
        }
    }
}
