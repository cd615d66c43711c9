using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.Data.Events;
using BridaNix.Data.HelperClasses;
using BridaNix.MRS.HelperClasses;
using Xunit;

namespace BridaNix.Data.Tests
{
	/// <summary>
	/// The rules the entity jobs rest on: change flags, caches cleared by saves, settings kept in
	/// the database, and saves that fire events while the event system is off.
	/// </summary>
	[Collection("database")]
	public class DataLayerRuleTests
	{
		public DataLayerRuleTests(DatabaseFixture db) { }

		private static TicketEntity NewTicket(string subject)
		{
			var ticket = new TicketEntity
			{
				TicketNumber = TicketEntity.GenerateTicketNumber(DateTime.UtcNow), Subject = subject, DepartmentID = DepartmentEntity.Department_InternalUnassigned,
				GroupID = GroupEntity.Group_InternalUnassigned, UserID = UserEntity.User_Queue, TicketStatusID = 1, TicketPriorityID = 2,
				DateOpenedUTC = DateTime.UtcNow, IdleStartTimeUTC = DateTime.UtcNow
			};
			ticket.Save(UserEntity.User_PrimaryAdmin, InterfaceUsedTypes.AgentWebInterface);
			return ticket;
		}

		[Fact]
		public void TicketSave_ChangeFlagsDecideWhatIsLoggedAndAreClearedBySave()
		{
			TicketEntity ticket = NewTicket("Flags");
			Assert.Single(TicketEventLogEntity.GetByTicketID(ticket.TicketID, EventTypeEntity.EventTypes.Ticket_Created, false));
			int logged = TicketEventLogEntity.GetByTicketID(ticket.TicketID, null, false).Count;

			// A copy loaded from the database starts with no change flags: saving it logs nothing.
			TicketEntity copy = TicketEntity.Get(ticket.TicketID);
			copy.Save(UserEntity.User_PrimaryAdmin, InterfaceUsedTypes.AgentWebInterface);
			Assert.Equal(logged, TicketEventLogEntity.GetByTicketID(ticket.TicketID, null, false).Count);

			// One status change is logged once, with the old and the new status.
			copy.TicketStatusID = 3;
			copy.Save(UserEntity.User_PrimaryAdmin, InterfaceUsedTypes.AgentWebInterface);
			copy.Save(UserEntity.User_PrimaryAdmin, InterfaceUsedTypes.AgentWebInterface);
			Assert.Equal(logged + 1, TicketEventLogEntity.GetByTicketID(ticket.TicketID, null, false).Count);
			TicketEventLogEntity change = TicketEventLogEntity.GetByTicketID(ticket.TicketID, EventTypeEntity.EventTypes.Ticket_StatusChanged, false).Single(l => l.TicketStatusID == 3);
			Assert.Equal(1, change.OldTicketStatusID);
			Assert.Equal(3, TicketEntity.Get(ticket.TicketID).TicketStatusID);
		}

		[Fact]
		public void CachedDepartmentsAndUsers_ShowWhatWasSaved()
		{
			var dept = new DepartmentEntity { DepartmentID = DepartmentEntity.GetNewDepartmentID(), DisplayName = "Before", BrandID = BrandEntity.GetDefaultBrand().BrandID };
			dept.Save();
			Assert.Equal("Before", DepartmentCache.Get(dept.DepartmentID).DisplayName);
			dept.DisplayName = "After";
			dept.Save();
			Assert.Equal("After", DepartmentCache.Get(dept.DepartmentID).DisplayName);

			var user = new UserEntity { UserName = "cached.user", DisplayName = "Before" };
			user.Save();
			Assert.Equal("Before", UserCache.GetByUserID(user.UserID).DisplayName);
			user.DisplayName = "After";
			user.Save();
			Assert.Equal("After", UserCache.GetByUserID(user.UserID).DisplayName);
		}

		[Fact]
		public void DatabaseSettings_AreReadBackUnderTheNamesTheyAreSavedUnder()
		{
			var saved = new GlobalSettings
			{
				DB_Alert_FromAddress = "alerts@example.com",
				DB_WebSupportKBSystemRestriction = RolePermissionTypes.VerifiedUsers,
				DB_WebSupportChatSystemRestriction = RolePermissionTypes.Agents
			};
			saved.Save(GlobalSettings.SettingsLocation.Database, true);

			var loaded = new GlobalSettings();
			loaded.Load(GlobalSettings.SettingsLocation.Database);
			Assert.Equal("alerts@example.com", loaded.DB_Alert_FromAddress);
			Assert.Equal(RolePermissionTypes.VerifiedUsers, loaded.DB_WebSupportKBSystemRestriction);
			Assert.Equal(RolePermissionTypes.Agents, loaded.DB_WebSupportChatSystemRestriction);
		}

