using System;

namespace BridaNix.Data.Database
{
    /// <summary>
    /// Types of data used for queries against the database
    /// </summary>
    public enum DataTypes
    {
        /// <summary>
        /// Single bit representing true/false value
        /// </summary>
        BIT,

        /// <summary>
        /// SQL date and time datatype
        /// </summary>
        DATETIME,

        /// <summary>
        /// 32-bit integer
        /// </summary>
        INT,

        /// <summary>
        /// 16-bit integer
        /// </summary>
        SMALLINT,

        /// <summary>
        /// Varying size string
        /// </summary>
        VARCHAR,

        /// <summary>
        /// Unicode varying size string
        /// </summary>
        NVARCHAR,

        /// <summary>
        /// SQL binary datatype
        /// </summary>
        IMAGE,

        /// <summary>
        /// SQL text datatype
        /// </summary>
        TEXT,

        /// <summary>
        /// Unicode SQL text datatype
        /// </summary>
        NTEXT,

        /// <summary>
        /// 64-bit integer value
        /// </summary>
        BIGINT,

        /// <summary>
        /// Floating point decimal value
        /// </summary>
        FLOAT,

        /// <summary>
        /// GUID identifier datatype
        /// </summary>
        GUID
    }

    /// <summary>
    /// Database types that the data layer can connect to
    /// </summary>
    public enum DBTypes
    {
        /// <summary>
        /// Microsoft SQL Server
        /// </summary>
        SQLServer,

        /// <summary>
        /// MySQL Server
        /// </summary>
        MySQL
    }

}
