using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.SpecialQueries;
using Xunit;

namespace BridaNix.Data.Tests
{
	/// <summary>
	/// The list pages' searches (users, chats, news, canned replies, tickets, popular articles):
	/// their filters, and the total and page they return; and the directory sign-in when no
	/// directory answers.
	/// </summary>
	[Collection("database")]
	public class SearchQueryTests
	{
		public SearchQueryTests(DatabaseFixture db) { }

		private static UserEntity NewUser(string name, bool deleted, params short[] roles)
		{
			var user = new UserEntity { UserName = name, DisplayName = name, Email = name + "@example.com", IsDeleted = deleted };
			user.Save();
			foreach (short role in roles)
				new UserInRoleEntity { UserID = user.UserID, RoleID = role, DateAddedUTC = DateTime.UtcNow }.Save();
			return user;
		}

		[Fact]
		public void UserList_PagesTheUsersOfARoleOrOfNoRole()
		{
			NewUser("pq.agent1", false, RoleEntity.Role_Agent);
			NewUser("pq.agent2", false, RoleEntity.Role_Agent);
			NewUser("pq.agent3", false, RoleEntity.Role_Agent);
			NewUser("pq.none", false);
			NewUser("pq.gone", true);

			int total;
			var first = UserEntity.GetAllWithPaging(0, 2, RoleEntity.Role_Agent, null, "PQ.", null, null, null, "UserName desc", out total, false, false);
			Assert.Equal(3, total);
			Assert.Equal(new[] { "pq.agent3", "pq.agent2" }, first.Select(u => u.UserName));
			var second = UserEntity.GetAllWithPaging(1, 2, RoleEntity.Role_Agent, null, "pq.", null, null, null, "UserName desc", out total, false, false);
			Assert.Equal(new[] { "pq.agent1" }, second.Select(u => u.UserName));

			// Role 0 lists the users in no role; with deleted set it lists the deleted users.
			Assert.Equal(new[] { "pq.none" }, UserEntity.GetAllWithPaging(0, 10, 0, null, "pq.", null, null, null, null, out total, false, false).Select(u => u.UserName));
			Assert.Equal(new[] { "pq.gone" }, UserEntity.GetAllWithPaging(0, 10, 0, null, "pq.", null, null, null, "x; drop table y", out total, true, false).Select(u => u.UserName));
		}

		[Fact]
		public void ChatList_FindsTheQueueAnAgentsChatsAndWords()
		{
			var dept = new DepartmentEntity { DepartmentID = DepartmentEntity.GetNewDepartmentID(), DisplayName = "Chat search", ChatEnabled = true, BrandID = BrandEntity.GetDefaultBrand().BrandID };
			dept.Save();
			DateTime started = DateTime.UtcNow.AddHours(-1);
			Func<int, bool, ChatEntity> newChat = (userID, ended) =>
			{
				var chat = new ChatEntity
				{
					ChatNumber = "CS-" + Guid.NewGuid().ToString("N").Substring(0, 8), ChatGuid = Guid.NewGuid().ToString(), DepartmentID = dept.DepartmentID,
					GroupID = GroupEntity.Group_InternalUnassigned, UserID = userID, DateStartedUTC = started, CustomerDisplayName = "Visitor"
				};
				if (ended)
					chat.DateEndedUTC = started.AddMinutes(5);
				chat.Save(0, InterfaceUsedTypes.BackgroundProcess);
				return chat;
			};
			ChatEntity queued = newChat(0, false);
			ChatEntity agents = newChat(UserEntity.User_PrimaryAdmin, false);
			ChatEntity ended = newChat(UserEntity.User_PrimaryAdmin, true);

			// The queue: active chats that no agent holds.
			var queue = ChatLists.AdvancedSearch(new ChatSearchParameters { DepartmentID = dept.DepartmentID, InsertNullUserID = true, IsActive = true, IsDeleted = false }, null);
			Assert.Equal(new[] { queued.ChatID }, queue.Select(c => c.ChatID));

			// An agent's chats, one per page, with the total over all pages.
			int total;
			var page = ChatLists.AdvancedSearch(new ChatSearchParameters { DepartmentID = dept.DepartmentID, UserID = UserEntity.User_PrimaryAdmin }, 1, 1, out total, UserEntity.User_PrimaryAdmin);
			Assert.Equal(2, total);
			Assert.Single(page);

			// Words are found through the chat's search tokens; a blank token list finds nothing.
			new SearchTokenInChatEntity { ChatID = ended.ChatID, SearchTokenID = 9177, SearchFieldID = 7, TokenCount = 1 }.Save();
			Assert.Equal(new[] { ended.ChatID }, ChatLists.AdvancedSearch(new ChatSearchParameters { DepartmentID = dept.DepartmentID, SearchStringTokenList = "9177" }, null).Select(c => c.ChatID));
			Assert.Empty(ChatLists.AdvancedSearch(new ChatSearchParameters { DepartmentID = dept.DepartmentID, SearchStringTokenList = " " }, null));

			// An agent who is no administrator and in no group sees only his own chats.
			UserEntity plain = NewUser("cs.plain", false, RoleEntity.Role_Agent);
			Assert.Empty(ChatLists.AdvancedSearch(new ChatSearchParameters { DepartmentID = dept.DepartmentID }, plain.UserID));
		}

