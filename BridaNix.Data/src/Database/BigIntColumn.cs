namespace BridaNix.Data.Database
{
	/// <summary>
	/// <para>Used to define a 64-bit integer column in a table...</para>
	/// </summary>
	public class BigIntColumn : Column
	{
		/// <summary>
		/// Constructor. A nullable or auto-number column gets no default, otherwise the default is "0".
		/// </summary>
		/// <param name="name">The name of the column.</param>
		/// <param name="flags">Optional flags</param>
		public BigIntColumn(string name, params string[] flags) : base(name, DataTypes.BIGINT, 0, flags)
		{
			DefaultValue = (Nullable || AutoNumber) ? string.Empty : "0";
		}

		#region Overrides
		public override string DataTypeString(DBProperties props)
		{
			return "bigint";
		}

		public override string CreateTableColumnString(DBProperties props)
		{
			string defaultSQLStatement = "";
			if (props.DatabaseType == DBTypes.SQLServer)
				return string.Format("[{0}] {1} {2}NULL", Name, DataTypeString(props), Nullable ? "" : "NOT ");
			if (!string.IsNullOrEmpty(DefaultValue))
				defaultSQLStatement = " DEFAULT " + DefaultValue;
			return string.Format("{0} {1} {2}NULL{3}", Name, DataTypeString(props), Nullable ? "" : "NOT ", defaultSQLStatement);
		}

		public override bool CanHaveDefaultValue(DBProperties props)
		{
			return !AutoNumber;
		}
		#endregion
	}
}
