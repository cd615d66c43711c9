/*
 * Describes a database column of datetime type with no size, whose SQL type name is always
 * "datetime" whatever the database properties are, and which permits a default value that starts
 * out empty.
 */
using System;

namespace BridaNix.Data.Database
{
	public class DateTimeColumn : Column
	{
		public DateTimeColumn(string name, params string[] flags)
			: base(name, DataTypes.DATETIME, 0, flags)
		{
			DefaultValue = string.Empty;
		}

		public override string DataTypeString(DBProperties props)
		{
			return "datetime";
		}

		public override string CreateTableColumnString(DBProperties props)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override bool CanHaveDefaultValue(DBProperties props)
		{
			return true;
		}
	}
}
