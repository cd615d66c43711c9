/*
 * Holds the active and waiting ticket counts for one brand, department, group and user.
 * Department, group and user default to the unassigned and queue values, and setting either count
 * stamps LastUpdated with the current UTC time.
 */
using System;

namespace BridaNix.Data.Caching
{
	public class TicketCountCacheItem
	{
		private Int32 _ActiveTickets = 0;
        private Int32 _WaitingTickets = 0;
        public Int32 BrandID;
		public Int32 DepartmentID = DepartmentEntity.Department_InternalUnassigned;
		public Int32 GroupID = GroupEntity.Group_InternalUnassigned;
		public Int32 UserID = UserEntity.User_Queue;
		public DateTime LastUpdated = DateTime.MinValue;

        public Int32 ActiveTickets
        {
            get { return _ActiveTickets; }
            set
            {
                _ActiveTickets = value;
                LastUpdated = DateTime.UtcNow;
            }
        }

        public Int32 WaitingTickets
        {
            get { return _WaitingTickets; }
            set
            {
                _WaitingTickets = value;
                LastUpdated = DateTime.UtcNow;
            }
        }

		public override string ToString()
		{
			// The active count comes first in brackets: ActiveTickets 5, brand 2, department 3,
			// group 4 and user 1 give "[5] b2 d3 g4 u1".
			return String.Format("[{4}] b{0} d{1} g{2} u{3}", BrandID, DepartmentID, GroupID, UserID, ActiveTickets);
		}
	}
}