		[Fact]
		public void NewsList_KeepsTheBrandsItemsWithAllWordsAndTheSetFlags()
		{
			var brand = new BrandEntity { BrandName = "News search", HostHeaderValue = "news.example.com" };
			brand.Save();
			Func<string, bool, bool, NewsItemEntity> newItem = (subject, allBrands, draft) =>
			{
				var item = new NewsItemEntity
				{
					NewsItemGuid = Guid.NewGuid(), EventDateUTC = DateTime.UtcNow, Subject = subject, SummaryShort = "", SummaryLong = "", Body = "Details follow.",
					DisplayInAllBrands = allBrands, IsDraft = draft, LanguageID = LanguageEntity.GetDefault().LanguageID
				};
				item.Save(UserEntity.User_PrimaryAdmin);
				return item;
			};
			NewsItemEntity everywhere = newItem("Zqx printer outage", true, false);
			NewsItemEntity linked = newItem("Zqx printer fixed", false, false);
			new NewsItemBrandEntity { NewsItemID = linked.NewsItemID, BrandID = brand.BrandID }.Save();
			newItem("Zqx printer elsewhere", false, false);
			NewsItemEntity draft = newItem("Zqx printer draft", true, true);

			int total;
			var forBrand = NewsItemQueries.AdvancedSearch(new NewsItemSearchParameters { BrandId = brand.BrandID, SearchString_StorageOnly = "zqx printer", IsDraft = false }, 0, 10, out total);
			Assert.Equal(new[] { everywhere.NewsItemID, linked.NewsItemID }.OrderBy(i => i), forBrand.Select(n => n.NewsItemID).OrderBy(i => i));
			Assert.Equal(2, total);
			var drafts = NewsItemQueries.AdvancedSearch(new NewsItemSearchParameters { SearchString_StorageOnly = "zqx draft", IsDraft = true }, 0, 10, out total);
			Assert.Equal(new[] { draft.NewsItemID }, drafts.Select(n => n.NewsItemID));
		}

		[Fact]
		public void CannedReplyList_KeepsItsFiltersForRepliesOfNoOwner()
		{
			UserEntity owner = NewUser("cr.owner", false, RoleEntity.Role_Agent);
			Func<int, bool, CannedReplyEntity> newReply = (userID, deleted) =>
			{
				var reply = new CannedReplyEntity { Subject = "Zqc reply " + userID + " " + deleted, Body = "Zqc body", UserID = userID, IsDeleted = deleted, IsForTickets = true };
				reply.Save(UserEntity.User_PrimaryAdmin);
				return reply;
			};
			CannedReplyEntity owned = newReply(owner.UserID, false);
			CannedReplyEntity everyones = newReply(0, false);
			newReply(0, true);

			int total;
			var found = CannedReplyQueries.AdvancedSearch(new CannedReplySearchParameters { IsDeleted = false, SearchString_StorageOnly = "zqc" }, 0, 10, out total, null);
			Assert.Equal(new[] { owned.CannedReplyID, everyones.CannedReplyID }.OrderBy(i => i), found.Select(r => r.CannedReplyID).OrderBy(i => i));
		}

