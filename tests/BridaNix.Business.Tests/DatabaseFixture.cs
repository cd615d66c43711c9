using System;
using System.Collections.Generic;
using System.IO;
using BridaNix.Data;
using BridaNix.Data.Database;
using BridaNix.Data.DynamicConfiguration;
using BridaNix.Data.SpecialQueries;
using BridaNix.MRS.HelperClasses;
using Xunit;

namespace BridaNix.Business.Tests
{
	/// <summary>
	/// One fresh MariaDB database per run, made as BridaNix.Data.Tests makes it: the settings file
	/// written and loaded (MYSQL, prefix, connection string), the upgrade thread's tasks on the MySQL
	/// branch, then the common objects.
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
			var wizard = new GlobalSettings { DatabaseType = "MYSQL", DBPrefix = "st_", AdminUserName = "admin", AdminPassword = "secret" };
			wizard.ConnectionString = new ConnectionString(DataLayerGenerator_DatabaseType.MySQLDirect, database, Host, User, Password, true).ToString();
			wizard.Save(GlobalSettings.SettingsLocation.File, true);

			GlobalSettings settings = GlobalSettings.Settings;
			var versions = new List<string>();
			QueryRunner.ExecuteReader((reader, o) => versions.Add(reader["Value"].ToString()), null, "SHOW VARIABLES LIKE \"version\"");
			var props = new DBProperties { DatabaseType = DBTypes.MySQL, DatabaseVersion = new Version(versions[0].Split('-')[0]) };
			DatabaseUpgrade.RefreshAllTasks();
			for (int i = DatabaseUpgrade.GetStartTaskIndex(); i <= DatabaseUpgrade.GetStopTaskIndex(); i++)
			{
				DatabaseUpgrade.UpgradeTasks[i].RenderString(props);
				DatabaseUpgrade.UpgradeTasks[i].Execute(props);
				DatabaseUpgrade.SetTaskComplete(i);
			}
			DatabaseUpgrade.EnsureCommonObjectsLoaded(settings.AdminUserName, settings.AdminPassword);
		}

		public void Dispose()
		{
			Admin("DROP DATABASE IF EXISTS " + database);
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
