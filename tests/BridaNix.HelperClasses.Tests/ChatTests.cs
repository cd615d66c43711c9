using System;
using System.Linq;
using BridaNix.Business.Tests;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.Chat;
using Xunit;

namespace BridaNix.HelperClasses.Tests
{
	[Collection("database")]
	public class ChatTests
	{
		public ChatTests(DatabaseFixture db) { }

		[Fact]
		public void Chat_StartedMessagedAndEnded_IsStoredWithItsMessages()
		{
			var dept = new DepartmentEntity { DepartmentID = DepartmentEntity.GetNewDepartmentID(), DisplayName = "Sales", ChatEnabled = true, BrandID = BrandEntity.GetDefaultBrand().BrandID };
			dept.Save();
			var group = new GroupEntity { DepartmentID = dept.DepartmentID, GroupID = GroupEntity.GetNewGroupID(), GroupName = "Chat line", IsFrontLine = true };
			group.Save();
			var agent = new UserEntity { UserName = "chat.agent", DisplayName = "Chat Agent", Email = "chat.agent@example.com" };
			agent.Save();
			new UserInGroupEntity { DepartmentID = dept.DepartmentID, GroupID = group.GroupID, UserID = agent.UserID, ChatWeight = 1, IsActiveForChats = true }.Save();

			Web.Request("http://localhost/Chat/frmClientChat.aspx");
			string chatNumber;
			Assert.True(ChatManager.StartNewSession("10.0.0.7", dept.DepartmentID, out chatNumber, 0, new[] { "en-US;q=0.8" }));
			Assert.Equal(agent.UserID, ChatManager.GetChatSession(chatNumber).UserID);

			ChatManager.SubmitChatEntry(0, "m1", chatNumber, new ChatEntry("10.0.0.7", "My order is late", ChatMessageEntity.ChatSenderTypes.FromUser), ChatParticpantType.Client);
			ChatManager.SubmitChatEntry(agent.UserID, "m2", chatNumber, new ChatEntry("", "Let me look", ChatMessageEntity.ChatSenderTypes.FromAgent) { UserID = agent.UserID, userType = ChatEntryUserType.Agent }, ChatParticpantType.Agent);
			ChatManager.RemoveSession(agent.UserID, chatNumber);

			Assert.Null(ChatManager.GetChatSession(chatNumber));
			ChatEntity chat = ChatEntity.GetFromNumber(chatNumber);
			Assert.Equal(dept.DepartmentID, chat.DepartmentID);
			Assert.Equal(agent.UserID, chat.UserID);
			Assert.Equal("en-us", chat.CustomerLanguage);
			Assert.Equal(1, chat.MessageCountIn);
			Assert.Equal(1, chat.MessageCountOut);
			Assert.NotEqual(DateTime.MinValue, chat.DateEndedUTC);
			Assert.Equal(new[] { "My order is late", "Let me look", "@Chat_SessionEnded" }, ChatMessageEntity.GetAllByChat(chat.ChatID).Select(m => m.TextSubmitted));
		}
	}
}
