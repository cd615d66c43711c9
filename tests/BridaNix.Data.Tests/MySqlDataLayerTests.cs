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

	[Collection("database")]
	public class MySqlDataLayerTests
	{
		private readonly DatabaseFixture db;

		public MySqlDataLayerTests(DatabaseFixture db)
		{
			this.db = db;
		}

		[Fact]
		public void Upgrade_BuildsTheSchemaOnAnEmptyDatabase()
		{
			Assert.Empty(db.FailedTasks);
			Assert.False(DatabaseUpgrade.NeedsUpgrade);
			Assert.Equal(new Version(1, DatabaseUpgrade.GetStopTaskIndex()), DatabaseUpgrade.CurrentDBVersion);
			// The settings came back from the file, and the common objects are there.
			Assert.Equal("st_", Constants.DBPrefix);
			Assert.True(DataLayerGenerator_Settings.IsMySQLDirect);
			Assert.NotNull(UserEntity.GetByUsername("admin"));
			Assert.NotNull(DepartmentEntity.Get(DepartmentEntity.Department_InternalUnassigned));
		}

		[Fact]
		public void TicketUserDepartment_SaveReadListDelete()
		{
			var dept = new DepartmentEntity { DepartmentID = DepartmentEntity.GetNewDepartmentID(), DisplayName = "Support", TicketsEnabled = true, BrandID = BrandEntity.GetDefaultBrand().BrandID };
			dept.Save();
			Assert.Equal("Support", DepartmentEntity.Get(dept.DepartmentID).DisplayName);

			var user = new UserEntity { UserName = "Customer.One", DisplayName = "Customer One", Email = "One@Example.com" };
			user.Save();
			Assert.True(user.UserID > 0);
			UserEntity byName = UserEntity.GetByUsername("customer.one");
			Assert.Equal(user.UserID, byName.UserID);
			Assert.Equal("one@example.com", byName.LoweredEmail);

			DateTime opened = DateTime.UtcNow.AddDays(-1);
			opened = opened.AddTicks(-(opened.Ticks % TimeSpan.TicksPerSecond));
			var ticket = new TicketEntity
			{
				TicketNumber = TicketEntity.GenerateTicketNumber(opened), Subject = "Printer", DepartmentID = dept.DepartmentID,
				GroupID = GroupEntity.Group_InternalUnassigned, UserID = UserEntity.User_Queue, UserID_Customer = user.UserID,
				TicketStatusID = 1, TicketPriorityID = 2, DateOpenedUTC = opened, IdleStartTimeUTC = opened, CustomerEmailAddress = user.Email
			};
			ticket.Save(0, InterfaceUsedTypes.AgentWebInterface);
			TicketEntity read = TicketEntity.Get(ticket.TicketID);
			Assert.Equal("Printer", read.Subject);
			Assert.Equal(user.UserID, read.UserID_Customer);
			Assert.Equal(opened, read.DateOpenedUTC);

			// The ticket list's search, by department.
			List<TicketEntity> listed = TicketLists.AdvancedSearch(new TicketSearchParameters { DepartmentID = dept.DepartmentID }, null);
			Assert.Equal(new[] { ticket.TicketID }, listed.ConvertAll(t => t.TicketID));

			TicketEntity.PurgeFromDatabase(ticket.TicketID);
			UserEntity.Delete(user.UserID);
			DepartmentEntity.DeleteDepartment(dept.DepartmentID);
			Assert.Null(TicketEntity.Get(ticket.TicketID));
			Assert.Null(UserEntity.Get(user.UserID));
			Assert.True(DepartmentEntity.Get(dept.DepartmentID).IsDeleted);
		}
	}
}
