using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BridaNix.Data.Caching;


namespace BridaNix.Data
{
    [Serializable]
    public class GroupEntity : GroupEntityBase, IComparable<GroupEntity>
    {
        /// <summary>
        /// GroupID for Unassigned group
        /// </summary>
        public static int Group_InternalUnassigned = 0;

        /// <summary>
        /// <b>Readonly</b>: Returns the concatenated department name and group name (should only be used for reporting)
        /// </summary>
        public string NameForReports
        {
            get
            {
                string strDeleted = "";
                DepartmentEntity dept = DepartmentCache.GetByGroup(GroupID);
                if (dept != null)
                {
                    if (this.IsDeleted || dept.IsDeleted)
                    {
                        strDeleted = " " + GlobalStrings.DeletedComment;
                    }
                }
                // Without a department the label is just the group name with no deleted suffix.
                // Otherwise it reads "Dept / Group", plus the deleted comment when either one is
                // deleted.
                return (dept != null ? dept.DisplayName + " / " : "") + GroupName + strDeleted;
            }
        }
        #region IComparable<GroupEntity> Members

        int IComparable<GroupEntity>.CompareTo(GroupEntity other)
        {
            // Ordinal-or-culture behaviour follows string.CompareTo, which is culture-sensitive. A
            // null GroupName on this instance throws.
            return this.GroupName.CompareTo(other.GroupName);
        }

        #endregion

        #region Get Functions

        /// <summary>
        /// Gets all groups
        /// </summary>
        /// <returns>List of <see cref="GroupEntity"/> items</returns>
        internal static List<GroupEntity> GetAll()
        {
            return GetAll(false);
        }

        /// <summary>
        /// Gets all groups optionally including the deleted groups
        /// </summary>
        /// <param name="includeDeleted">Boolean value indicating if deleted groups should be included</param>
        /// <returns>List of <see cref="GroupEntity"/> items</returns>
        internal static List<GroupEntity> GetAll(bool includeDeleted)
        {
            // Results are ordered by GroupName, so callers and GetVisibleByUser get groups in name
            // order.
            return GetListFromQuery(string.Format("select * from " + TableName + " {0} order by GroupName", (includeDeleted ? string.Empty : " where IsDeleted = 0")));
        }

        /// <summary>
        /// Gets <see cref="GroupEntity"/> for a given group <paramref name="id"/>
        /// </summary>
        /// <param name="id">The primary key of the desired group</param>
        /// <returns>A <see cref="GroupEntity"/> object.</returns>
        public static GroupEntity GetByGroupID(int id)
        {
            return GetItemFromQuery("select * from " + TableName + " where groupID = @gid", new SqlParameter("@gid", id));
        }

        /// <summary>
        /// Gets dictionary of all group entities, not including deleted groups
        /// </summary>
        /// <returns>Dictionary of <see cref="GroupEntity"/> items</returns>
        internal static Dictionary<int, GroupEntity> GetDictionary()
        {
            return GetDictionary(false);
        }

        /// <summary>
        /// Gets most would be GroupID
        /// </summary>
        /// <returns>Integer value of the group id</returns>
        public static int GetNewGroupID()
        {
            // Returns one more than the highest existing GroupID, deleted rows included, because
            // no IsDeleted filter is applied. With IDs 0, 4 and 7 present, the result is 8.
            return DataLayerShortcut.ExecuteScalar("select max(GroupID)+1 from " + TableName);
        }

        /// <summary>
        /// Gets dictionary of all group entities, including deleted groups if specified
        /// </summary>
        /// <param name="includeDeleted">Boolean value indicating if deleted groups should be included</param>
        /// <returns>Dictionary of <see cref="GroupEntity"/> items</returns>
        internal static Dictionary<int, GroupEntity> GetDictionary(bool includeDeleted)
        {
            List<GroupEntity> deptlist = GetAll(includeDeleted);
            Dictionary<int, GroupEntity> dict = new Dictionary<int, GroupEntity>();
            foreach (GroupEntity tmp in deptlist)
            {
                // The indexer is used instead of Add, so a repeated GroupID keeps the last row
                // rather than throwing.
                dict[tmp.GroupID] = tmp;
            }
            return dict;
        }

        #endregion

        #region Static helpers

        /// <summary>
        /// Ensures items needed for backwards compatibility are created
        /// </summary>
        public static void EnsureTypesCreated()
        {
            CreateIfNeeded(DepartmentEntity.Department_InternalUnassigned, GroupEntity.Group_InternalUnassigned, "!Internal!", true, true);
        }

