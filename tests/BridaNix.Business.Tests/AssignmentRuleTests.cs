using System;
using System.Linq;
using BridaNix.Business.Stats;
using BridaNix.Business.Tickets;
using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.Data.HelperClasses;
using Xunit;
using static BridaNix.Business.Tests.TicketAssignmentTests;

namespace BridaNix.Business.Tests
{
	/// <summary>Faults found in the rules that ticket assignment, ticket mail and the statistics rest on.</summary>
	[Collection("database")]
	public class AssignmentRuleTests
	{
		[Fact]
		public void EvreRa2_AnAgentWithoutWeightTakesNoTicket()
		{
			GroupEntity group = NewGroup(TicketDistributionMethods.EvreRa2);
			Agent(group, 0);
			int b = Agent(group, 1);
			Ticket(group, b);

			Assert.Equal(b, NewTicketGoesTo(group));
		}

		[Fact]
		public void StripDownEmailSubject_RemovesWholeTagsOnly()
		{
			Assert.Equal("Software: down", TicketHelperFunctions.StripDownEmailSubject("RE: Fwd: Software: down", false));
		}

		[Fact]
		public void StatsByDayOfWeek_PutATicketOnTheWeekdayItWasMade()
		{
			GroupEntity group = NewGroup(TicketDistributionMethods.CherryPicking);
			TicketEntity ticket = NewTicket(group);

			StatValue day = Stat(SummaryStatType.NewTickets, QueryView.ByDayOfWeek, group).Single();
			Assert.Equal(ticket.DateOpenedUTC.DayOfWeek, day.Date.DayOfWeek);
		}

		[Fact]
		public void OutgoingMessages_AreTotalsOverTheInvitedChats()
		{
			GroupEntity group = NewGroup(TicketDistributionMethods.CherryPicking);
			int a = Agent(group, 1);
			foreach (int sent in new[] { 3, 1 })
			{
				var chat = new ChatEntity
				{
					ChatNumber = "OM-" + Guid.NewGuid().ToString("N").Substring(0, 8), ChatGuid = Guid.NewGuid().ToString(), DepartmentID = group.DepartmentID,
					GroupID = group.GroupID, UserID = a, DateStartedUTC = DateTime.UtcNow, CustomerDisplayName = "Visitor", IsFromAgentInvite = true
				};
				chat.Save(a, InterfaceUsedTypes.AgentWebInterface);
				for (int i = 0; i < sent; i++)
					ChatEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Chat_OutgoingMessage, chat, a, InterfaceUsedTypes.AgentWebInterface);
				for (int i = 0; i < 2; i++)
					ChatEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Chat_IncomingMessage, chat, a, InterfaceUsedTypes.UserWebInterface);
			}

			Assert.Equal(4, Stat(SummaryStatType.OutgoingMessagesSent, QueryView.ByGroup, group).Single().Value);
			Assert.Equal(4, Stat(SummaryStatType.OutgoingMessagesReceived, QueryView.ByGroup, group).Single().Value);
		}

		[Fact]
		public void Rebalance_OnItsInterval_EvensOutOpenTicketsHoweverLongIdle()
		{
			GroupEntity group = NewGroup(TicketDistributionMethods.CherryPicking);
			int a = Agent(group, 1), b = Agent(group, 1);
			var tickets = Enumerable.Range(0, 4).Select(i => Ticket(group, b, openedUtc: DateTime.UtcNow.AddDays(-120))).ToList();
			var rule = new RebalanceRuleEntity { RuleName = "Even out", DepartmentID = group.DepartmentID, GroupID = group.GroupID, IncludeAllUsersInGroup = true, ExecuteOnIntervalSeconds = 600 };
			rule.Save();

			TicketRebalance.CheckOnInterval();

			Assert.Equal(new[] { a, a, b, b }, tickets.Select(t => TicketEntity.Get(t.TicketID).UserID).OrderBy(u => u == a ? 0 : 1));
			Assert.NotNull(RebalanceRuleEntity.Get(rule.RebalanceRuleID).DateLastRunUTC);
		}
	}
}
