using System;
using System.Linq;
using BridaNix.Data.Tests;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.ChatChannels;
using Xunit;

namespace BridaNix.HelperClasses.Tests
{
	[Collection("database")]
	public class ChatTests
	{
		public ChatTests(DatabaseFixture db) { }

		static int desks;

		/// <summary>A chat department whose front-line group has one agent taking chats; the agent's ID is returned.</summary>
		internal static int Desk(out DepartmentEntity dept)
		{
			dept = new DepartmentEntity { DepartmentID = DepartmentEntity.GetNewDepartmentID(), DisplayName = "Sales", ChatEnabled = true, BrandID = BrandEntity.GetDefaultBrand().BrandID };
			dept.Save();
			var group = new GroupEntity { DepartmentID = dept.DepartmentID, GroupID = GroupEntity.GetNewGroupID(), GroupName = "Chat line", IsFrontLine = true };
			group.Save();
			string name = "chat.agent" + ++desks;
			var agent = new UserEntity { UserName = name, DisplayName = name, Email = name + "@example.com" };
			agent.Save();
			new UserInGroupEntity { DepartmentID = dept.DepartmentID, GroupID = group.GroupID, UserID = agent.UserID, ChatWeight = 1, IsActiveForChats = true }.Save();
			return agent.UserID;
		}

		/// <summary>A visitor opens a chat from the site.</summary>
		internal static ChatSession Start(DepartmentEntity dept)
		{
			Web.Request("http://localhost/Chat/frmClientChat.aspx");
			string chatNumber;
			Assert.True(ChatManager.StartNewSession("10.0.0.7", dept.DepartmentID, out chatNumber, 0, new[] { "en-US;q=0.8" }));
			return ChatManager.GetChatSession(chatNumber);
		}

		static void AgentSays(ChatSession session, int agent, string text)
		{
			ChatManager.SubmitChatEntry(agent, "", session.ChatNumber, new ChatEntry("", text, ChatMessageEntity.ChatSenderTypes.FromAgent) { UserID = agent, userType = ChatEntryUserType.Agent }, ChatParticpantType.Agent);
		}

		[Fact]
		public void Chat_StartedMessagedAndEnded_IsStoredWithItsMessages()
		{
			DepartmentEntity dept;
			int agent = Desk(out dept);
			ChatSession session = Start(dept);
			string chatNumber = session.ChatNumber;
			Assert.Equal(agent, session.UserID);

			ChatManager.SubmitChatEntry(0, "m1", chatNumber, new ChatEntry("10.0.0.7", "My order is late", ChatMessageEntity.ChatSenderTypes.FromUser), ChatParticpantType.Client);
			AgentSays(session, agent, "Let me look");
			ChatManager.RemoveSession(agent, chatNumber);

			Assert.Null(ChatManager.GetChatSession(chatNumber));
			ChatEntity chat = ChatEntity.GetFromNumber(chatNumber);
			Assert.Equal(dept.DepartmentID, chat.DepartmentID);
			Assert.Equal(agent, chat.UserID);
			Assert.Equal("en-us", chat.CustomerLanguage);
			Assert.Equal(1, chat.MessageCountIn);
			Assert.Equal(1, chat.MessageCountOut);
			Assert.NotEqual(DateTime.MinValue, chat.DateEndedUTC);
			Assert.Equal(new[] { "My order is late", "Let me look", "@Chat_SessionEnded" }, ChatMessageEntity.GetAllByChat(chat.ChatID).Select(m => m.TextSubmitted));
		}

		[Fact]
		public void ChatRules_AnsweredChatsCapacityAndRemoval()
		{
			DepartmentEntity dept;
			int agent = Desk(out dept);
			ChatSession first = Start(dept);

			// A chat shows as unanswered to its agent until the agent's first reply.
			Assert.Equal(ChatManager.ChatWarningType.UnansweredSession, ChatManager.UserChatSessionWarningLevel(first));
			AgentSays(first, agent, "Hello, how can I help?");
			Assert.True(first.HasAgentReplied);
			Assert.Equal(ChatManager.ChatWarningType.None, ChatManager.UserChatSessionWarningLevel(first));

			// The agent takes one chat at a time: the next one waits in the queue.
			ChatSession second = Start(dept);
			Assert.Equal(0, second.UserID);
			Assert.Contains(second, ChatManager.UnassignedChatSessions);

			// Chat numbers are matched without regard to case, also when a session is removed.
			ChatManager.RemoveSession(agent, first.ChatNumber.ToLowerInvariant());
			Assert.DoesNotContain(first, ChatManager.ChatSessions);
			Assert.False(first.IsActive);
		}

