using System;
using System.Linq;
using BridaNix.Data.Tests;
using BridaNix.Data;
using BridaNix.HelperClasses.Chat;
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
	}
}
