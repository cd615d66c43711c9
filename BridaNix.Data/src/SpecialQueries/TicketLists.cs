/*
 * Builds and runs the dynamic SQL behind the advanced ticket search, then returns the matching
 * TicketEntity rows in sorted order. AdvancedSearch assembles select, table, join, where, group-by
 * and order-by fragments in separate builders and fills a shared SqlParameter list.
 * GetSearchRequirements supplies the filter clauses, and AddParameters then adds a value for each
 * placeholder found in the finished text. Without a token list, paging is handed to
 * TicketEntity.GetListByPage. With a token list, a scored union of token matches is read row by
 * row through ReadTicketIDList, and the kept IDs are loaded in a second query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BridaNix.Data.Caching;
using BridaNix.Data.Utilities;

namespace BridaNix.Data.SpecialQueries
{
    public class TicketLists
    {
        /// <summary>
        /// Returns every match as a single page (index 0, size int.MaxValue) and drops the total
        /// count.
        /// </summary>
        public static List<TicketEntity> AdvancedSearch(TicketSearchParameters inputs, int? UserIDSearching)
        {
            int totalItems;
            return AdvancedSearch(inputs, 0, int.MaxValue, out totalItems, UserIDSearching);
        }

        /// <summary>
        /// Returns one page of matches and drops the total count.
        /// </summary>
        public static List<TicketEntity> AdvancedSearch(TicketSearchParameters inputs, int pageIndex, int pageSize, int? UserIDSearching)
        {
            int totalItems;
            return AdvancedSearch(inputs, pageIndex, pageSize, out totalItems, UserIDSearching);
        }

        /// <summary>
        /// Main entry point; totalItems gets the number of rows the search query matched, not just
        /// the size of the returned page.
        /// </summary>
        public static List<TicketEntity> AdvancedSearch(TicketSearchParameters inputs, int pageIndex, int pageSize, out int totalItems, int? UserIDSearching)
        {
            // Stays true on the plain path, where the database pages the results; the token path
            // sets it to false and pages by reading rows itself.
            bool useGroupedIDsearch = true;
            StringBuilder reqList = new StringBuilder();
            StringBuilder groupByList = new StringBuilder();
            StringBuilder selectList = new StringBuilder();
            StringBuilder tableList = new StringBuilder();
            StringBuilder joinList = new StringBuilder();
            List<SqlParameter> parameterList = new List<SqlParameter>();
            totalItems = 0;

            // @qid is added up front because GetSearchRequirements may emit it; AddParameters
            // checks for it so it is not added twice.
            parameterList.Add(new SqlParameter("@qid", UserEntity.User_Queue));

            selectList.Append(" SS.TicketID ");

            // The department join is needed whenever BrandID is set, because the brand clause in
            // GetSearchRequirements filters on D.BrandID.
            if (inputs.BrandID.HasValue)
                joinList.Append(" inner join " + DepartmentEntity.TableName + " D on D.DepartmentID = SS.DepartmentID ");

            TicketStatusCache.GetAll();

            // Status IDs come from the IsOpen/IsActive pair: open and active gives 1; open and not
            // active gives 2; open with IsActive unset gives 1,2; IsOpen false gives 3,4; both
            // unset gives 1,2,3,4; IsOpen unset with IsActive set gives 1,3,4.
            List<string> statusIDs = new List<string>();
            if (inputs.IsOpen == true)
            {
                if (inputs.IsActive.HasValue)
                {
                    if (inputs.IsActive.Value == true)
                        statusIDs.Add("1");
                    else
                        statusIDs.Add("2");
                }
                else
                {
                    statusIDs.Add("1");
                    statusIDs.Add("2");
                }
            }
            else
            {
                if (!inputs.IsOpen.HasValue)
                {
                    statusIDs.Add("1");
                    if (!inputs.IsActive.HasValue)
                        statusIDs.Add("2");
                }
                statusIDs.Add("3");
                statusIDs.Add("4");
            }
            // Every branch above adds at least one ID, so this clause is always the first entry in
            // reqList and the clauses after it start with " and".
            if (statusIDs.Count > 0)
                reqList.AppendFormat(" SS.TicketStatusID in (" + string.Join(", ", statusIDs.ToArray()) + ") ");


            string sortOrder;
            // A caller's sort order is used only if IsSafeSortOrder accepts it, because the text
            // is pasted straight into the order by clause; otherwise a default is picked from
            // IsOpen/IsActive.
            if (string.IsNullOrEmpty(inputs.SortOrder) || !IsSafeSortOrder(inputs.SortOrder))
            {
                if (inputs.IsActive.GetValueOrDefault() == true && inputs.IsOpen.GetValueOrDefault() == true)
                    sortOrder = "SS.TicketStatusID, SS.TicketPriorityID desc, SS.IdleStartTimeUTC";
                else if (inputs.IsOpen.HasValue && !inputs.IsOpen.Value)
                    sortOrder = "SS.IdleStartTimeUTC desc, SS.TicketStatusID";
                else
                    sortOrder = "SS.TicketStatusID, SS.TicketPriorityID desc, SS.IdleStartTimeUTC desc";
            }
            else
            {
                sortOrder = inputs.SortOrder;
            }

            // A token list that is only whitespace returns an empty result with a total of 0 and
            // runs no query; a null list goes on to the plain, non-token search.
            if (inputs.SearchStringTokenList != null && inputs.SearchStringTokenList.Trim().Length == 0)
            {
                totalItems = 0;
                return new List<TicketEntity>();
            }

            //add custom field filter inputs
            if (inputs.CustomFields != null && inputs.CustomFields.Count > 0)
            {
                string subStr;
                // Each custom field with a non-blank value adds its own left join, aliased CDFT
                // plus the field key, and a like clause on that alias; key 7 gives CDFT7 and
                // @cfdata7.
                foreach (KeyValuePair<int, string> kvp in inputs.CustomFields)
                {
                    subStr = kvp.Value;
                    if (subStr == null)
                        continue;
                    subStr = subStr.Trim();
                    if (subStr.Length == 0)
                        continue;

                    joinList.AppendFormat(" left join " + CustomDataFieldInTicketEntity.TableName + " as CDFT{0} on SS.TicketID = CDFT{0}.TicketID and CDFT{0}.CustomFieldID = {0}", kvp.Key);
                    // On MySQL the value is matched as a prefix; on other databases it may appear
                    // anywhere in DataContent.
                    if (DataLayerGenerator_Settings.IsMySQLDirect)
                        reqList.AppendFormat(" and CDFT{0}.DataContent like CONCAT(@cfdata{0}, '%')", kvp.Key);
                    else
                        reqList.AppendFormat(" and CDFT{0}.DataContent like '%'+@cfdata{0}+'%'", kvp.Key); 

                    // The parameter gets the raw value, not the trimmed one used for the blank
                    // check.
                    parameterList.Add(new SqlParameter("@cfdata" + kvp.Key, kvp.Value));
                }
            }

            // Keeps or drops tickets depending on whether any comment of type 2 exists for them;
            // "not" is inserted when HasResolution is false.
            if (inputs.HasResolution.HasValue)
                reqList.AppendFormat(" and SS.TicketID {1} in (select TicketID from " + TicketCommentEntity.TableName + " where CommentTypeID={0}) ", 2, inputs.HasResolution.Value ? "" : "not");

            // Token query information
            if (inputs.SearchStringTokenList != null)
            {
                // The group by collapses the per-token rows of the union below into one row per
                // ticket, so the aggregates can score each ticket.
                groupByList.Append(" SS.TicketID, SS.ReplyCountIn, SS.ReplyCountOut, SS.TicketStatusID, SS.TicketPriorityID, SS.IdleStartTimeUTC");
                // The same stats table is joined twice under two aliases, one for each sum in the
                // score.
                joinList.Append(" left join " + SearchTokenStatEntity.TableName + " as STATT on SS.SearchFieldID = STATT.SearchFieldID and SS.SearchTokenID = STATT.SearchTokenID ");
                joinList.Append(" left join " + SearchTokenStatEntity.TableName + " as STATTC on SS.SearchFieldID = STATTC.SearchFieldID and SS.SearchTokenID = STATTC.SearchTokenID ");

                //Easy for top sorting
                StringBuilder sortListScore = new StringBuilder();
                StringBuilder sortListWords = new StringBuilder();
                // A token row with no stats weight counts as 0.5. Example: two rows with
                // TokenCount 2 and 3 and no weights give 2.5; with 4 replies that is 2.5/4 =
                // 0.625, and adding the second sum of 2.5 gives 3.125.
                sortListScore.Append(" (sum(case when STATT.WeightFactor is null then 0.5 else STATT.WeightFactor end * SS.TokenCount) / (case when SS.ReplyCountIn + SS.ReplyCountOut = 0 then 1 else SS.ReplyCountIn + SS.ReplyCountOut end)) ");
                sortListScore.Append("+(sum(case when STATTC.WeightFactor is null then 0.5 else STATTC.WeightFactor end * SS.TokenCount)) ");

                //Easy for top sorting
                sortListWords.Append(" count(distinct SS.SearchTokenID) ");
                // The words value is twice the number of distinct matched tokens.
                sortListWords.AppendFormat("+count(distinct SS.SearchTokenID) ");

                if (sortListScore.Length > 0)
                {
                    selectList.AppendFormat(", {0} as score ", sortListScore);
                    // Both builders are always non-empty, so the final order is words desc, then
                    // score desc, then the base sort order.
                    sortOrder = "score desc, " + sortOrder;
                }
                if (sortListWords.Length > 0)
                {
                    selectList.AppendFormat(", {0} as words ", sortListWords);
                    sortOrder = "words desc, " + sortOrder;
                }

                //4,5 are subject from & to
                string tablePart1 = GetSubTicketTable("T", SearchTokenInTicketEntity.TableName, UserIDSearching, inputs, ref parameterList);
                //6 is a comment token search
                string tablePart2 = GetSubTicketTable(SearchTokenInTicketCommentEntity.TableName, UserIDSearching, inputs, ref parameterList);
                // The subject/address subquery (aliased T) and the comment subquery are joined
                // with union all and wrapped as SS, so the outer query sees one row per token
                // match from either source.
                tableList.Append(@"(select TicketID, TicketNumber, TicketStatusID, CustomerEmailAddress, TicketPriorityID, 
                    IsDeleted, IsSpam, DateOpenedUTC, IdleStartTimeUTC, ReplyCountIn, ReplyCountOut, UserID, GroupID, 
                    DepartmentID, SearchTokenID, SearchFieldID, TokenCount from " + tablePart1 + "union all " + tablePart2);

                tableList.Append(") as SS ");
                useGroupedIDsearch = false;
            }
            else
            {
                // Without tokens the ticket table itself is SS, and the filters are applied
                // straight to it.
                tableList.Append(TicketEntity.TableName + " as SS ");
                reqList.Append(GetSearchRequirements("SS", UserIDSearching, inputs));
            }

            if (reqList.Length > 4) // remove the first and from the string
                reqList.Remove(0, 4);

            //Setup the nessecary search parameters...
            StringBuilder searchQuery = new StringBuilder();
            searchQuery.Append("select " + selectList + " from " + tableList + joinList);
            if (reqList.Length > 0)
                searchQuery.Append(" where " + reqList);
            if (groupByList.Length > 0)
                searchQuery.Append(" group by " + groupByList);
            if (sortOrder.Length > 0)
                searchQuery.Append(" order by " + sortOrder);
            string localSq = searchQuery.ToString();

            // Runs on the finished text so that only placeholders actually present get values.
            AddParameters(localSq, inputs, UserIDSearching, ref parameterList);

            if (useGroupedIDsearch == true)
            {
                // The database-side pager receives the pieces separately (columns, tables with
                // joins, order, where) and not the assembled query.
                return new List<TicketEntity>(TicketEntity.GetListByPage(pageIndex, pageSize, "SS.*", tableList.ToString() + joinList.ToString(), sortOrder, reqList.ToString(), out totalItems, parameterList.ToArray()));
            }

            // Applies only to the token path, and caps the rows read, so totalItems cannot exceed
            // MaxResults.
            if (inputs.MaxResults.HasValue)
                localSq = QueryTools.Limit(localSq, inputs.MaxResults.Value);

            Dictionary<int, TicketEntity> couldReturnDupsIDTicket = new Dictionary<int, TicketEntity>();

            List<TicketEntity> retVal = new List<TicketEntity>();
            // The window is zero-based over result rows; pageIndex 2 with pageSize 10 keeps rows
            // 20 through 29.
            int startIndex = pageIndex * pageSize;
            int endIndex = startIndex + pageSize;
            totalItems = 0;

            QueryInfo queryInfo = new QueryInfo() { CurrentIndex = 0, StartIndex = startIndex, EndIndex = endIndex };

            // ReadTicketIDList is called once per row and updates queryInfo, which ends up holding
            // the row count and the IDs inside the window.
            QueryRunner.ExecuteReader(ReadTicketIDList, queryInfo, localSq, parameterList.ToArray());

            totalItems = queryInfo.CurrentIndex;

            if (queryInfo.TicketIDs.Count > 0)
            {
                // The second query returns tickets in database order; the dictionary below maps
                // each ID to its entity so that retVal follows the scored order in TicketIDs.
                List<TicketEntity> ticketList = TicketEntity.GetListFromQuery("select * from " + TicketEntity.TableName + " where TicketID in (" + FormatIDList(queryInfo.TicketIDs) + ")");
                foreach (TicketEntity curTicket in ticketList)
                {
                    couldReturnDupsIDTicket[curTicket.TicketID] = curTicket;
                }

                foreach (int sortedID in queryInfo.TicketIDs)
                    retVal.Add(couldReturnDupsIDTicket[sortedID]);
            }
            return retVal;
        }

        /// <summary>
        /// Overload for a subquery with no alias.
        /// </summary>
        private static string GetSubTicketTable(string joinTable, int? userIDSearching, TicketSearchParameters inputs, ref List<SqlParameter> parameters)
        {
            return GetSubTicketTable(null, joinTable, userIDSearching, inputs, ref parameters);
        }

        /// <summary>
        /// Returns a parenthesised select of ticket columns joined to one token table, filtered by
        /// the same rules as the plain search, plus token filters chosen by which table is joined.
        /// </summary>
        private static string GetSubTicketTable(string subTableAlias, string joinTable, int? userIDSearching, TicketSearchParameters inputs, ref List<SqlParameter> parameters)
        {
            StringBuilder sbTable = new StringBuilder();

            sbTable.AppendFormat(
                @"(select TSub.TicketID, TSub.TicketNumber, 
                    TSub.TicketStatusID, TSub.CustomerEmailAddress, TSub.TicketPriorityID, TSub.IsDeleted, TSub.IsSpam, TSub.DateOpenedUTC, 
                    TSub.IdleStartTimeUTC, TSub.ReplyCountIn, TSub.ReplyCountOut, TSub.UserID, TSub.GroupID, 
                    TSub.DepartmentID, ST.SearchTokenID, ST.SearchFieldID, ST.TokenCount from {0} as TSub ", TicketEntity.TableName);
            sbTable.AppendFormat("left join {0} as ST on TSub.TicketID = ST.TicketID ", joinTable);
            // Same reason as in AdvancedSearch: the brand clause from GetSearchRequirements refers
            // to alias D.
            if (inputs.BrandID.HasValue)
                sbTable.AppendFormat("inner join {0} D on D.DepartmentID = TSub.DepartmentID ", DepartmentEntity.TableName);

            sbTable.Append("where");
            StringBuilder sbFilter = new StringBuilder();

            string reqList = GetSearchRequirements("TSub", userIDSearching, inputs);
            if (reqList.Length > 0)
                sbFilter.Append(reqList);

            // Which field IDs and tokens are matched depends on the join table name; other names
            // get no token filter.
            if(joinTable.EqualsInvariant(SearchTokenInTicketEntity.TableName)) //title
                sbFilter.AppendFormat(" and (ST.SearchFieldID in ({0},{1}) and ST.SearchTokenID in ({2})) ", 5, 4, FormatTokenList(inputs.SearchStringTokenList));
            else if(joinTable.EqualsInvariant(SearchTokenInTicketCommentEntity.TableName)) //comment
                sbFilter.AppendFormat(" and (ST.SearchFieldID = {0} and ST.SearchTokenID in ({1})) ", 6, FormatTokenList(inputs.SearchStringTokenList)); //comment

            string afterCompile = sbFilter.ToString();
            // GetSearchRequirements clauses start with " and", so the first one is removed to
            // follow the bare "where".
            if (afterCompile.Length > 4 && afterCompile.StartsWith(" and"))
                afterCompile = afterCompile.Remove(0, 4);

            sbTable.Append(afterCompile);
            sbTable.Append(") ");
            // Only the first branch of the union gets an alias here; the second is aliased SS by
            // the caller.
            if(!string.IsNullOrEmpty(subTableAlias))
                sbTable.AppendFormat("as {0} ", subTableAlias);

            return sbTable.ToString();
        }

        /// <summary>
        /// Returns filter clauses that each start with " and", qualified with tableAlias, so the
        /// same rules serve the SS table and the TSub subqueries.
        /// </summary>
        private static string GetSearchRequirements(string tableAlias, int? userIDSearching, TicketSearchParameters inputs)
        {
            StringBuilder reqList = new StringBuilder();
            // Users other than system administrators, searching with a non-zero ID, see only
            // tickets assigned to them or to groups from GroupCache.GetViewableByUser.
            if (userIDSearching != null && userIDSearching != 0 && !UserInRoleCache.IsUserInRole(userIDSearching.Value, RoleEntity.Role_SystemAdministrator))
            {
                List<int> groups = new List<int>();
                List<int> limitedToGroups = new List<int>();

                List<GroupEntity> groupList = GroupCache.GetViewableByUser(userIDSearching.Value, false);
                foreach (GroupEntity curGroup in groupList)
                    groups.Add(curGroup.GroupID);

                reqList.AppendFormat(" and (({0}.UserID = @thisuserid)", tableAlias);

                if (groups.Count > 0)
                {
                    //filter to view only what the is requested or if it is in any of the users groups.
                    bool first = false;
                    // Group IDs are written into the SQL as integers, with no parameters.
                    reqList.AppendFormat("or ({0}.GroupID in (", tableAlias);
                    foreach (int id in groups)
                    {
                        if (first) reqList.Append(",");
                        else first = true;
                        reqList.Append(id.ToString());
                    }
                    reqList.Append("))");
                }
                if (limitedToGroups.Count > 0)
                {
                    bool first = false;
                    reqList.AppendFormat("or ({0}.UserID = @qid and {0}.GroupID in (", tableAlias);
                    foreach (int id in limitedToGroups)
                    {
                        if (first) reqList.Append(",");
                        else first = true;
                        reqList.Append(id.ToString());
                    }
                    reqList.Append("))");
                }
                reqList.Append(")");
            }

            // As with custom fields, MySQL matches a prefix and other databases match anywhere in
            // the ticket number.
            if (inputs.TicketNumber != null)
            {
                if (DataLayerGenerator_Settings.IsMySQLDirect)
                    reqList.AppendFormat(" and {0}.TicketNumber like CONCAT(@ticketnumber, '%')", tableAlias);
                else
                    reqList.AppendFormat(" and {0}.TicketNumber like '%'+@ticketnumber+'%'", tableAlias);
            }


            // This clause always uses the alias D, whatever tableAlias is, so it depends on the
            // department join that AdvancedSearch and GetSubTicketTable add whenever BrandID is set.
            if (inputs.BrandID.HasValue)
                reqList.AppendFormat(" and D.BrandID = @brandId ");

            if (inputs.DepartmentID.HasValue)
                reqList.AppendFormat(" and {0}.DepartmentID = @departmentID", tableAlias);
            if (inputs.GroupID.HasValue)
                reqList.AppendFormat(" and {0}.GroupID = @GroupID", tableAlias);

            // A UserID of 0 selects tickets owned by UserEntity.User_Queue via @qid, not tickets
            // with UserID 0.
            if (inputs.UserID.HasValue)
            {
                if (inputs.UserID == 0)
                    reqList.AppendFormat(" and {0}.UserID = @qid", tableAlias);
                else
                    reqList.AppendFormat(" and {0}.UserID = @UserID", tableAlias);
            }
            if (inputs.Priority.HasValue)
                reqList.AppendFormat(" and {0}.TicketPriorityID = @TicketPriorityID", tableAlias);

            // DateTime.MinValue and MaxValue count as no bound. The start bound compares
            // IdleStartTimeUTC, while the end bound compares DateOpenedUTC.
            if (inputs.DateStartUTC.HasValue && inputs.DateStartUTC != DateTime.MinValue && inputs.DateStartUTC != DateTime.MaxValue)
                reqList.AppendFormat(" and {0}.IdleStartTimeUTC >= @dtstart", tableAlias);

            if (inputs.DateEndUTC.HasValue && (inputs.DateEndUTC != DateTime.MinValue && inputs.DateEndUTC != DateTime.MaxValue))
                reqList.AppendFormat(" and {0}.DateOpenedUTC < @dtstop", tableAlias);

            // Same prefix-or-anywhere split as the ticket number filter.
            if (inputs.EmailAddress != null)
            {
                if (DataLayerGenerator_Settings.IsMySQLDirect)
                    reqList.AppendFormat(" and {0}.CustomerEmailAddress like CONCAT(@email, '%')", tableAlias);
                else
                    reqList.AppendFormat(" and {0}.CustomerEmailAddress like '%'+@email+'%'", tableAlias);
            }
        

            if (inputs.IsDeleted.HasValue)
                reqList.AppendFormat(" and {0}.IsDeleted = @IsDeleted", tableAlias);
            if (inputs.IsSpam.HasValue)
                reqList.AppendFormat(" and {0}.IsSpam = @IsSpam", tableAlias);

            return reqList.ToString();
        }

        /// <summary>
        /// Each value is added only if its placeholder occurs in the query text, tested with a
        /// lowercase name, so a parameter is never sent for a clause that was not emitted.
        /// </summary>
        private static void AddParameters(string query, TicketSearchParameters inputs, int? userIDSearching, ref List<SqlParameter> parameters)
        {
            // With no searching user, this falls back to UserEntity.User_Queue.
            if (query.ContainsInvariant("@thisuserid"))
                parameters.Add(new SqlParameter("@thisuserid", userIDSearching.HasValue ? userIDSearching.Value : UserEntity.User_Queue));

            if (query.ContainsInvariant("@ticketnumber"))
                parameters.Add(new SqlParameter("@ticketnumber", inputs.TicketNumber));

            if (query.ContainsInvariant("@departmentid"))
                parameters.Add(new SqlParameter("@departmentID", inputs.DepartmentID.Value));
            if (query.ContainsInvariant("@groupid"))
                parameters.Add(new SqlParameter("@GroupID", inputs.GroupID.Value));
            if (query.ContainsInvariant("@userid"))
                parameters.Add(new SqlParameter("@UserID", inputs.UserID.Value));
            if (query.ContainsInvariant("@ticketpriorityid"))
                parameters.Add(new SqlParameter("@TicketPriorityID", inputs.Priority.Value));

            if (query.ContainsInvariant("@dtstart"))
                parameters.Add(new SqlParameter("@dtstart", inputs.DateStartUTC.Value));
            if (query.ContainsInvariant("@dtstop"))
                parameters.Add(new SqlParameter("@dtstop", inputs.DateEndUTC.Value));

            if (query.ContainsInvariant("@email"))
                parameters.Add(new SqlParameter("@email", inputs.EmailAddress));
            if (query.ContainsInvariant("@isdeleted"))
                parameters.Add(new SqlParameter("@IsDeleted", inputs.IsDeleted.Value));
            if (query.ContainsInvariant("@isspam"))
                parameters.Add(new SqlParameter("@IsSpam", inputs.IsSpam.Value));
            if (query.ContainsInvariant("@isopen"))
                parameters.Add(new SqlParameter("@IsOpen", inputs.IsOpen.Value));
            if (query.ContainsInvariant("@isactive"))
                parameters.Add(new SqlParameter("@IsActive", inputs.IsActive.Value));


            // Avoids a second @qid entry, since AdvancedSearch already adds one before building
            // the query.
            if (query.ContainsInvariant("@qid") && !parameters.Any(p => p.ParameterName == "@qid"))
                parameters.Add(new SqlParameter("@qid", UserEntity.User_Queue));

            if (query.ContainsInvariant("@brandid"))
                parameters.Add(new SqlParameter("@brandId", inputs.BrandID));
        }

        /// <summary>
        /// Shared state between AdvancedSearch and the reader callback: the paging window and the
        /// IDs kept, plus CurrentIndex, which ends as the number of rows read.
        /// </summary>
        private class QueryInfo
        {
            public int CurrentIndex;
            public int EndIndex;
            public readonly List<int> TicketIDs = new List<int>();
            public int StartIndex;
        }

        /// <summary>
        /// Every row advances CurrentIndex, but its TicketID is kept only if the row's zero-based
        /// position is inside [StartIndex, EndIndex).
        /// </summary>
        private static void ReadTicketIDList(IDataReader reader, object data)
        {
            QueryInfo queryInfo = data as QueryInfo;
            if (queryInfo.CurrentIndex >= queryInfo.StartIndex && queryInfo.CurrentIndex < queryInfo.EndIndex)
                queryInfo.TicketIDs.Add(Convert.ToInt32(reader["TicketID"]));

            queryInfo.CurrentIndex++;
        }

        /// <summary>
        /// Joins the IDs with commas, with no brackets; an empty list gives an empty string.
        /// </summary>
        private static string FormatIDList(List<int> ids)
        {
            StringBuilder sb = new StringBuilder();
            foreach (int id in ids)
            {
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(id.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Keeps only comma-separated parts that parse as integers; " 12, abc,7" gives "12,7". If
        /// none parse it returns "null", and "in (null)" matches no rows in SQL.
        /// </summary>
        internal static string FormatTokenList(string tokenList)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string part in tokenList.Split(','))
            {
                int id;
                if (!int.TryParse(part.Trim(), out id))
                    continue;
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(id.ToString());
            }
            return sb.Length > 0 ? sb.ToString() : "null";
        }

        /// <summary>
        /// Allows only letters, digits, underscore, dot, comma, space and square brackets;
        /// parentheses, quotes, hyphens or semicolons cause a false result and the default order is
        /// used instead.
        /// </summary>
        internal static bool IsSafeSortOrder(string sortOrder)
        {
            foreach (char c in sortOrder)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '.' && c != ',' && c != ' ' && c != '[' && c != ']')
                    return false;
            }
            return true;
        }
    }
}
