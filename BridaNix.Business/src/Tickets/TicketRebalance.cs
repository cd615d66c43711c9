/*
 * Moves open tickets of a group between agents so that each agent's ticket count divided by its
 * weight evens out. PerformRebalance builds one AgentWeightStatus per covered group member and
 * loads the open tickets those agents hold. It then lets each agent in turn give away tickets, one
 * at a time, to the receiver with the lowest ratio after gaining one, as long as that ratio does
 * not exceed the giver's ratio after losing one. The plan is built in memory, written to a daily
 * log file and only then applied through TicketAssignments. Finally DateLastRunUTC is stamped,
 * which CheckOnInterval reads. The three Check methods decide when a rule runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.SpecialQueries;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.Business.Tickets
{
	public static class TicketRebalance
	{
		public static void PerformRebalance(RebalanceRuleEntity rule)
		{
			StringBuilder report = new StringBuilder();


			// Keyed by ticket ID. A ticket moved twice keeps only its last owner here, so it is
			// assigned only once, to its final agent.
			Dictionary<int, AgentWeightStatus> ticketWeights = new Dictionary<int, AgentWeightStatus>();
			report.AppendFormat("\r\n\r\n-----------------------------------------------------------\r\n");
			report.AppendFormat("{0} Rebalance performed\r\n\r\n", DateTime.Now.ToShortDateAndTimeString());




			// Figure out the rulesets, and total tickets per agent
			List<UserInRebalanceRuleEntity> uirrs = UserInRebalanceRuleEntity.GetByRebalanceRuleID(rule.RebalanceRuleID);
			List<AgentWeightStatus> agentWeightStatuses = new List<AgentWeightStatus>();
			Dictionary<int, AgentWeightStatus> statusByUserId = new Dictionary<int, AgentWeightStatus>();

			foreach (UserInGroupEntity uig in UserInGroupCache.GetByGroupID(rule.GroupID))
			{
				// Without IncludeAllUsersInGroup, only group members listed in the rule take part,
				// either as givers or as receivers.
				if (!rule.IncludeAllUsersInGroup)
				{
					if (uirrs.Where(p => p.UserID == uig.UserID).Count() == 0)
					{
						continue;
					}
				}

				AgentWeightStatus status = new AgentWeightStatus()
					{
						UserID = uig.UserID,
						IsActive = uig.IsActiveForTickets,
						MaxTickets = uig.MaxNewTickets,
						Name = uig.UserName,
						Weight = uig.TicketWeight,
					};
				agentWeightStatuses.Add(status);
				// Lookup used below to attach each open ticket to its owner's status.
				statusByUserId[status.UserID] = status;

			}

			TicketSearchParameters parameters = new TicketSearchParameters()
			{
				GroupID = rule.GroupID,
				IsActive = true,
				IsDeleted = false,
				IsOpen = true,
				IsSpam = false,
				// Every open ticket counts, however long idle: no date window.
				DateStartUTC = null,
				DateEndUTC = null,
			};

			int total;

			// One page of size int.MaxValue returns every match. Tickets whose owner takes no part
			// in the rule are skipped at the null check below.
			List<TicketEntity> tickets = TicketLists.AdvancedSearch(parameters, 0, int.MaxValue, out total, null);
			foreach (TicketEntity entity in tickets)
			{
				AgentWeightStatus status = statusByUserId.GetValueOrDefault(entity.UserID);
				if (status != null)
				{
					TicketStatusItem item = new TicketStatusItem()
					{
						Pinned = entity.IsPinnedToAgent,
						Replies = entity.ReplyCountOut,
						TicketID = entity.TicketID,
						HoldUntil = DateTime.MinValue,
					};
					// HoldUntil becomes the latest end among the hold windows that are configured
					// and have started. Example: compose started 10:00 with 300 s and read started
					// 10:02 with 60 s gives 10:05. If no window applies it stays MinValue and the
					// ticket is free to move.
					if (rule.HoldSecondsCompose != null && entity.HoldStartComposeUTC != DateTime.MinValue)
					{
						if (item.HoldUntil < entity.HoldStartComposeUTC.AddSeconds(rule.HoldSecondsCompose ?? 0))
						{
							item.HoldUntil = entity.HoldStartComposeUTC.AddSeconds(rule.HoldSecondsCompose ?? 0);
						}
					}
					if (rule.HoldSecondsPinnedTicket != null && entity.HoldStartPinnedUTC != DateTime.MinValue)
					{
						if (item.HoldUntil < entity.HoldStartPinnedUTC.AddSeconds(rule.HoldSecondsPinnedTicket ?? 0))
						{
							item.HoldUntil = entity.HoldStartPinnedUTC.AddSeconds(rule.HoldSecondsPinnedTicket ?? 0);
						}
					}
					if (rule.HoldSecondsTicketAssigned != null && entity.HoldStartAssignedUTC != DateTime.MinValue)
					{
						if (item.HoldUntil < entity.HoldStartAssignedUTC.AddSeconds(rule.HoldSecondsTicketAssigned ?? 0))
						{
							item.HoldUntil = entity.HoldStartAssignedUTC.AddSeconds(rule.HoldSecondsTicketAssigned ?? 0);
						}
					}
					if (rule.HoldSecondsTicketRead != null && entity.HoldStartReadUTC != DateTime.MinValue)
					{
						if (item.HoldUntil < entity.HoldStartReadUTC.AddSeconds(rule.HoldSecondsTicketRead ?? 0))
						{
							item.HoldUntil = entity.HoldStartReadUTC.AddSeconds(rule.HoldSecondsTicketRead ?? 0);
						}
					}
					status.Tickets.Add(item);
				}
			}


			report.AppendFormat("\r\nStarting Weights\r\n");
			foreach (AgentWeightStatus status in agentWeightStatuses)
			{
				// Placeholders are out of argument order: this prints total, held and pinned
				// counts, then weight, then the current ratio.
				report.AppendFormat("  {0} - Tickets {1}/{5}h/{4}p - Weight {3} - Ratio {2:n2}\r\n", status.Name, status.TicketCount, status.RatioNow, status.Weight, status.PinnedTicketCount, status.HeldTicketCount);
			}

			// Agents act as givers once each, in list order. An agent earlier in the list can
			// still receive tickets while a later agent gives.
			foreach (AgentWeightStatus status in agentWeightStatuses)
			{
				report.AppendFormat("\r\n");
				while (true)
				{
					report.AppendFormat("Checking pool of {0} (ratiominus {1:n2}) - Tickets {2}/{4}h/{3}p\r\n", status.Name, status.RatioMinus1, status.TicketCount, status.PinnedTicketCount, status.HeldTicketCount);
					// Pinned tickets become movable only when the rule sets
					// HoldSecondsPinnedTicket.
					TicketStatusItem availableTicket = status.GetBestTicketToGiveAway(rule.HoldSecondsPinnedTicket != null, rule);
					if (availableTicket == null)
					{
						report.AppendFormat("No eligible tickets found\r\n");
						break;
					}

					AgentWeightStatus alternateStatus = null;
					double runningLowestRatioPlusOne = Double.PositiveInfinity;

					foreach (AgentWeightStatus destStatus in agentWeightStatuses)
					{
						if (destStatus == status) continue;
						// Agents with zero weight never receive tickets.
						if (destStatus.Weight == 0) continue;
						// A null or zero MaxTickets means no cap; otherwise the agent needs room
						// for one more ticket. Example: cap 5 while holding 5 gives 5 < 6, so the
						// agent is skipped.
						if (destStatus.MaxTickets != null && destStatus.MaxTickets != 0 && destStatus.MaxTickets < destStatus.Tickets.Count + 1) continue;

						// If its ratio of +1 warrants more tickets, and its rat is better (lower) than current winner
						if (destStatus.RatioPlus1 > status.RatioMinus1) continue;
						// Keeps the strictly lowest RatioPlus1, so among equal receivers the first
						// in list order wins. Example: a giver with 6 tickets and weight 2 has
						// RatioMinus1 2.5. A receiver with 2 tickets and weight 1 (ratio 3) is
						// rejected; one with 3 tickets and weight 2 (ratio 2.0) qualifies.
						if (runningLowestRatioPlusOne <= destStatus.RatioPlus1) continue;

						// User has zero tickets
						// or
						// Current best alternate has tickets
						if (alternateStatus != null && alternateStatus.TicketCount == 0 && destStatus.TicketCount != 0) continue;

						runningLowestRatioPlusOne = destStatus.RatioPlus1;
						alternateStatus = destStatus;
					}

					// An inactive giver has an infinite RatioMinus1, so any active receiver
					// qualifies and it gives away every eligible ticket. An inactive agent's
					// infinite RatioPlus1 keeps it from ever being chosen as a receiver.
					if (alternateStatus == null)
					{
						break;
					}

					// Move tickets to the alternate status
					report.AppendFormat("** Transferring to {0} (ratio {1:n2} (source) -> {2:n2} (dest))\r\n", alternateStatus.Name, status.RatioMinus1, alternateStatus.RatioPlus1);
					// The ticket is appended to the receiver's list, so it is the first one picked
					// if that agent later gives tickets away.
					alternateStatus.Tickets.Add(availableTicket);
					status.Tickets.Remove(availableTicket);
					ticketWeights[availableTicket.TicketID] = alternateStatus;


				}

			}

			report.AppendFormat("\r\nFinal Weights\r\n");
			foreach (AgentWeightStatus status in agentWeightStatuses)
			{
				report.AppendFormat("  {0} - Tickets {1}/{5}h/{4}p - Weight {3} - Ratio {2:n2}\r\n", status.Name, status.TicketCount, status.RatioNow, status.Weight, status.PinnedTicketCount, status.HeldTicketCount);
			}

			report.AppendFormat("\r\nFinal Transfers\r\n");
			if (ticketWeights.Count == 0)
			{
				report.AppendFormat("  None\r\n");
			}
			foreach (KeyValuePair<int, AgentWeightStatus> kvp in ticketWeights)
			{
				report.AppendFormat("  {0} -> {1}\r\n", kvp.Key, kvp.Value.Name);
			}


			// One log file per local calendar day. The report is written before any assignment
			// runs.
			string logFileName = string.Format("{0:yyyy.MM.dd}-TicketRebalancing.log", DateTime.Now);
			string logFilePath = Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory, logFileName);

			TicketAssignmentDebugLog debugLog = new TicketAssignmentDebugLog(logFilePath);
			debugLog.RotateFileIfNeeded();
			debugLog.AppendDebugLog(report.ToString());

			foreach (KeyValuePair<int, AgentWeightStatus> kvp in ticketWeights)
			{
				int ticketId = kvp.Key;
				int userId = kvp.Value.UserID;


				// Each ticket is re-read by ID and assigned within the rule's group and that
				// group's department.
				TicketAssignments.AssignTicket(TicketEntity.Get(ticketId), GroupCache.Get(rule.GroupID).DepartmentID, rule.GroupID, userId, UserEntity.User_Queue, Data.HelperClasses.InterfaceUsedTypes.AutomatedRebalancing);

			}

			// Stamped after all assignments; CheckOnInterval measures the next run from this
			// value.
			rule.DateLastRunUTC = DateTime.UtcNow;
			rule.Save();
		}

		/// <summary>
		/// Runs every rule of the group that is flagged for activation and covers the user, either
		/// through IncludeAllUsersInGroup or a membership row. Several matching rules each
		/// rebalance in turn.
		/// </summary>
		public static void CheckOnAgentActivate(int groupId, int userId)
		{
			foreach (RebalanceRuleEntity rule in RebalanceRuleEntity.GetByGroupID(groupId))
			{
				if (rule.ExecuteOnAgentActivate)
				{
					if (rule.IncludeAllUsersInGroup || UserInRebalanceRuleEntity.Get(rule.RebalanceRuleID, userId) != null)
					{
						PerformRebalance(rule);
					}
				}
			}
		}

		/// <summary>
		/// Same as CheckOnAgentActivate, for rules flagged for deactivation.
		/// </summary>
		public static void CheckOnAgentDeactivate(int groupId, int userId)
		{
			foreach (RebalanceRuleEntity rule in RebalanceRuleEntity.GetByGroupID(groupId))
			{
				if (rule.ExecuteOnAgentDeactivate)
				{
					if (rule.IncludeAllUsersInGroup || UserInRebalanceRuleEntity.Get(rule.RebalanceRuleID, userId) != null)
					{
						PerformRebalance(rule);
					}
				}
			}
		}

		/// <summary>
		/// Any trigger is enough, and each rule runs at most once per call. A rule that has never
		/// run uses MinValue, so an interval trigger fires at once. Time example: target 09:00,
		/// last run yesterday 09:05, now 10:00 runs; at 08:00 it would not, because the time of day
		/// has not yet been reached.
		/// </summary>
		public static void CheckOnInterval()
		{
			foreach (RebalanceRuleEntity rule in RebalanceRuleEntity.GetAll())
			{
				bool isRebalance = false;

				DateTime dateLastRun = rule.DateLastRunUTC ?? DateTime.MinValue;

				if (rule.ExecuteOnIntervalSeconds != null)
				{
					if (dateLastRun.AddSeconds(rule.ExecuteOnIntervalSeconds.Value) <= DateTime.UtcNow)
					{
						isRebalance = true;
					}
				}
				if (rule.ExecuteAtTimeUTC1 != null)
				{
					if (dateLastRun < DateTime.UtcNow.Date + rule.ExecuteAtTimeUTC1.Value.TimeOfDay)
					{
						if (rule.ExecuteAtTimeUTC1.Value.TimeOfDay <= DateTime.UtcNow.TimeOfDay)
						{
							isRebalance = true;
						}
					}
				}
				if (rule.ExecuteAtTimeUTC2 != null)
				{
					if (dateLastRun < DateTime.UtcNow.Date + rule.ExecuteAtTimeUTC2.Value.TimeOfDay)
					{
						if (rule.ExecuteAtTimeUTC2.Value.TimeOfDay <= DateTime.UtcNow.TimeOfDay)
						{
							isRebalance = true;
						}
					}
				}
				if (rule.ExecuteAtTimeUTC3 != null)
				{
					if (dateLastRun < DateTime.UtcNow.Date + rule.ExecuteAtTimeUTC3.Value.TimeOfDay)
					{
						if (rule.ExecuteAtTimeUTC3.Value.TimeOfDay <= DateTime.UtcNow.TimeOfDay)
						{
							isRebalance = true;
						}
					}
				}

				if (isRebalance)
				{
					PerformRebalance(rule);
				}
			}
		}

		/// <summary>
		/// Per-agent load during a rebalance. The ratio is tickets divided by weight, and a lower
		/// ratio means a lighter load.
		/// </summary>
		class AgentWeightStatus
		{
			public int UserID { get; set; }
			public string Name { get; set; }
			public int Weight { get; set; }
			public bool IsActive { get; set; }

			public double RatioNow
			{
				get
				{
					// Inactive agents report infinite ratios, which excludes them as receivers and
					// makes them give away every eligible ticket.
					if (!IsActive) return Double.PositiveInfinity;
					return (double)Tickets.Count / (double)Weight;
				}
			}
			public double RatioPlus1
			{
				get
				{
					if (!IsActive) return Double.PositiveInfinity;
					return (double)(Tickets.Count + 1) / (double)Weight;
				}
			}
			public double RatioMinus1
			{
				get
				{
					if (!IsActive) return Double.PositiveInfinity;
					return (double)(Tickets.Count - 1) / (double)Weight;
				}
			}

			public int? MaxTickets { get; set; }

			public int PinnedTicketCount
			{
				get
				{
					// Counts only pinned tickets whose hold has ended; pinned tickets still on
					// hold are counted in HeldTicketCount instead.
					return Tickets.Where(p => p.HoldUntil < DateTime.UtcNow && p.Pinned).Count();
				}
			}
			public int TicketCount
			{
				get
				{
					return Tickets.Count;
				}
			}
			public int HeldTicketCount
			{
				get
				{
					return Tickets.Where(p => p.HoldUntil >= DateTime.UtcNow).Count();
				}
			}

			public readonly List<TicketStatusItem> Tickets = new List<TicketStatusItem>();

			/// <summary>
			/// Returns the last ticket in list order that is not a blocked pinned ticket, is not on
			/// hold and has fewer than Int32.MaxValue replies. Returns null if no ticket qualifies.
			/// </summary>
			public TicketStatusItem GetBestTicketToGiveAway(bool allowRebalanceOfPinned, RebalanceRuleEntity rule)
			{
				TicketStatusItem ticketToGiveAway = null;

				foreach (TicketStatusItem item in Tickets)
				{
					// Dont rebalance pinned tickets if we dont have to
					if (item.Pinned && !allowRebalanceOfPinned) continue;

					// Skip tickets that are not ready to rebalance yet
					if (item.HoldUntil >= DateTime.UtcNow) continue;

					if (item.Replies < Int32.MaxValue)
					{
						ticketToGiveAway = item;
					}
				}

				return ticketToGiveAway;
			}
		}

		class TicketStatusItem
		{
			public int TicketID { get; set; }
			public bool Pinned { get; set; }
			/// <summary>
			/// MinValue means no hold; a ticket is held while HoldUntil is at or after the current
			/// UTC time.
			/// </summary>
			public DateTime HoldUntil { get; set; }
			public int Replies { get; set; }
		}
	}
}
