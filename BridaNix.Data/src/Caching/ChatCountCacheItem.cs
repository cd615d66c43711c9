/*
 * Holds the active chat count for one brand, department, group and user combination, and records
 * in LastUpdated when that count was last assigned.
 */
using System;

namespace BridaNix.Data.Caching
{
    public class ChatCountCacheItem
    {
        private int _ActiveChats;
        public int ActiveChats
        {
            get { return _ActiveChats; }
            set
            {
                // LastUpdated stays DateTime.MinValue until the count is first set, unless it is
                // assigned directly.
                _ActiveChats = value;
                LastUpdated = DateTime.UtcNow;
            }
        }
        public int BrandId;
        public int DepartmentId = DepartmentEntity.Department_InternalUnassigned;
        public int GroupId = GroupEntity.Group_InternalUnassigned;
        public DateTime LastUpdated = DateTime.MinValue;
        public int UserId = UserEntity.User_Queue;

        public override string ToString()
        {
            // The count comes first, so 3 chats for b1 d2 g5 u9 prints "[3] b1 d2 g5 u9".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "[{4}] b{0} d{1} g{2} u{3}", BrandId, DepartmentId, GroupId, UserId,
                ActiveChats);
        }
    }
}
