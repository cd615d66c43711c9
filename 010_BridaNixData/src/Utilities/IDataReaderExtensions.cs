namespace System.Data
{
	/// <summary>
	/// Reads a named column of the current row, giving null (or the default passed in) when the
	/// column holds DBNull.
	/// </summary>
	public static class IDataReader_ExtensionMethods7BCA73B06BAB478aA3AC6AC60979BA25
	{
		public static int? ReadInt32(this IDataReader reader, string column)
		{
			object o = reader[column];
			return o == DBNull.Value || o == null ? (int?)null : Convert.ToInt32(o);
		}

		public static int ReadInt32(this IDataReader reader, string column, int defaultValue)
		{
			return reader.ReadInt32(column) ?? defaultValue;
		}

		public static bool? ReadBool(this IDataReader reader, string column)
		{
			object o = reader[column];
			return o == DBNull.Value || o == null ? (bool?)null : Convert.ToBoolean(o);
		}

		public static bool ReadBool(this IDataReader reader, string column, bool defaultValue)
		{
			return reader.ReadBool(column) ?? defaultValue;
		}

		public static string ReadString(this IDataReader reader, string column)
		{
			return reader.ReadString(column, null);
		}

		public static string ReadString(this IDataReader reader, string column, string defaultValue)
		{
			object o = reader[column];
			return o == DBNull.Value || o == null ? defaultValue : o.ToString();
		}
	}
}