		[Fact]
		public void ChatTransfer_ToAGroupWhereNobodyTakesChats_GoesToAMember()
		{
			DepartmentEntity dept;
			int agent = Desk(out dept);
			string chatNumber = Start(dept).ChatNumber;
			ChatManager.RemoveSession(agent, chatNumber);

			var group = new GroupEntity { DepartmentID = dept.DepartmentID, GroupID = GroupEntity.GetNewGroupID(), GroupName = "Back office" };
			group.Save();
			var member = new UserEntity { UserName = "back.office" + group.GroupID, DisplayName = "Back office", Email = "back.office" + group.GroupID + "@example.com" };
			member.Save();
			new UserInRoleEntity { UserID = member.UserID, RoleID = RoleEntity.Role_Agent, DateAddedUTC = DateTime.UtcNow }.Save();
			new UserInGroupEntity { DepartmentID = dept.DepartmentID, GroupID = group.GroupID, UserID = member.UserID, ChatWeight = 1, IsActiveForChats = false }.Save();
			Assert.True(ChatHelper.TransferChat(chatNumber, agent, dept.DepartmentID, group.GroupID, 0, "", InterfaceUsedTypes.AgentWebInterface));
			Assert.Equal(member.UserID, ChatEntity.GetFromNumber(chatNumber).UserID);
		}

		[Fact]
		public void ChatText_ShowsTheLinesOfAnAgentNoLongerKnown()
		{
			DepartmentEntity dept;
			int agent = Desk(out dept);
			ChatSession session = Start(dept);
			var lines = new[] { new ChatEntry("", "Welcome back", ChatMessageEntity.ChatSenderTypes.FromAgent) { UserID = int.MaxValue, userType = ChatEntryUserType.Agent } };
			Assert.Contains("Welcome back", ChatHelper.GetHtmlFormattedChatText(session.ChatID, lines, new ChatEntryRequester("10.0.0.7")).MainChatHtml.ToString());
			ChatManager.RemoveSession(agent, session.ChatNumber);
		}

		[Fact]
		public void ChatRules_AChatNumberNotOpenHasNoPrimaryAgent()
		{
			Assert.False(ChatManager.IsPrimaryAgentForChat("NOSUCHCHAT", 1));
		}

		[Fact]
		public void ChatButton_IsOfflineWhenItsDepartmentsHaveNoChatGroup()
		{
			DepartmentEntity dept;
			Desk(out dept);
			Assert.True(ChatAssignments.GetAvailableAgentCountForChatImageConfig(0, BrandEntity.GetDefaultBrand()) > 0);

			var bare = new DepartmentEntity { DepartmentID = DepartmentEntity.GetNewDepartmentID(), DisplayName = "No chat line", ChatEnabled = true, BrandID = BrandEntity.GetDefaultBrand().BrandID };
			bare.Save();
			var button = new ChatImageConfigEntity { Title = "Button " + bare.DepartmentID };
			button.Save();
			new DepartmentInChatImageConfigEntity { ChatImageConfigID = button.ChatImageConfigID, DepartmentID = bare.DepartmentID }.Save();
			Assert.Equal(0, ChatAssignments.GetAvailableAgentCountForChatImageConfig(button.ChatImageConfigID, BrandEntity.GetDefaultBrand()));
		}

		[Fact]
		public void ChatChannel_AGroupRowAdmitsTheGroupsMembersOnly()
		{
			DepartmentEntity dept, otherDept;
			int member = Desk(out dept), stranger = Desk(out otherDept);
			new UserInRoleEntity { UserID = member, RoleID = RoleEntity.Role_Agent, DateAddedUTC = DateTime.UtcNow }.Save();
			new UserInRoleEntity { UserID = stranger, RoleID = RoleEntity.Role_Agent, DateAddedUTC = DateTime.UtcNow }.Save();
			var channel = new ChatChannelEntity { ChatChannelName = "Sales room", StartedBy = "test", DateCreatedUTC = DateTime.UtcNow, DateModifiedUTC = DateTime.UtcNow, IsEnabled = true };
			channel.Save();
			new ChatChannelPermissionEntity { ChatChannelID = channel.ChatChannelID, IsAllowed = true, GroupID = GroupCache.GetFrontLineGroup(dept.DepartmentID).GroupID }.Save();

			Assert.True(ChatChannelHelper.HasAccess(channel.ChatChannelID, member));
			Assert.False(ChatChannelHelper.HasAccess(channel.ChatChannelID, stranger));
		}
	}
}
