/*
 * Selects SurveyOfferedUserContexts rows matching any mix of five optional context values, all of
 * which must match together. Each supplied value adds one condition and one parameter, and the
 * finished text goes to the base class GetListFromQuery, which runs it on whichever database the
 * settings select.
 */
namespace BridaNix.Data
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// This class is used to represent rows in the SurveyOfferedUserContexts database table.
    /// </summary>
    [Serializable]
    public class SurveyOfferedUserContextEntity : SurveyOfferedUserContextEntityBase
    {
        /// <summary>
        /// Gets the surveyOfferedUserContexts by the specified context values.
        /// </summary>
        /// <param name="visitorId">The visitor id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="chatId">The chat id.</param>
        /// <param name="ticketId">The ticket id.</param>
        /// <param name="emailAddress">The email address.</param>
        public static IEnumerable<SurveyOfferedUserContextEntity> GetByContextValues(string visitorId, int? userId, int? chatId, int? ticketId, string emailAddress)
        {
            var query = new StringBuilder();
            var parms = new List<System.Data.SqlClient.SqlParameter>();
            // The where keyword is written only when at least one filter is present; with every
            // argument null or empty, the query returns all rows in the table.
            if (!string.IsNullOrEmpty(visitorId) || userId != null || chatId != null || ticketId != null || !string.IsNullOrEmpty(emailAddress))
                query.Append(" where");
            // An empty visitorId or emailAddress is skipped just like null, so neither can be used
            // to match blank column values.
            if (!string.IsNullOrEmpty(visitorId))
            {
                // parms.Count shows whether an earlier condition was written, because each
                // condition adds exactly one parameter; visitorId "a" and chatId 5 give " where
                // VisitorID = @vid and ChatID = @cid".
                if (parms.Count > 0)
                    query.Append(" and");
                query.Append(" VisitorID = @vid");
                parms.Add(new System.Data.SqlClient.SqlParameter("@vid", visitorId));
            }
            if (userId != null)
            {
                if (parms.Count > 0)
                    query.Append(" and");
                query.Append(" UserID = @uid");
                parms.Add(new System.Data.SqlClient.SqlParameter("@uid", userId.Value));
            }
            if (chatId != null)
            {
                if (parms.Count > 0)
                    query.Append(" and");
                query.Append(" ChatID = @cid");
                parms.Add(new System.Data.SqlClient.SqlParameter("@cid", chatId.Value));
            }
            if (ticketId != null)
            {
                if (parms.Count > 0)
                    query.Append(" and");
                query.Append(" TicketID = @tid");
                parms.Add(new System.Data.SqlClient.SqlParameter("@tid", ticketId.Value));
            }
            if (!string.IsNullOrEmpty(emailAddress))
            {
                if (parms.Count > 0)
                    query.Append(" and");
                query.Append(" EmailAddress = @email");
                parms.Add(new System.Data.SqlClient.SqlParameter("@email", emailAddress));
            }

            // Each piece of the built text starts with a space, so it can follow the table name
            // directly.
            var finalQuery = "select * from " + SurveyOfferedUserContextEntityBase.TableName + query;
            return SurveyOfferedUserContextEntityBase.GetListFromQuery(finalQuery, parms.ToArray());
        }
    }
}
