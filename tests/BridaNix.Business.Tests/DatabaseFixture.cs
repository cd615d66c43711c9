using System;
using System.IO;
using BridaNix.Data;
using BridaNix.Data.Database;
using BridaNix.Data.DynamicConfiguration;
using BridaNix.MRS.HelperClasses;
using Xunit;

namespace BridaNix.Business.Tests
{
	/// <summary>
	/// One fresh MariaDB database per run, as the data layer's tests make it: MySQL settings, the
	/// upgrade thread's tasks on the MySQL branch, then the common objects.
	/// </summary>
	public class DatabaseFixture : IDisposable
	{
		static readonly string Host = Environment.GetEnvironmentVariable("HELPDESK_DB_HOST") ?? "127.0.0.1";
		static readonly string User = Environment.GetEnvironmentVariable("HELPDESK_DB_USER") ?? "helpdesk";
		static readonly string Password = Environment.GetEnvironmentVariable("HELPDESK_DB_PASSWORD") ?? "helpdesk";
		readonly string database = "bnb_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
		readonly string dataFolder = Path.Combine(Path.GetTempPath(), "bnb_test_" + Guid.NewGuid().ToString("N"));

		public DatabaseFixture()
		{
			Admin("CREATE DATABASE " + database + " CHARACTER SET utf8");
			GlobalSettings.DynamicSiteInfo = new DynamicSite();
			GlobalSettings.DynamicSiteInfo.DirectoryMappings["UserData"] = dataFolder;
			Constants.DBPrefix = "st_";
			DataLayerGenerator_Settings.DBSTRING = new ConnectionString(DataLayerGenerator_DatabaseType.MySQLDirect, database, Host, User, Password, true).ToString();
			DataLayerGenerator_Settings.type = DataLayerGenerator_DatabaseType.MySQLDirect;
			var props = new DBProperties { DatabaseType = DBTypes.MySQL, DatabaseVersion = new Version(5, 5) };
			DatabaseUpgrade.RefreshAllTasks();
			for (int i = DatabaseUpgrade.GetStartTaskIndex(); i <= DatabaseUpgrade.GetStopTaskIndex(); i++)
			{
				DatabaseUpgrade.UpgradeTasks[i].Execute(props);
				DatabaseUpgrade.SetTaskComplete(i);
			}
			DatabaseUpgrade.EnsureCommonObjectsLoaded("admin", "secret");
		}

		public void Dispose()
		{
			if (Environment.GetEnvironmentVariable("KEEPDB") == null) Admin("DROP DATABASE IF EXISTS " + database);
			if (Directory.Exists(dataFolder))
				Directory.Delete(dataFolder, true);
		}

		void Admin(string sql)
		{
			using (var conn = new CoreLab.MySql.MySqlConnection(new ConnectionString(DataLayerGenerator_DatabaseType.MySQLDirect, "mysql", Host, User, Password, false).ToString()))
			{
				conn.Open();
				using (var cmd = new CoreLab.MySql.MySqlCommand(sql, conn))
					cmd.ExecuteNonQuery();
			}
		}
	}

	[CollectionDefinition("database")]
	public class DatabaseCollection : ICollectionFixture<DatabaseFixture> { }
}
