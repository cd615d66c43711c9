/*
 * Creates foreign key definitions with both cascade actions set to NoAction.
 */
namespace BridaNix.Data.Database
{
	public class NoActionForeignKeyDefinition : ForeignKeyDefinition
	{
		/// <summary>
		/// Passes column twice, so the referenced column in foreignTable has the same name as the
		/// local one.
		/// </summary>
		public NoActionForeignKeyDefinition(string name, string column, string foreignTable)
            : base(name, column, foreignTable, column, CascadeActions.NoAction, CascadeActions.NoAction)
		{
		}

        public NoActionForeignKeyDefinition(string name, string column, string foreignTable, string foreignColumn)
            : base(name, column, foreignTable, foreignColumn, CascadeActions.NoAction, CascadeActions.NoAction)
		{
		}
	}
}
