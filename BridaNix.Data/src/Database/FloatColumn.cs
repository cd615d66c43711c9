/*
 * Describes a float column with a data length of 53, rendered in type strings as float(53). It
 * allows a default value, which is "0" for non-nullable columns and an empty string otherwise.
 */
using System;
using System.Data.SqlClient;

namespace BridaNix.Data.Database
{
	public class FloatColumn : Column
	{
		public FloatColumn(string name, params string[] flags) : base(name, DataTypes.FLOAT, 53, flags)
		{			this.DefaultValue = !this.Nullable? "0" : string.Empty;		}		public override string DataTypeString(DBProperties props)
		{
			return string.Format("float({0})", this.DataLength);
		}
		
		public override string CreateTableColumnString(DBProperties props)
		{
			return "";
		}
		
		public override bool CanHaveDefaultValue(DBProperties props)
		{
			return true;
		}
	}
}
