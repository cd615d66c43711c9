/*
 * Builds a stats query by appending SQL fragments to the shared QueryInput. The join helpers add
 * an optional left join on a custom data table, and AddCommonWhereAndGroupBy appends filters and a
 * group by. Column names are spliced into the text from QueryInput fields, while every value goes
 * in as a named parameter. Each helper only appends, so a join helper must run before the caller's
 * where clause begins. AddCommonWhereAndGroupBy must run after that clause, since its filters
 * start with "and".
 */
using System.Data.SqlClient;
using BridaNix.Data;

namespace BridaNix.Business.Stats
{
    internal static class QueriesBase
    {
        #region AddOtherJoinsForTicket
        /// <summary>
        /// Adds a left join on the custom data field to a ticket query
        /// </summary>
        internal static void AddOtherJoinsForTicket(QueryInput inputs, string tableWithTicketID)
        {
            // Without a custom field nothing is appended, so the query has no CDF alias to refer
            // to.
            if (!inputs.CustomFieldID.HasValue)
                return;

            // A left join keeps tickets that have no value for this field, and putting the
            // CustomFieldID test in the on clause filters the joined rows instead of dropping
            // those tickets.
            inputs.CurrentQuery.AppendFormat(" left join {0} CDF on {1}.TicketID = CDF.TicketID and CDF.CustomFieldID = @CustomFieldID ", CustomDataFieldInTicketEntityBase.TableName, tableWithTicketID);
            inputs.CurrentParameters.Add("@CustomFieldID", inputs.CustomFieldID);
        }
        #endregion
        #region AddOtherJoinsForChats
        /// <summary>
        /// Adds a left join on the custom data field to a chat query
        /// </summary>
        internal static void AddOtherJoinsForChats(QueryInput inputs, string tableWithChatID)
        {
            if (!inputs.CustomFieldID.HasValue)
                return;

            inputs.CurrentQuery.AppendFormat(" left join {0} CDF on {1}.ChatID = CDF.ChatID and CDF.CustomFieldID = @CustomFieldID ", CustomDataFieldInChatEntityBase.TableName, tableWithChatID);
            inputs.CurrentParameters.Add("@CustomFieldID", inputs.CustomFieldID);
        }
        #endregion

        #region AddCommonWhereAndGroupBy
        /// <summary>
        /// Adds common filters for the depid, groupid, userid, surveyid, dtstart, and dtend to a query
        /// </summary>
        internal static void AddCommonWhereAndGroupBy(QueryInput inputs)
        {
            // The date range is bound on every call, whether or not any filter follows, and
            // nothing appended by this method refers to these two parameters.
            inputs.CurrentParameters.Add("@dtStart", inputs.StartUtc);
            inputs.CurrentParameters.Add("@dtEnd", inputs.EndUtc);

            if (inputs.DepartmentID != null)
            {
                inputs.CurrentQuery.AppendFormat(" and {0} = @DepartmentID ", inputs.DepartmentIDField);
                inputs.CurrentParameters.Add("@DepartmentID", inputs.DepartmentID);
            }


            if (inputs.GroupID != null)
            {
                inputs.CurrentQuery.AppendFormat(" and {0} = @GroupID ", inputs.GroupIDField);
                inputs.CurrentParameters.Add("@GroupID", inputs.GroupID);
            }

            if (inputs.UserID != null)
            {
                inputs.CurrentQuery.AppendFormat(" and {0} = @UserID ", inputs.UserIDField);
                inputs.CurrentParameters.Add("@UserID", inputs.UserID);
            }
            
            if (inputs.SurveyID != null)
            {
                inputs.CurrentQuery.AppendFormat(" and {0} = @SurveyID ", inputs.SurveyIDField);
                inputs.CurrentParameters.Add("@SurveyID", inputs.SurveyID);
            }

            if (!string.IsNullOrEmpty(inputs.GroupBy))
            {
                // This is appended last, after all filters, since a group by must follow the where
                // clause.
                inputs.CurrentQuery.AppendFormat("group by {0} ", inputs.GroupBy);
            }
        }
        #endregion
    }
}
