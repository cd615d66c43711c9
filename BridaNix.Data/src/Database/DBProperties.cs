/*
 * Holds the target database type and version; IsSql2005OrLater compares that version, which starts
 * at 1.1, against 9.0.
 */
using System;

namespace BridaNix.Data.Database
{
	public class DBProperties
	{
		readonly Version Sql2005Version = new Version(9, 0);

		public DBTypes DatabaseType;
		public Version DatabaseVersion = new Version(1, 1);

		public bool IsSql2005OrLater
		{
			get { return DatabaseVersion >= Sql2005Version; }
		}
	}
}
