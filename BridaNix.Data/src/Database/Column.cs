using System;

namespace BridaNix.Data.Database
{
	/// <summary>
	/// Describes a table column for building CREATE TABLE statements. Subclasses give the type name
	/// for each database.
	/// </summary>
	public abstract class Column
	{
        /// <summary>
        /// Incoming flags are lowercased before they are compared, so these constants must stay
        /// lowercase or they will never match.
        /// </summary>
        public const string FLAG_AUTONUMBER = "autonumber";
        public const string FLAG_NULLABLE = "null";
        public const string FLAG_PK = "pk";
        public const string FLAG_UNIQUE = "unique";
		public const string FLAG_UTF8 = "utf8";

		/// <summary>
		/// Every boolean starts false, and SetFlags can only turn them on.
		/// </summary>
		public bool AutoNumber = false;
		public string DefaultValue = string.Empty;
		public int DataLength;
		public DataTypes DataType;
		public string Name = string.Empty;
		public bool Nullable = false;
		public bool PrimaryKey = false;
		public bool Unique = false;
		public bool UTF8 = false;

		protected Column(string name, DataTypes dtype, int dlength, params string[] flags)
		{
			Name = name;
			DataType = dtype;
			DataLength = dlength;
			SetFlags(flags);
		}

		/// <summary>
		/// Flags are matched without regard to case. Unknown flags are ignored, and a flag can only
		/// set a property to true, never clear it.
		/// </summary>
		protected void SetFlags(params string[] items)
		{
            // An explicit null passed for the params array arrives here as null and leaves every
            // flag unset.
            if (items == null)
                return;
            
            foreach (string item in items)
			{
                // A null entry inside the array throws a NullReferenceException here.
                switch (item.ToLowerInvariant())
                {
                    case FLAG_NULLABLE:
                        Nullable = true;
                        break;
                    case FLAG_PK:
                        PrimaryKey = true;
                        break;
                    case FLAG_AUTONUMBER:
                        AutoNumber = true;
                        break;
                    case FLAG_UNIQUE:
                        Unique = true;
                        break;
                    case FLAG_UTF8:
                        UTF8 = true;
                        break;
                }
			}
		}

        /// <summary>
		/// Returns the data type of this column in a specified database format
		/// </summary>
        /// <param name="props">The specification of the database type to return the string for</param>
		/// <returns>The data type name of this column using the specified database format</returns>
        public abstract string DataTypeString(DBProperties props);

		/// <summary>
		/// Tells whether this column can have a default value in a specified database format
		/// </summary>
        /// <param name="props">The specification of the database type to check</param>
		/// <returns>True if a default value is allowed for this column using the specified database format</returns>
        public abstract bool CanHaveDefaultValue(DBProperties props);

		/// <summary>
		/// Exports this column to a specified database format as a string used to create a table
		/// </summary>
        /// <param name="props">The specification of the database type to return the string for</param>
		/// <returns>The string representation of this column for a CREATE TABLE query using the specified database format</returns>
        public abstract string CreateTableColumnString(DBProperties props);
	}

	/// <summary>
	/// An auto-number column
	/// </summary>
	public class AutoNumberColumn : Column
	{
		/// <summary>
		/// Only the SQL Server branch of CreateTableColumnString uses the seed.
		/// </summary>
		public int AutoNumberSeed = 1;

		/// <summary>
		/// Always an int column, marked as primary key and auto-number; the data length is 0
		/// because int has no length.
		/// </summary>
		public AutoNumberColumn(string name)
			: base(name, DataTypes.INT, 0, FLAG_PK, FLAG_AUTONUMBER)
		{
			//Make sure no inherited default value stays
			DefaultValue = string.Empty;
		}

		public AutoNumberColumn(string name, bool primarykey)
			: this(name)
		{
			// Runs after the base constructor has set PrimaryKey, so passing false removes the
			// primary key flag.
			PrimaryKey = primarykey;
		}

		/// <summary>
		/// The seed is set last, after the chained constructors have applied the flags and the
		/// primary key choice.
		/// </summary>
		public AutoNumberColumn(string name, bool primarykey, int startindex)
			: this(name, primarykey)
		{
			AutoNumberSeed = startindex;
		}

        public override string DataTypeString(DBProperties props)
		{
			return "int";
		}

        /// <summary>
        /// SQL Server uses IDENTITY(seed,1); example: seed 100 gives keys 100, 101, and so on. The
        /// other path leaves out the seed, so AutoNumberSeed is not applied there. Names are
        /// bracketed only for SQL Server.
        /// </summary>
        public override string CreateTableColumnString(DBProperties props)
		{
            if (props.DatabaseType == DBTypes.SQLServer)
				return string.Format("[{0}] {1} IDENTITY ({2},1) NOT NULL", Name, DataTypeString(props), AutoNumberSeed);
			else
				return string.Format("{0} {1} NOT NULL AUTO_INCREMENT", Name, DataTypeString(props));
		}

        /// <summary>
        /// Always false, which matches the constructor clearing DefaultValue.
        /// </summary>
        public override bool CanHaveDefaultValue(DBProperties props)
		{
			return false;
		}
	}
}
