using System;
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Database;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.SpecialQueries;
using Xunit;

namespace BridaNix.Data.Tests
{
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
		public void AlterTable_ChangingAnAutoNumberColumnsTypeOnSqlServer_GivesAnAlterColumnWithoutIdentity()
		{
			var alter = new AlterTableTask("st_Things");
			alter.ColumnsToChangeType.Add(new BigIntColumn("ThingID", Column.FLAG_AUTONUMBER));
			Assert.Equal(new[] { "ALTER TABLE [dbo].[st_Things]\r\n  ALTER COLUMN [ThingID] bigint NOT NULL" }, alter.RenderString(new DBProperties { DatabaseType = DBTypes.SQLServer }));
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
			Assert.True(UserEntity.Get(user.UserID).IsDeleted);
			Assert.True(DepartmentEntity.Get(dept.DepartmentID).IsDeleted);
		}

		[Fact]
		public void DepartmentInChatImageConfig_SavedTwice()
		{
			var link = new DepartmentInChatImageConfigEntity { ChatImageConfigID = 4711, DepartmentID = DepartmentEntity.Department_InternalUnassigned };
			link.Save();
			// The second save is an update of the stored row.
			link.Save();
			Assert.NotNull(DepartmentInChatImageConfigEntity.Get(4711, DepartmentEntity.Department_InternalUnassigned));
			DepartmentInChatImageConfigEntity.DeleteForChatImageConfig(4711);
		}

		[Fact]
		public void EmailAddress_NotStoredGivesNoEntity()
		{
			// Longer than the column, so the row cannot be stored.
			string address = new string('a', 300) + "@example.com";
			Assert.Null(EmailAddressEntity.GetByAddress(address, true));
		}

		[Fact]
		public void SearchTokens_EmptyIdListsChangeNothing()
		{
			SearchTokenInChatEntity.DeleteForChatIDs(new List<int>());
			SearchTokenInChatEntity.SetChatsToIndexed(new List<int>());
			SearchTokenInKBArticleEntity.DeleteForKbArticleIDs(new List<int>());
			SearchTokenInKBArticleEntity.SetArticlesToIndexed(new List<int>());
			SearchTokenInTicketEntity.DeleteForTicketIDs(new List<int>());
			SearchTokenInTicketEntity.SetTicketsToIndexed(new List<int>());
		}

		[Fact]
		public void SearchFields_ChatCommentBodySearchesChatComments()
		{
			Assert.True(SearchFieldEntity.Get((int)SearchFieldEntity.SearchFields.ChatComment_Body).isChatCommentField);
		}

		[Fact]
		public void Translations_OfAMissingArticleOrNewsItemAreNone()
		{
			Assert.Empty(KbArticleTranslationEntity.GetAllRelated(987654, false));
			Assert.Empty(NewsItemTranslationEntity.GetAllRelated(987654, false));
		}

		[Fact]
		public void BrandedItems_ShownInAllBrandsAreLeftOut()
		{
			int admin = UserEntity.GetByUsername("admin").UserID;
			BrandEntity brand = BrandEntity.GetDefaultBrand();
			var news = new NewsItemEntity { Subject = "For all brands", EventDateUTC = DateTime.UtcNow, DisplayInAllBrands = true };
			news.Save(admin);
			NewsItemBrandEntity.SaveNewMappingsForNewsItem(news, new List<int> { brand.BrandID });
			var article = new KbArticleEntity { Subject = "For all brands", DisplayInAllBrands = true };
			article.Save(admin);
			KbArticleBrandEntity.SaveNewMappingsForKBArticle(article, new List<int> { brand.BrandID });

			Assert.DoesNotContain(NewsItemEntity.GetBrandedNewsItemsNotDisplayInAllBrands(brand), n => n.NewsItemID == news.NewsItemID);
			Assert.DoesNotContain(KbArticleEntity.GetBrandedKbArticlesNotDisplayInAllBrands(brand), a => a.KbArticleID == article.KbArticleID);

			NewsItemEntity.PurgeFromDatabase(news.NewsItemID);
			KbArticleEntity.PurgeFromDatabase(article.KbArticleID);
		}
	}
}
