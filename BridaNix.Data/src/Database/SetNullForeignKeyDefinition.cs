using System.Data.SqlClient;
using CoreLab.MySql;

namespace BridaNix.Data.Database
{
    /// <summary>
    /// This is a DataLayerGenerator foreign key definition that specifies automatic SET VALUE NULL on delete, and automatic cascade on update
    /// </summary>
    public class SetNullForeignKeyDefinition : ForeignKeyDefinition
    {
        /// <summary>
        /// Create a new SetNullForeignKeyDefinition
        /// </summary>
        /// <param name="name">The name of the foreign key</param>
        /// <param name="column">The column name that references the foreign table's primary key</param>
        /// <param name="foreignTable">The foreign table</param>
        public SetNullForeignKeyDefinition(string name, string column, string foreignTable)
            : base(name, column, foreignTable, column, CascadeActions.Cascade, CascadeActions.SetNull) { }
        /// <summary>
        /// Create a new SetNullForeignKeyDefinition
        /// </summary>
        /// <param name="name">The name of the foreign key</param>
        /// <param name="column">The foreign key column name</param>
        /// <param name="foreignTable">The foreign table</param>
        /// <param name="foreignColumn">The foreign column</param>
        public SetNullForeignKeyDefinition(string name, string column, string foreignTable, string foreignColumn)
            : base(name, column, foreignTable, foreignColumn, CascadeActions.Cascade, CascadeActions.SetNull) { }
    }
}
