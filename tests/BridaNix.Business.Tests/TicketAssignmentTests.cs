using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Business.Stats;
using BridaNix.Business.Tickets;
using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.Data.HelperClasses;
using Xunit;

namespace BridaNix.Business.Tests
{
	/// <summary>
	/// New tickets handed out by each group's distribution method, as the new-ticket page does it
	/// (SaveAndAssignTicketToAvailableAgent), and the statistics counted over them. Each test has a
	/// department and group of its own.
	/// </summary>
	[Collection("database")]
	public class TicketAssignmentTests
	{
		static int names;

		internal static GroupEntity NewGroup(TicketDistributionMethods method)
		{
			var dept = new DepartmentEntity { DepartmentID = DepartmentEntity.GetNewDepartmentID(), DisplayName = "Support", TicketsEnabled = true, BrandID = BrandEntity.GetDefaultBrand().BrandID };
			dept.Save();
			var group = new GroupEntity { DepartmentID = dept.DepartmentID, GroupID = GroupEntity.GetNewGroupID(), GroupName = "First line", TicketDistributionMethod = (int)method };
			group.Save();
			return group;
		}

		internal static int Agent(GroupEntity group, int weight, int recent = 0, DateTime? lastAssignedUtc = null, int maxTickets = 0, bool active = true)
		{
			string name = "agent" + ++names;
			var user = new UserEntity { UserName = name, DisplayName = name, Email = name + "@example.com" };
			user.Save();
			new UserInGroupEntity
			{
				DepartmentID = group.DepartmentID, GroupID = group.GroupID, UserID = user.UserID, TicketWeight = weight, IsActiveForTickets = active,
				RecentTicketAssignments = recent, DateLastTicketAssignedUTC = lastAssignedUtc, MaxNewTickets = maxTickets
			}.Save();
			return user.UserID;
		}

		/// <summary>A ticket of the group held by the agent (saved), or for the queue (left for the assignment to save).</summary>
		internal static TicketEntity Ticket(GroupEntity group, int userId, TicketStatusEntity.TicketStatusTypes status = TicketStatusEntity.TicketStatusTypes.Open, DateTime? openedUtc = null)
		{
			DateTime now = openedUtc ?? DateTime.UtcNow;
			var ticket = new TicketEntity
			{
				TicketNumber = TicketEntity.GenerateTicketNumber(now), Subject = "Printer", DepartmentID = group.DepartmentID, GroupID = group.GroupID,
				UserID = userId, TicketStatusID = (int)status, TicketPriorityID = 2, DateOpenedUTC = now, IdleStartTimeUTC = now, CustomerEmailAddress = "customer@example.com"
			};
			if (userId != UserEntity.User_Queue)
				ticket.Save(0, InterfaceUsedTypes.AgentWebInterface);
			return ticket;
		}

		/// <summary>A new ticket for the group, saved and given to the agent its method picks.</summary>
		internal static TicketEntity NewTicket(GroupEntity group)
		{
			TicketEntity ticket = Ticket(group, UserEntity.User_Queue);
			Assert.True(TicketAssignments.SaveAndAssignTicketToAvailableAgent(ticket, 0, InterfaceUsedTypes.UserWebInterface));
			return TicketEntity.Get(ticket.TicketID);
		}

		internal static int NewTicketGoesTo(GroupEntity group)
		{
			return NewTicket(group).UserID;
		}

		internal static List<StatValue> Stat(SummaryStatType type, QueryView view, GroupEntity group)
		{
			var input = new QueryInput(view) { StartUtc = DateTime.UtcNow.AddHours(-1), EndUtc = DateTime.UtcNow.AddHours(1), GroupID = group.GroupID };
			input.TZ = new EvbeDex.Common.TimeZone.TimeZoneInfo(0, "UTC", TimeZoneInfo.Utc);
			return SummaryStatItems.QueryStat(type, input);
		}