		[Fact]
		public void NewTicketTexts_AreReadBackAfterASave()
		{
			// A row as older saves wrote it, with a trailing space in its name.
			GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "newticket_customtextinfosearch ", "Old text");
			var saved = new GlobalSettings { DB_NewTicket_CustomTextDept = "Pick a department", DB_NewTicket_CustomTextInfoSearch = "Search first" };
			saved.Save(GlobalSettings.SettingsLocation.Database, true);

			var loaded = new GlobalSettings();
			loaded.Load(GlobalSettings.SettingsLocation.Database);
			Assert.Equal("Pick a department", loaded.DB_NewTicket_CustomTextDept);
			Assert.Equal("Search first", loaded.DB_NewTicket_CustomTextInfoSearch);
		}

		[Fact]
		public void BrandForUrl_IsTheBrandOfTheHostOrOfASubdomainOnly()
		{
			var brand = new BrandEntity { BrandName = "Host match", HostHeaderValue = "zq.example" };
			brand.Save();
			Assert.Equal(brand.BrandID, BrandCache.GetBrandForUrl("http://zq.example/Main/Default.aspx").BrandID);
			Assert.Equal(brand.BrandID, BrandCache.GetBrandForUrl("http://help.zq.example:8080/").BrandID);
			Assert.Equal(BrandEntity.GetDefaultBrand().BrandID, BrandCache.GetBrandForUrl("http://azq.example/").BrandID);
		}

		/// <summary>Makes the table's next key the given one, runs the insert, then removes the row and the gap.</summary>
		private static void WithNextKey(string table, string keyColumn, long key, Action insert)
		{
			DataLayerShortcut.ExecuteNonQuery("alter table " + table + " auto_increment = " + key);
			try
			{
				insert();
			}
			finally
			{
				DataLayerShortcut.ExecuteNonQuery("delete from " + table + " where " + keyColumn + " >= " + key);
				DataLayerShortcut.ExecuteNonQuery("alter table " + table + " auto_increment = 1");
			}
		}

		[Fact]
		public void NewRows_KeepKeysBeyondTheInt32Range()
		{
			const long key = 3000000000L;
			var cookie = new UserTrackingCookieEntity();
			WithNextKey(UserTrackingCookieEntityBase.TableName, "UserTrackingCookieID", key, () =>
			{
				cookie.Save();
				Assert.Equal(key, cookie.UserTrackingCookieID);
				Assert.NotNull(UserTrackingCookieEntity.Get(key));
			});

			TicketEntity ticket = NewTicket("Long key");
			var message = new TicketMessageEntity { TicketID = ticket.TicketID, Subject = "Long key", BodyText = "Hello", BodyHtml = "", FromAddress = "a@example.com", ToAddress = "b@example.com", SmtpMessageGuid = "", DateReceivedUTC = DateTime.UtcNow };
			WithNextKey(TicketMessageEntityBase.TableName, "TicketMessageID", key, () =>
			{
				message.Save(UserEntity.User_PrimaryAdmin, InterfaceUsedTypes.AgentWebInterface);
				Assert.Equal(key, message.TicketMessageID);
			});
		}

		[Fact]
		public void EventSetup_ReportsAnUnreadableHooksFileToItsLogger()
		{
			string folder = Path.Combine(Path.GetTempPath(), "events-" + Guid.NewGuid().ToString("n"));
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "eventHooks.xml"), "<EventHooks><Hook");
			var logged = new List<string>();
			try
			{
				EventRoot.Setup(folder, (text, level) => logged.Add(text));
				Assert.Contains(folder, Assert.Single(logged));
			}
			finally
			{
				EventRoot.eventManager = null;
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void KbArticleDelete_WorksWithTheEventSystemOff()
		{
			KbArticleEntity article = KbArticleEntity.GetAll().First();
			article.MarkDeleted(UserEntity.Get(UserEntity.User_PrimaryAdmin), true);
			Assert.True(KbArticleEntity.Get(article.KbArticleID).IsDeleted);
		}
	}
}
