/*
 * Turns an abstract column type and a length into the SQL type name text for one database engine,
 * fixed by the engine and server version given to the constructor. SQL Server has its own mapping
 * table. MySQL and any other engine value share the MySQL table, where the server version decides
 * when a variable-length string becomes text. ToString reads only the two fields set in the
 * constructor.
 */
using System;
using BridaNix.Data.Utilities;

namespace BridaNix.Data.Database
{
    public class DataTypeInfo
    {
        private readonly DBTypes DbType;
        private readonly Version DbVersion;

        /// <summary>
        /// Both values are fixed for the life of the instance; DbVersion is read only in the MySQL
        /// branch.
        /// </summary>
        public DataTypeInfo(DBTypes dbtype, Version dbversion)
        {
            this.DbType = dbtype;
            this.DbVersion = dbversion;
        }

        /// <summary>
        /// Only VARCHAR, NVARCHAR and FLOAT use DataLength; the other types ignore it. For example,
        /// SQL Server with NVARCHAR and 50 gives "nvarchar (50)".
        /// </summary>
        public String ToString(DataTypes t, int DataLength)
        {
            switch (DbType)
            {
                case DBTypes.SQLServer:
                    #region Sql Server
                    switch (t)
                    {
                        case DataTypes.BIT:
                            return "bit";

                        case DataTypes.DATETIME:
                            return "datetime";

                        case DataTypes.INT:
                            return "int";

                        case DataTypes.SMALLINT:
                            return "smallint";

                        case DataTypes.VARCHAR:
                            return String.Format("varchar ({0})", DataLength);

                        case DataTypes.NVARCHAR:
                            return String.Format("nvarchar ({0})", DataLength);

                        case DataTypes.IMAGE:
                            return "image";

                        case DataTypes.TEXT:
                            return "text";

                        case DataTypes.NTEXT:
                            return "ntext";

                        case DataTypes.BIGINT:
                            return "bigint";

                        case DataTypes.FLOAT:
                            // The length is written as the float precision, so 53 gives
                            // "float(53)".
                            return String.Format("float({0})", DataLength);

                        case DataTypes.GUID:
                            return "uniqueidentifier";
                    }
                    #endregion
                    // This is reached only for a type with no SQL Server mapping, and control then
                    // ends at the final return.
                    break;

                case DBTypes.MySQL:
                // Because default shares this branch, any DBTypes value other than SQLServer gets
                // MySQL type names.
                default:
                    #region MYSQL
                    switch (t)
                    {
                        case DataTypes.BIGINT:
                            return "bigint";

                        case DataTypes.BIT:
                            return "bit";

                        case DataTypes.DATETIME:
                            return "datetime";

                        case DataTypes.INT:
                            return "int";

                        case DataTypes.SMALLINT:
                            return "smallint";

                        case DataTypes.VARCHAR:
                        // NVARCHAR has no separate MySQL mapping, so it produces the same names as
                        // VARCHAR.
                        case DataTypes.NVARCHAR:
                            // The version picks the length cutoff. On 5.0.2 a length of 300 gives
                            // "text". On 5.0.3, 300 gives "varchar (300)" and 9000 gives "text".
                            if (DbVersion < new Version(5, 0, 3) && DataLength > 255)
                                return "text";
                            if (DbVersion >= new Version(5, 0, 3) && DataLength > 8192)
                                return "text";
                            return String.Format("varchar ({0})", DataLength);

                        case DataTypes.IMAGE:   // in mysql, Blobs cannot have defaults, nor can they be indexed, and are always nullable
                            return "longblob";

                        case DataTypes.TEXT:
                            return "text";

                        // NTEXT and TEXT both map to plain text here.
                        case DataTypes.NTEXT:
                            return "text";

                        case DataTypes.FLOAT:
                            return String.Format("float({0})", DataLength);

                        case DataTypes.GUID:
                            return "uniqueidentifier";
                    }
                    #endregion
                    break;
            }
            // Any type not matched in the selected branch falls through to this empty result.
            return "";
        }
    }
}
