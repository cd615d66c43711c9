using System;
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Database;
using BridaNix.Data.SpecialQueries;
using Xunit;

namespace BridaNix.Data.Tests
{
	/// <summary>
	/// The data layer on MariaDB through its MySQL path (and so through the CoreLab stand-in):
	/// DatabaseUpgrade builds the schema on an empty database, then entities go in and out.
	/// Each test class run gets its own fresh database.
	/// </summary>
	public class MySqlDataLayerTests : IDisposable
	{
		private static readonly string Host = Environment.GetEnvironmentVariable("HELPDESK_DB_HOST") ?? "127.0.0.1";
		private static readonly string User = Environment.GetEnvironmentVariable("HELPDESK_DB_USER") ?? "helpdesk";
		private static readonly string Password = Environment.GetEnvironmentVariable("HELPDESK_DB_PASSWORD") ?? "helpdesk";
		private readonly string database = "bnd_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

		public MySqlDataLayerTests()
		{
			Admin("CREATE DATABASE " + database + " CHARACTER SET utf8");
			// As the settings file does it: prefix, connection string, DatabaseType MYSQL.
			Constants.DBPrefix = "st_";
			DataLayerGenerator_Settings.DBSTRING = new ConnectionString(DataLayerGenerator_DatabaseType.MySQLDirect, database, Host, User, Password, true).ToString();
			DataLayerGenerator_Settings.type = DataLayerGenerator_DatabaseType.MySQLDirect;
			RunUpgrade();
		}

		public void Dispose()
		{
			Admin("DROP DATABASE IF EXISTS " + database);
		}

		private static void Admin(string sql)
		{
			using (var conn = new CoreLab.MySql.MySqlConnection(new ConnectionString(DataLayerGenerator_DatabaseType.MySQLDirect, "mysql", Host, User, Password, false).ToString()))
			{
				conn.Open();
				using (var cmd = new CoreLab.MySql.MySqlCommand(sql, conn))
					cmd.ExecuteNonQuery();
			}
		}

		/// <summary>The task loop of the upgrade thread, on the MySQL branch.</summary>
		private static void RunUpgrade()
		{
			var props = new DBProperties { DatabaseType = DBTypes.MySQL, DatabaseVersion = new Version(5, 5) };
			DatabaseUpgrade.RefreshAllTasks();
			for (int i = DatabaseUpgrade.GetStartTaskIndex(); i <= DatabaseUpgrade.GetStopTaskIndex(); i++)
			{
				DatabaseUpgrade.UpgradeTasks[i].Execute(props);
				DatabaseUpgrade.SetTaskComplete(i);
			}
		}

		[Fact]
		public void Upgrade_BuildsTheSchemaAndRecordsItsVersion()
		{
			Assert.False(DatabaseUpgrade.NeedsUpgrade);
			Assert.Equal(new Version(1, DatabaseUpgrade.GetStopTaskIndex()), DatabaseUpgrade.CurrentDBVersion);
			// A column that a later task adds is there.
			Assert.Equal(0, DataLayerShortcut.ExecuteScalar("select count(*) from " + TicketEntity.TableName + " where HoldStartReadUTC is not null"));
		}

		[Fact]
		public void TicketUserDepartment_SaveReadListDelete()
		{
			var dept = new DepartmentEntity { DepartmentID = 7, DisplayName = "Support", TicketsEnabled = true };
			dept.Save();
			Assert.Equal("Support", DepartmentEntity.Get(7).DisplayName);

			var user = new UserEntity { UserName = "Agent.One", DisplayName = "Agent One", Email = "One@Example.com" };
			user.Save();
			Assert.True(user.UserID > 0);
			UserEntity byName = UserEntity.GetByUsername("agent.one");
			Assert.Equal(user.UserID, byName.UserID);
			Assert.Equal("one@example.com", byName.LoweredEmail);

			var ticket = new TicketEntity { TicketNumber = "T-1", Subject = "Printer", DepartmentID = 7, GroupID = 0, UserID_Customer = user.UserID, DateOpenedUTC = new DateTime(2020, 1, 2, 3, 4, 5) };
			ticket.Save();
			TicketEntity read = TicketEntity.Get(ticket.TicketID);
			Assert.Equal("Printer", read.Subject);
			Assert.Equal(user.UserID, read.UserID_Customer);
			Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), read.DateOpenedUTC);

			// A special query over the three tables.
			List<string> subjects = QueryRunner.QueryStringList(
				"select t.Subject from " + TicketEntity.TableName + " t inner join " + DepartmentEntity.TableName + " d on d.DepartmentID = t.DepartmentID" +
				" inner join " + UserEntity.TableName + " u on u.UserID = t.UserID_Customer where u.LoweredUserName = @name",
				new System.Data.SqlClient.SqlParameter("@name", "agent.one"));
			Assert.Equal(new[] { "Printer" }, subjects);

			TicketEntity.PurgeFromDatabase(ticket.TicketID);
			UserEntity.Delete(user.UserID);
			DepartmentEntity.DeleteDepartment(7);
			Assert.Null(TicketEntity.Get(ticket.TicketID));
			Assert.Null(UserEntity.Get(user.UserID));
			Assert.True(DepartmentEntity.Get(7).IsDeleted);
		}
	}
}
