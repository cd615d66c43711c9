/*
 * Provides an ITicketAssignment whose GetBestAgent takes a group id.
 */
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.Business.Tickets
{
	class TicketAssignmentCherryPicking : ITicketAssignment
	{
		public UserEntity GetBestAgent(int groupId)
		{
			return null;
		}
	}
}
