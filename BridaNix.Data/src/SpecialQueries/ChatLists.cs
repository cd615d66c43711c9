using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using BridaNix.Data.Caching;

namespace BridaNix.Data.SpecialQueries
{
    /// <summary>
    /// Builds the chat search SQL from a ChatSearchParameters object and returns one page of the
    /// matching chats, as TicketLists does for tickets.
    /// </summary>
    public class ChatLists
    {
        /// <summary>
        /// Returns every match as a single page starting at index 0, and drops the total count.
        /// </summary>
        public static List<ChatEntity> AdvancedSearch(ChatSearchParameters inputs, int? UserIDSearching)
        {
            int totalItems;
            return AdvancedSearch(inputs, 0, int.MaxValue, out totalItems, UserIDSearching);
        }

        /// <summary>
        /// A null searching user, 0 or a system administrator sees every chat; anyone else only
        /// their own chats and those of the groups they may view. Dates bound the chat's start; with
        /// IsActiveOrRecent the start bound instead keeps chats still going or ended since then.
        /// IsActive keeps chats not yet ended (true) or ended (false). A UserID keeps that agent's
        /// chats, and InsertNullUserID adds the chats no agent holds (the queue). Search tokens match
        /// the chat's text and its comments. totalItems counts all matches, at most MaxResults.
        /// </summary>
        public static List<ChatEntity> AdvancedSearch(ChatSearchParameters inputs, int pageIndex, int pageSize, out int totalItems, int? UserIDSearching)
        {
            totalItems = 0;
            // A token list that is present but blank matches nothing.
            if (inputs.SearchStringTokenList != null && inputs.SearchStringTokenList.Trim().Length == 0)
                return new List<ChatEntity>();

            StringBuilder where = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            if (UserIDSearching != null && UserIDSearching != 0 && !UserInRoleCache.IsUserInRole(UserIDSearching.Value, RoleEntity.Role_SystemAdministrator))
            {
                where.Append(" and (SS.UserID = @thisuserid");
                parameters.Add(new SqlParameter("@thisuserid", UserIDSearching.Value));
                List<GroupEntity> groups = GroupCache.GetViewableByUser(UserIDSearching.Value, false);
                if (groups.Count > 0)
                {
                    List<string> groupNames = new List<string>();
                    foreach (GroupEntity g in groups)
                    {
                        groupNames.Add("@viewgroup" + groupNames.Count);
                        parameters.Add(new SqlParameter(groupNames[groupNames.Count - 1], g.GroupID));
                    }
                    where.Append(" or SS.GroupID in (" + string.Join(",", groupNames.ToArray()) + ")");
                }
                where.Append(")");
            }

            if (!string.IsNullOrEmpty(inputs.ChatNumber))
            {
                where.Append(" and SS.ChatNumber like @chatnumber");
                parameters.Add(new SqlParameter("@chatnumber", inputs.ChatNumber + "%"));
            }
            if (!string.IsNullOrEmpty(inputs.CustomerDisplayName))
            {
                where.Append(" and SS.CustomerDisplayName like @customername");
                parameters.Add(new SqlParameter("@customername", "%" + inputs.CustomerDisplayName + "%"));
            }
            if (inputs.DepartmentID.HasValue)
            {
                where.Append(" and SS.DepartmentID = @departmentid");
                parameters.Add(new SqlParameter("@departmentid", inputs.DepartmentID.Value));
            }
            if (inputs.GroupID.HasValue)
            {
                where.Append(" and SS.GroupID = @groupid");
                parameters.Add(new SqlParameter("@groupid", inputs.GroupID.Value));
            }

            // The agent and the queue are alternatives: with both, either kind of chat is kept.
            List<string> owners = new List<string>();
            if (inputs.UserID.HasValue)
            {
                owners.Add("SS.UserID = @userid");
                parameters.Add(new SqlParameter("@userid", inputs.UserID.Value));
            }
            if (inputs.InsertNullUserID)
                owners.Add("SS.UserID is null");
            if (owners.Count > 0)
                where.Append(" and (" + string.Join(" or ", owners.ToArray()) + ")");

            bool hasStart = inputs.DateStartUTC.HasValue && inputs.DateStartUTC != DateTime.MinValue && inputs.DateStartUTC != DateTime.MaxValue;
            bool hasEnd = inputs.DateEndUTC.HasValue && inputs.DateEndUTC != DateTime.MinValue && inputs.DateEndUTC != DateTime.MaxValue;
            if (hasStart)
            {
                where.Append(inputs.IsActiveOrRecent == true ? " and (SS.DateEndedUTC is null or SS.DateEndedUTC >= @dtstart)" : " and SS.DateStartedUTC >= @dtstart");
                parameters.Add(new SqlParameter("@dtstart", inputs.DateStartUTC.Value));
            }
            if (hasEnd)
            {
                where.Append(" and SS.DateStartedUTC < @dtstop");
                parameters.Add(new SqlParameter("@dtstop", inputs.DateEndUTC.Value));
            }

            if (inputs.IsActive.HasValue)
                where.Append(inputs.IsActive.Value ? " and SS.DateEndedUTC is null" : " and SS.DateEndedUTC is not null");
            if (inputs.IsDeleted.HasValue)
                where.Append(inputs.IsDeleted.Value ? " and SS.IsDeleted = 1" : " and (SS.IsDeleted = 0 or SS.IsDeleted is null)");

            if (inputs.CustomFields != null)
            {
                foreach (KeyValuePair<int, string> kvp in inputs.CustomFields)
                {
                    if (kvp.Value == null || kvp.Value.Trim().Length == 0)
                        continue;
                    where.AppendFormat(" and exists (select * from {0} CDFC{1} where CDFC{1}.ChatID = SS.ChatID and CDFC{1}.CustomFieldID = @cfid{1} and CDFC{1}.DataContent like @cfdata{1})",
                        CustomDataFieldInChatEntity.TableName, kvp.Key);
                    parameters.Add(new SqlParameter("@cfid" + kvp.Key, kvp.Key));
                    parameters.Add(new SqlParameter("@cfdata" + kvp.Key, "%" + kvp.Value.Trim() + "%"));
                }
            }

            if (inputs.SearchStringTokenList != null)
            {
                string tokens = TicketLists.FormatTokenList(inputs.SearchStringTokenList);
                where.AppendFormat(" and SS.ChatID in (select ChatID from {0} where SearchTokenID in ({2}) union select ChatID from {1} where SearchTokenID in ({2}))",
                    SearchTokenInChatEntity.TableName, SearchTokenInChatCommentEntity.TableName, tokens);
            }

            if (where.Length > 4)
                where.Remove(0, 5);

            // A caller's sort order goes into the SQL text, so only plain column lists are used.
            string sortOrder = inputs.SortOrder;
            if (string.IsNullOrEmpty(sortOrder) || !TicketLists.IsSafeSortOrder(sortOrder))
                sortOrder = "SS.DateStartedUTC desc, SS.ChatID desc";

            long skip = Math.Min((long)pageIndex * pageSize, int.MaxValue);
            long take = pageSize;
            if (inputs.MaxResults.HasValue)
                take = Math.Max(0, Math.Min(take, inputs.MaxResults.Value - skip));
            List<ChatEntity> chats = ChatEntity.GetListByRange((int)skip, (int)take, "SS.*", ChatEntity.TableName + " SS", sortOrder, where.ToString(), out totalItems, parameters.ToArray());
            if (inputs.MaxResults.HasValue)
                totalItems = Math.Min(totalItems, inputs.MaxResults.Value);
            return chats;
        }
    }
}
