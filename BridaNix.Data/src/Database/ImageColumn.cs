using System.Data.SqlClient;

namespace BridaNix.Data.Database
{
    /// <summary>
    /// Represents an Image Column
    /// </summary>
    public class ImageColumn : Column
    {
        /// <summary>
        /// creates a new Image column
        /// </summary>
        /// <param name="name">name of column</param>
        /// <param name="flags">flags for the column</param>
        public ImageColumn(string name, params string[] flags)
            : base(name, DataTypes.IMAGE, 0, flags)
        {
        }
        /// <summary>
        /// Returns the MySQL or Sql server flavor of the datatype
        /// </summary>
        /// <param name="props">database properties describing the environment column context</param>
        /// <returns>image for sql, longblob for MySQL</returns>
        public override string DataTypeString(DBProperties props)
        {
            if (props.DatabaseType == DBTypes.MySQL)
            {
                return "longblob";
            }
            else
            {
                return "image";
            }
        }
        /// <summary>
        ///     creates the table string
        /// </summary>
        /// <param name="props">database properties of the context the table will be created in</param>
        /// <returns>table column string</returns>
        public override string CreateTableColumnString(DBProperties props)
        {
            return "";
        }
        /// <summary>
        ///     returns boolean whether datatype is allowed to have default values, always returns false
        /// </summary>
        /// <param name="props"></param>
        /// <returns>boolean whether datatype is allowed to have default values</returns>
        public override bool CanHaveDefaultValue(DBProperties props)
        {
            return false;
        }
    }
}
