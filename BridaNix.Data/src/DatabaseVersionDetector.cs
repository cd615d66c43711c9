using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// Tells which SQL Server release the configured database runs on, from its product version.
	/// The answer is kept for the connection string it was asked for.
	/// </summary>
	public static class DatabaseVersionDetector
	{
		public enum SqlServerVersions
		{
			Unknown,
			Sql2000,
			Sql2005OrLater
		}

		private static string checkedConString;
		private static SqlServerVersions version = SqlServerVersions.Unknown;

		public static SqlServerVersions GetSqlVersion()
		{
			string conString = DataLayerGenerator_Settings.DBSTRING;
			if (checkedConString == conString)
				return version;

			SqlServerVersions found = SqlServerVersions.Unknown;
			try
			{
				object val = SqlHelper.ExecuteScalar(conString, CommandType.Text, "select cast(SERVERPROPERTY('ProductVersion') as varchar(50))");
				Version v;
				if (val != null && Version.TryParse(val.ToString(), out v))
				{
					found = v.Major <= 8 ? SqlServerVersions.Sql2000 : SqlServerVersions.Sql2005OrLater;
				}
			}
			catch
			{
				// Unknown: the caller falls back to unpaged queries
			}

			version = found;
			checkedConString = conString;
			return found;
		}
	}
}