        /// <summary>
        /// Any failure while looking up or creating the group is swallowed, so startup carries on
        /// even if the row cannot be written.
        /// </summary>
        private static void CreateIfNeeded(int deptID, int id, string displayname, bool isInternal, bool isFrontline)
        {
            try
            {
                // The lookup uses both department and group ID, so a group with this ID under
                // another department does not count as existing.
                GroupEntity obj = GroupEntity.Get(deptID, id);
                if (obj == null)
                {
                    obj = new GroupEntity();

                    obj.DepartmentID = deptID;
                    obj.GroupDescription = displayname;
                    obj.GroupID = id;
                    obj.GroupName = displayname;
                    obj.IsDeleted = false;
                    obj.IsFrontLine = isFrontline;
                    obj.IsInternal = isInternal;

                    // A new entity sets GroupID here, so Save() also creates the default time
                    // estimates for the internal group.
                    obj.Save();
                }
            }
            catch { }
        }

        /// <summary>
        /// Saves changes to the group
        /// </summary>
        public new void Save()
        {
            // The GroupID change flag is read before base.Save(), so it reflects whether an ID was
            // assigned since load, and only then are default time estimates added.
            bool bnew = changeFlag_GroupID;

            base.Save();

            // Only a group whose GroupID was set in this session gets default estimates.
            // Soft-deleting or editing an existing group never adds them again.
            if (bnew)
            {
                // Default minute costs for each event type: ticket created 0, transfer 3, incoming
                // 3, outgoing 5; chat started 0, transfer 2, incoming 1, outgoing 1.
                CreateTimeEstimate(EventTypeEntity.EventTypes.Ticket_Created, 0);
                CreateTimeEstimate(EventTypeEntity.EventTypes.Ticket_Transfer, 3);
                CreateTimeEstimate(EventTypeEntity.EventTypes.Ticket_IncomingMessage, 3);
                CreateTimeEstimate(EventTypeEntity.EventTypes.Ticket_OutgoingMessage, 5);

                CreateTimeEstimate(EventTypeEntity.EventTypes.Chat_Started, 0);
                CreateTimeEstimate(EventTypeEntity.EventTypes.Chat_Transfer, 2);
                CreateTimeEstimate(EventTypeEntity.EventTypes.Chat_IncomingMessage, 1);
                CreateTimeEstimate(EventTypeEntity.EventTypes.Chat_OutgoingMessage, 1);
            }

            // Cleared after every save, including the estimate writes, so cached group lookups
            // pick up the change.
            GroupCache.Clear();
        }

        private void CreateTimeEstimate(EventTypeEntity.EventTypes etype, int minutecost)
        {
            TimeEstimateEntity te = new TimeEstimateEntity();
            te.DepartmentID = this.DepartmentID;
            te.GroupID = this.GroupID;
            te.EventTypeID = (int)etype;
            te.MinuteCost = minutecost;
            te.Save();
        }

        /// <summary>
        /// Delete a group and remove the users from that are associated with the group
        /// </summary>
        /// <param name="groupID">group id to apply this change against</param>
        public static void DeleteGroup(int groupID)
        {
            // Memberships are removed before the group is marked deleted. The group row itself
            // stays, so reports can still name it.
            UserInGroupEntity.DeleteRelationByGroup(groupID);
            // If no group has this ID, the result is null and the next line throws.
            GroupEntity e = GetByGroupID(groupID);
            e.IsDeleted = true;
            e.Save();
            GroupCache.Clear();
        }

        /// <summary>
        /// Gets all groups assigned to the department for the <paramref name="UserID"/> given
        /// </summary>
        public static List<GroupEntity> GetVisibleByUser(int UserID)
        {
            List<GroupEntity> result = new List<GroupEntity>();

            List<DepartmentEntity> depts = DepartmentCache.GetByUser(UserID);

            // Deleted groups are excluded. A group is kept when its DepartmentID matches any
            // department the user belongs to, and the name order from GetAll is preserved.
            List<GroupEntity> allGroups = GroupEntity.GetAll();
            bool found;
            foreach (GroupEntity e in allGroups)
            {
                found = false;
                foreach (DepartmentEntity d in depts)
                {
                    if (d.DepartmentID == e.DepartmentID)
                    {
                        found = true;
                    }
                }
                if (found)
                    result.Add(e);
            }

            return result;
        }
        #endregion

        #region Alerts
        public enum GroupAlertOptions
        {
            Never,
            WhenInactive,
            Always
        }

        protected short AlertOption { get; set; }
        protected string AlertAddress { get; set; }
        #endregion
    }
}
