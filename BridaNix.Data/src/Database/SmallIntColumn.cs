namespace BridaNix.Data.Database
{
	/// <summary>
	/// <para>Used to define a small integer column in a table...</para>
	/// </summary>
	public class SmallIntColumn : Column
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">The name of the column.</param>
		/// <param name="flags">Optional flags</param>
		public SmallIntColumn(string name, params string[] flags) : base(name, DataTypes.SMALLINT, 0, flags)
		{
			// Depends on the Nullable value set by the base constructor from flags. A nullable
			// column gets no default, otherwise the default is "0".
			DefaultValue = (Nullable == true) ? string.Empty : "0";
		}

		#region Overrides
		public override string DataTypeString(DBProperties props)
		{
			return "smallint";
		}

		public override string CreateTableColumnString(DBProperties props)
		{
			// Always throws, so table creation must not call this method on a small-integer
			// column.
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool CanHaveDefaultValue(DBProperties props)
		{
			return true;
		}
		#endregion
	}
}
