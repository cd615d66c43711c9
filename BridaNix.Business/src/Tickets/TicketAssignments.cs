namespace BridaNix.Business.Tickets
{
	using System;

	using EvbeDex.Events;
	using BridaNix.Data;
	using BridaNix.Data.HelperClasses;
	using BridaNix.MRS.HelperClasses;
	using System.Collections.Generic;
	using BridaNix.Data.Caching;
	using BridaNix.Data.Enums;
	using System.Globalization;

	/// <summary>
	/// Methods for Ticket Movement and Assignment
	/// </summary>
	public static class TicketAssignments
	{
		/// <summary>
		/// Gets the best user using the ticket distribution method for the group
		/// </summary>
		/// <param name="groupId">Group Id to query against</param>
		/// <returns>User object of the best user to ticket to</returns>
		public static UserEntity GetBestUser( int groupId )
		{
			try
			{
				// When a group uses the Default method, the global default setting takes its
				// place. Any failure, such as a missing group, is treated as having no best user.
				TicketDistributionMethods ticketMethod = ( TicketDistributionMethods )GroupCache.Get(groupId).TicketDistributionMethod;
				if (ticketMethod == TicketDistributionMethods.UseDefault)
					ticketMethod = GlobalSettings.Settings.DB_TicketDistributionMethodDefault;
				return GetBestUser(groupId, ticketMethod);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the best user using a given ticket distribution method
		/// </summary>
		/// <param name="groupId">Group Id to query against</param>
		/// <param name="method">Ticket distribution method to use</param>
		/// <returns></returns>
		public static UserEntity GetBestUser( int groupId, TicketDistributionMethods? method )
		{
			// A null method means the group's own method is used; the overload above always passes
			// a value, so this cannot recurse.
			if ( method == null )
				return GetBestUser( groupId );

			ITicketAssignment ticketAssignment = null;
			switch ((TicketDistributionMethods)method)
			{
				case TicketDistributionMethods.RoundRobin:
					ticketAssignment = new TicketAssignmentRoundRobin();
					break;
				case TicketDistributionMethods.CherryPicking:
					ticketAssignment = new TicketAssignmentCherryPicking();
					break;
				case TicketDistributionMethods.ServiceOriented:
					ticketAssignment = new TicketAssignmentServiceOriented();
					break;
				// Default, EvreRa2 and any unknown value all use the EvreRa2
				// strategy.
				case TicketDistributionMethods.UseDefault:
				case TicketDistributionMethods.EvreRa2:
				default:
					ticketAssignment = new TicketAssignmentEvreRa2();
					break;
            }

			return ticketAssignment.GetBestAgent( groupId );
		}

		/// <summary>
		/// Forces a ticket to some group/user
		/// </summary>
		/// <param name="ticket">Ticket to transfer</param>
		/// <param name="userDoingTransfer">User ID doing transfer</param>
		/// <param name="targetDeptId">Department to transfer to</param>
		/// <param name="targetGroupId">Group to transfer to</param>
		/// <param name="newUserId">User to transfer to</param>
		/// <param name="interfaceType">Interface used</param>
		/// <param name="method">Ticket distribution method to use</param>
		public static void TransferTicket( TicketEntity ticket, int userDoingTransfer, int targetDeptId, int targetGroupId, int newUserId, InterfaceUsedTypes interfaceType, TicketDistributionMethods? method )
		{
			// A user ID of 0 stands for the queue, and the queue triggers automatic selection of
			// an agent. If no agent is found, the ticket stays in the queue.
			if ( newUserId == 0 )
				newUserId = UserEntity.User_Queue;

			if ( newUserId == UserEntity.User_Queue )
			{
				// Get Best User to assign ticket to
				UserEntity bestUser = GetBestUser( targetGroupId, method );
				if ( bestUser != null )
					newUserId = bestUser.UserID;
			}
			
			// The old group/user counter is decremented before reassignment and the new one is
			// incremented afterwards. Both run even when AssignTicket returns false because
			// nothing changed.
			UserInGroupEntity.CountTicketRemoved( ticket.GroupID, ticket.UserID );

			// Assign ticket in database
			TicketAssignments.AssignTicket(ticket, targetDeptId, targetGroupId, newUserId, userDoingTransfer, interfaceType);

			UserInGroupEntity.CountTicketAssigned(targetGroupId, newUserId);
		}

		/// <summary>
		/// Auto-assigns a ticket to the appropriate user at the best available time (based on rules)
		/// Note: This does not automatically save the ticket.
		/// </summary>
		/// <param name="ticket">Ticket to be assigned</param>
        /// <param name="userIdDoingAction">User ID doing the assignment</param>
		/// <param name="interfaceType">Interface used for the assignment</param>
		/// <param name="method">Ticket distribution method to use</param>
		/// <returns>True if the assignment was made</returns>
		public static bool AssignTicketToAvailableAgent(TicketEntity ticket, int userIdDoingAction, InterfaceUsedTypes interfaceType, TicketDistributionMethods? method)
		{
            if (ticket.DepartmentID == 0 || ticket.GroupID == 0)
            {
                // The inner throw exists only to build a detailed message, but the catch replaces
                // it with the plain "Ticket needs group" message, so the details never reach the
                // caller.
                try
                {
                    DepartmentEntity dept = ticket.DepartmentID != 0 ? DepartmentCache.Get(ticket.DepartmentID) : null;
                    string deptInfo = dept != null ? dept.DisplayName + "|" + dept.DepartmentID : "null";
                    throw new Exception("Ticket needs group (Department: " + deptInfo + ", Group ID: " + ticket.GroupID + ")");
                }
                catch
                {
                    throw new Exception("Ticket needs group");
                }
            }

			UserEntity user = TicketAssignments.GetBestUser(ticket.GroupID, method);
			// AssignTicket returns false when the ticket already has this department, group and
			// user, so false does not always mean no agent was found.
			return user != null && TicketAssignments.AssignTicket(ticket, ticket.DepartmentID, ticket.GroupID, user.UserID, userIdDoingAction, interfaceType);
		}

		/// <summary>
		/// Auto-assigns a ticket to the appropriate user at the best available time (based on rules) and saves the ticket
		/// </summary>
		/// <param name="ticket">Ticket to be assigned</param>
		/// <param name="userIdDoingAction">User ID doing the assignment</param>
		/// <param name="interfaceType">Interface used for the assignment</param>
		/// <returns>True if the ticket is saved</returns>
		public static bool SaveAndAssignTicketToAvailableAgent(TicketEntity ticket, int userIdDoingAction, InterfaceUsedTypes interfaceType)
		{
            if (ticket.DepartmentID == 0 || ticket.GroupID == 0)
            {
                try
                {
                    DepartmentEntity dept = ticket.DepartmentID != 0 ? DepartmentCache.Get(ticket.DepartmentID) : null;
                    string deptInfo = dept != null ? dept.DisplayName + "|" + dept.DepartmentID : "null";
                    throw new Exception("Ticket needs group (Department: " + deptInfo + ", Group ID: " + ticket.GroupID + ")");
                }
                catch
                {
                    throw new Exception("Ticket needs group");
                }
            }

			// This always uses the group's own distribution method. When no agent is available,
			// the ticket is saved to the queue and no counter is incremented.
			UserEntity user = TicketAssignments.GetBestUser(ticket.GroupID);
			if( user == null )
				return TicketAssignments.SaveAndAssignTicket( ticket, ticket.DepartmentID, ticket.GroupID, UserEntity.User_Queue, userIdDoingAction, interfaceType );

			bool saveSuccessful = TicketAssignments.SaveAndAssignTicket( ticket, ticket.DepartmentID, ticket.GroupID, user.UserID, userIdDoingAction, interfaceType );

            // The counter is incremented after the save. SaveAndAssignTicket always returns true,
            // so the counter is always updated on this path.
            UserInGroupEntity.CountTicketAssigned(ticket.GroupID, user.UserID);

			return saveSuccessful;
		}

		/// <summary>
		/// Assigns a ticket to the appropriate user at the best available time (based on rules) and saves the ticket.
		/// Does not utilize TicketDistributionMethods
		/// </summary>
		/// <param name="ticket"></param>
		/// <param name="departmentId"></param>
		/// <param name="groupId"></param>
		/// <param name="userId"></param>
		/// <param name="userIdDoingAction">User ID doing the assignment</param>
		/// <returns>True if the assignment is successful</returns>
		public static bool SaveAndAssignTicket(TicketEntity ticket, int departmentId, int groupId, int userId, int userIdDoingAction, InterfaceUsedTypes interfaceType)
		{
			// Reassigning a ticket always clears its pin to an agent. This overload saves the
			// ticket but does not write a transfer log entry or fire events.
			ticket.IsPinnedToAgent = false;
			ticket.DepartmentID = departmentId;
			ticket.GroupID = groupId;
			ticket.UserID = userId == 0 ? UserEntity.User_Queue : userId;
			ticket.Save(userIdDoingAction, interfaceType: interfaceType);

			return true;
		}

		/// <summary>
		/// Assigns a ticket to the appropriate user at the best available time (based on rules)
		/// Does not utilize TicketDistributionMethods
		/// Note: Does not automatically save the ticket.
		/// </summary>
		/// <param name="ticket"></param>
		/// <param name="departmentId"></param>
		/// <param name="groupId"></param>
		/// <param name="userId">User to assign to, any value less than 1 will set the ticket to be assigned to the queue</param>
		/// <param name="userIdDoingAction">User ID doing the assignment</param>
		/// <param name="interfaceType">Interface used for the assignment</param>
		/// <returns></returns>
		public static bool AssignTicket(TicketEntity ticket, int departmentId, int groupId, int userId, int userIdDoingAction, InterfaceUsedTypes interfaceType)
		{
			// A call that changes nothing is rejected early, so no save, log entry or event
			// happens.
			if ( ticket.DepartmentID == departmentId && ticket.GroupID == groupId && ticket.UserID == userId )
				return false;

			int oldDepartment = ticket.DepartmentID;
			int oldGroup = ticket.GroupID;
			int oldUser = ticket.UserID;

			ticket.IsPinnedToAgent = false;
			ticket.DepartmentID = departmentId;
			ticket.GroupID = groupId;
			// A user ID of 0 is saved as the queue, but the log entry and the event below receive
			// the userId that was passed in.
			ticket.UserID = userId == 0 ? UserEntity.User_Queue : userId;
            ticket.Save(userIdDoingAction, interfaceType: interfaceType);

            TicketLogging.SaveTransferLogEntry(ticket, oldDepartment, oldGroup, oldUser, departmentId, groupId, userId, userIdDoingAction, interfaceType);

            #region Time to fire some events!
            // Event failures, such as an old department or group no longer in the cache, are
            // ignored so that the assignment already saved still stands.
            try
            {
                List<EventArgument> eventargs = ticket.GetStandardEventSystemArguments(userIdDoingAction);
                eventargs.Add(new EventArgumentInt("olddepartmentid", oldDepartment));
                eventargs.Add(new EventArgumentInt("oldgroupid", oldGroup));
                eventargs.Add(new EventArgumentInt("oldagentassignedid", oldUser));
                eventargs.Add(new EventArgumentString("olddepartment", DepartmentCache.Get(oldDepartment).DisplayName));
                eventargs.Add(new EventArgumentString("oldgroup", GroupCache.Get(oldGroup).GroupName));
                UserEntity user = UserCache.GetSpecificAgent(oldUser);
                if (user == null)
                    eventargs.Add(new EventArgumentString("oldagentassigned", "-"));
                else
                    eventargs.Add(new EventArgumentString("oldagentassigned", user.UserName));

                // Fire the events for ticket assignments
                Data.Events.EventRoot.FireEvent(ticket.TicketID, EvreRaEventTypes.TicketAssigned, string.Format(CultureInfo.InvariantCulture, "{0},{1}", groupId, userId), eventargs);
            }
            catch
            {

            }
            #endregion Fire some events!

            return true;
		}
	}
}