		[Fact]
		public void RoundRobin_RecentAssignmentsPerWeight_TiesToTheLongestWaiting()
		{
			GroupEntity group = NewGroup(TicketDistributionMethods.RoundRobin);
			Agent(group, 1, recent: 2);                                                  // ratio 2
			int b = Agent(group, 2, recent: 2, lastAssignedUtc: DateTime.UtcNow.AddHours(-2)); // ratio 1, waiting longest
			int c = Agent(group, 1, recent: 1, lastAssignedUtc: DateTime.UtcNow.AddHours(-1)); // ratio 1
			Agent(group, 1, active: false);
			Agent(group, 0);

			Assert.Equal(b, NewTicketGoesTo(group));
			Assert.Equal(c, NewTicketGoesTo(group)); // b now 1.5
			Assert.Equal(b, NewTicketGoesTo(group)); // c now 2
		}

		[Fact]
		public void CherryPicking_LeavesTheTicketInTheQueue()
		{
			GroupEntity group = NewGroup(TicketDistributionMethods.CherryPicking);
			Agent(group, 1);

			Assert.Equal(UserEntity.User_Queue, NewTicketGoesTo(group));
		}

		[Fact]
		public void ServiceOriented_ActiveTicketsPerWeight_AgentsAtTheirCapLeftOut()
		{
			GroupEntity group = NewGroup(TicketDistributionMethods.ServiceOriented);
			int a = Agent(group, 1);
			int b = Agent(group, 2);
			int c = Agent(group, 1, maxTickets: 1);
			Ticket(group, a); Ticket(group, a);                                  // 2 per weight
			Ticket(group, b); Ticket(group, b); Ticket(group, b);                // 1.5 per weight
			Ticket(group, b, TicketStatusEntity.TicketStatusTypes.WaitingForCustomer);
			Ticket(group, c);                                                    // 1, but at its cap

			Assert.Equal(b, NewTicketGoesTo(group));
		}

		[Fact]
		public void EvreRa2_ShareOfOpenTicketsOverShareOfWeight()
		{
			GroupEntity group = NewGroup(TicketDistributionMethods.EvreRa2);
			int a = Agent(group, 1);
			int b = Agent(group, 3);
			Ticket(group, a);                   // (1+1)/3 over 1/4 = 2.67
			Ticket(group, b); Ticket(group, b); // (2+1)/3 over 3/4 = 1.33

			Assert.Equal(b, NewTicketGoesTo(group));
		}

		[Fact]
		public void NewTickets_CountedPerAgentOverTheTicketsMade()
		{
			GroupEntity group = NewGroup(TicketDistributionMethods.RoundRobin);
			Agent(group, 1);
			Agent(group, 1);
			var given = new[] { NewTicketGoesTo(group), NewTicketGoesTo(group), NewTicketGoesTo(group) };

			List<StatValue> perAgent = Stat(SummaryStatType.NewTickets, QueryView.ByUser, group);

			Assert.Equal(given.GroupBy(u => u).ToDictionary(g => g.Key, g => (double)g.Count()), perAgent.ToDictionary(s => s.UserID.Value, s => s.Value));
			Assert.Equal(new[] { 1.0, 2.0 }, perAgent.Select(s => s.Value).OrderBy(v => v));
		}

		[Fact]
		public void NewTicketsByAgents_CountsTheTicketsAnAgentMade()
		{
			GroupEntity group = NewGroup(TicketDistributionMethods.CherryPicking);
			int a = Agent(group, 1);
			Ticket(group, a); Ticket(group, a);
			NewTicket(group);

			StatValue byAgent = Stat(SummaryStatType.NewTicketsByAgents, QueryView.ByUser, group).Single();
			Assert.Equal(a, byAgent.UserID);
			Assert.Equal(2, byAgent.Value);
		}

		[Fact]
		public void TicketsAssignedFromQueue_CountsTheQueuedTicketsAgentsTook()
		{
			GroupEntity group = NewGroup(TicketDistributionMethods.CherryPicking);
			int a = Agent(group, 1);
			TicketEntity taken = NewTicket(group), left = NewTicket(group);
			TicketAssignments.TransferTicket(taken, a, group.DepartmentID, group.GroupID, a, InterfaceUsedTypes.AgentWebInterface, null);

			StatValue byAgent = Stat(SummaryStatType.TicketsAssignedFromQueue, QueryView.ByUser, group).Single();
			Assert.Equal(a, byAgent.UserID);
			Assert.Equal(1, byAgent.Value);
			Assert.Equal(UserEntity.User_Queue, TicketEntity.Get(left.TicketID).UserID);
		}
	}
}