		[Fact]
		public void KbTopArticles_OfABrandLeaveOutPrivateCategories()
		{
			Func<string, bool, KbCategoryEntity> newCategory = (name, hidden) =>
			{
				var category = new KbCategoryEntity { CategoryName = name, IsPrivate = hidden };
				category.Save();
				return category;
			};
			Func<KbCategoryEntity, KbArticleEntity> newArticle = category =>
			{
				var article = new KbArticleEntity
				{
					KbCategoryID = category.KbCategoryID, Subject = "Zqk " + category.CategoryName, Body = "Zqk", OtherKeywords = "", DisplayInAllBrands = true,
					DateCreatedUTC = DateTime.UtcNow, DateModifiedUTC = DateTime.UtcNow, DateLastReviewedUTC = DateTime.UtcNow
				};
				article.Save(UserEntity.User_PrimaryAdmin);
				return article;
			};
			KbCategoryEntity open = newCategory("Zqk open", false), hidden = newCategory("Zqk hidden", true);
			KbArticleEntity shown = newArticle(open);
			newArticle(hidden);

			var top = KBSearchQueries.TopArticles(DateTime.MinValue, DateTime.UtcNow, 10, false, new List<int> { open.KbCategoryID, hidden.KbCategoryID }, BrandEntity.GetDefaultBrand().BrandID, null);
			Assert.Equal(new[] { shown.KbArticleID }, top.Select(a => a.ArticleID));
		}

		private static TicketEntity NewQueueTicket(DepartmentEntity dept)
		{
			DateTime opened = DateTime.UtcNow.AddMinutes(-1);
			var ticket = new TicketEntity
			{
				TicketNumber = TicketEntity.GenerateTicketNumber(opened), Subject = "Queued", DepartmentID = dept.DepartmentID, GroupID = GroupEntity.Group_InternalUnassigned,
				UserID = UserEntity.User_Queue, TicketStatusID = 1, TicketPriorityID = 2, DateOpenedUTC = opened, IdleStartTimeUTC = opened
			};
			ticket.Save(0, InterfaceUsedTypes.AgentWebInterface);
			return ticket;
		}

		private static DepartmentEntity NewDepartment(string name)
		{
			var dept = new DepartmentEntity { DepartmentID = DepartmentEntity.GetNewDepartmentID(), DisplayName = name, TicketsEnabled = true, BrandID = BrandEntity.GetDefaultBrand().BrandID };
			dept.Save();
			return dept;
		}

		[Fact]
		public void TicketList_FindsTheQueuesTickets()
		{
			DepartmentEntity dept = NewDepartment("Queue search");
			TicketEntity queued = NewQueueTicket(dept);
			var found = TicketLists.AdvancedSearch(new TicketSearchParameters { DepartmentID = dept.DepartmentID, UserID = 0 }, null);
			Assert.Equal(new[] { queued.TicketID }, found.Select(t => t.TicketID));
		}

		[Fact]
		public void TicketList_FindsWordsInABrand()
		{
			DepartmentEntity dept = NewDepartment("Brand word search");
			TicketEntity ticket = NewQueueTicket(dept);
			new SearchTokenInTicketEntity { TicketID = ticket.TicketID, SearchTokenID = 9277, SearchFieldID = 4, TokenCount = 1 }.Save();
			var found = TicketLists.AdvancedSearch(new TicketSearchParameters { DepartmentID = dept.DepartmentID, BrandID = dept.BrandID, SearchStringTokenList = "9277" }, null);
			Assert.Equal(new[] { ticket.TicketID }, found.Select(t => t.TicketID));
		}

		[Fact]
		public void DirectoryLogin_FailsWhenNoDirectoryAnswers()
		{
			Assert.Equal(LDAP.LDAPResult.Failed, LDAP.AuthenticateLogin("127.0.0.1:1", "someone", "secret", LDAP.NetworkType.LDAP));
			Assert.Equal(LDAP.LDAPResult.Failed, LDAP.AuthenticateLogin("127.0.0.1:1", "someone", "", LDAP.NetworkType.Domain));
		}
	}
}
