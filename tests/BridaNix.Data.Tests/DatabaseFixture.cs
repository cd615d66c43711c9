using System;
using System.Collections.Generic;
using System.IO;
using BridaNix.Data;
using BridaNix.Data.Database;
using BridaNix.Data.DynamicConfiguration;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.SpecialQueries;
using BridaNix.MRS.HelperClasses;
using Xunit;

namespace BridaNix.Data.Tests
{
	/// <summary>
	/// One fresh MariaDB database per run, set up the way the program does it: the database
	/// settings go into the settings file, the settings singleton loads it at start (prefix,
	/// connection string, DatabaseType MYSQL), and the schema is made by the upgrade thread's
	/// steps on the MySQL branch, then the common objects are ensured.
	/// </summary>
	public class DatabaseFixture : IDisposable
	{
		public static readonly string Host = Environment.GetEnvironmentVariable("HELPDESK_DB_HOST") ?? "127.0.0.1";
		public static readonly string User = Environment.GetEnvironmentVariable("HELPDESK_DB_USER") ?? "helpdesk";
		public static readonly string Password = Environment.GetEnvironmentVariable("HELPDESK_DB_PASSWORD") ?? "helpdesk";
		public readonly string Database = "bnd_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
		public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "bnd_test_" + Guid.NewGuid().ToString("N"));
		/// <summary>Tasks that threw, as "index: message" (the thread reports them and goes on).</summary>
		public readonly List<string> FailedTasks = new List<string>();

		public DatabaseFixture()
		{
			Admin("CREATE DATABASE " + Database + " CHARACTER SET utf8");

			// The database settings page: settings written to the file.
			GlobalSettings.DynamicSiteInfo = new DynamicSite();
			GlobalSettings.DynamicSiteInfo.DirectoryMappings["UserData"] = DataFolder;
			var wizard = new GlobalSettings { DatabaseType = "MYSQL", DBPrefix = "st_", AdminUserName = "admin" };
			wizard.ConnectionString = new ConnectionString(DataLayerGenerator_DatabaseType.MySQLDirect, Database, Host, User, Password, true).ToString();
			wizard.AdminPassword = "secret";
			wizard.Save(GlobalSettings.SettingsLocation.File, true);

			// Start: the settings are loaded from the file, then the upgrade thread runs.
			GlobalSettings settings = GlobalSettings.Settings;
			var props = new DBProperties { DatabaseType = DBTypes.SQLServer };
			if (ConnectionString.Parse(settings.ConnectionString).DatabaseType == DataLayerGenerator_DatabaseType.MySQLDirect)
			{
				props.DatabaseType = DBTypes.MySQL;
				var versions = new List<string>();
				QueryRunner.ExecuteReader((reader, o) => versions.Add(reader["Value"].ToString()), null, "SHOW VARIABLES LIKE \"version\"");
				props.DatabaseVersion = new Version(versions[0].Split('-')[0]);
			}
			DatabaseUpgrade.RefreshAllTasks();
			int endID = DatabaseUpgrade.GetStopTaskIndex();
			for (int i = DatabaseUpgrade.GetStartTaskIndex(); i <= endID; i++)
			{
				Task t = DatabaseUpgrade.UpgradeTasks[i];
				try
				{
					t.RenderString(props);
					t.Execute(props);
					DatabaseUpgrade.SetTaskComplete(i);
				}
				catch (Exception ex)
				{
					FailedTasks.Add(i + ": " + ex.Message);
				}
			}
			DatabaseUpgrade.EnsureCommonObjectsLoaded(settings.AdminUserName, settings.AdminPassword);
		}

		public void Dispose()
		{
			Admin("DROP DATABASE IF EXISTS " + Database);
			if (Directory.Exists(DataFolder))
				Directory.Delete(DataFolder, true);
		}

		private void Admin(string sql)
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
