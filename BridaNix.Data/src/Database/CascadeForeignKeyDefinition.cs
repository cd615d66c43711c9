namespace BridaNix.Data.Database
{
	/// <summary>
	/// ForeignKeyDefinition set to cascade
	/// </summary>
	public class CascadeForeignKeyDefinition : ForeignKeyDefinition
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Name of this foreign key</param>
		/// <param name="column">Name of column on this table</param>
		/// <param name="foreignTable">Name of foreign table connecting to</param>
		public CascadeForeignKeyDefinition(string name, string column, string foreignTable)
			: base(name, column, foreignTable, column, CascadeActions.Cascade, CascadeActions.Cascade)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Name of this foreign key</param>
		/// <param name="column">Name of column on this table</param>
		/// <param name="foreignTable">Name of foreign table connecting to</param>
        /// <param name="foreignColumn">Col of column on the foreign table connecting to</param>
        public CascadeForeignKeyDefinition(string name, string column, string foreignTable, string foreignColumn)
            : base(name, column, foreignTable, foreignColumn, CascadeActions.Cascade, CascadeActions.Cascade)
        {
        }
    }
}
