/*
 * Describes a boolean database column whose SQL type name is always "bit" and which always accepts
 * a default; each constructor stores that default as the text "1" or "0", and leaves it empty when
 * the column is nullable.
 */
using System;

namespace BridaNix.Data.Database
{
    public class BitColumn : Column
    {
        public BitColumn(string name, bool defaultValue, params string[] flags)
            : base(name, DataTypes.BIT,0,flags)
        {
            // Nullable is read only after the base constructor has run with the flags; for
            // example, a non-nullable column with defaultValue true gets "1".
            DefaultValue = (Nullable) ? string.Empty : ((defaultValue)? "1" : "0");
        }

		public BitColumn(string name, params string[] flags)
			: base(name, DataTypes.BIT, 0, flags)
		{
			DefaultValue = (Nullable) ? string.Empty : "0";
		}

        public override string DataTypeString(DBProperties props)
        {
            return "bit";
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
