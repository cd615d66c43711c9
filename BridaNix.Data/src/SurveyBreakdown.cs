/*
 * Builds report lists of answered surveys, filtered by brand, department, group, agent (with or
 * without a group) or survey definition. Each public method composes its SQL from the entity table
 * names and gives it to QueryRunner.ExecuteReader together with a new list and the shared
 * ReaderLoop callback. ReaderLoop turns the current row into a SurveyBreakdown and appends it to
 * that list, which the method then returns. Every query keeps only rows whose AnsweredAt is set
 * and sorts them newest answer first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.Data
{
    /// <summary>
    /// One answered survey as listed in a survey breakdown
    /// </summary>
    public class SurveyBreakdown
    {
        public int SurveyOfferedID { get; set; }
        /// <summary>
        /// Holds 0 when the stored rating is null, so a zero rating and a missing one look the same
        /// here.
        /// </summary>
        public double Rating { get; set; }
        public string SurveyName { get; set; }
        /// <summary>
        /// Holds GlobalStrings.NA when the survey context has no matching user, which the outer
        /// user join allows in the brand, department, group and survey queries.
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// DateTime.MinValue only stands in for a null column, and every query here already filters
        /// those rows out.
        /// </summary>
        public DateTime AnsweredAt { get; set; }

        /// <summary>
        /// A survey reaches a brand through the department of its ticket or its chat. The
        /// department join is an inner join on an OR of both, so a context with neither a ticket
        /// nor a chat finds no department and is left out.
        /// </summary>
        public static List<SurveyBreakdown> GetByBrand(int brandId)
        {
            var ret = new List<SurveyBreakdown>();
            string sql = 
                    @"select sd.surveyname, 
							so.SurveyOfferedID,
							so.AnsweredAt,
							so.Rating,
							u.Username
						from " + SurveyOfferedEntity.TableName + @" so
							inner join " + SurveyOfferedUserContextEntity.TableName + @" souc on souc.surveyofferedusercontextid = so.surveyofferedusercontextid
							left outer join " + UserEntity.TableName + @" U on U.UserID = SOUC.UserID
							inner join " + SurveyDefinitionEntity.TableName + @" sd on sd.surveydefinitionid = so.surveydefinitionid
							left outer join " + TicketEntity.TableName + @" T on T.TicketID = SOUC.TicketID
							left outer join " + ChatEntity.TableName + @" C on C.ChatID = SOUC.ChatID
							inner join " + DepartmentEntity.TableName + @" D on T.DepartmentID = D.DepartmentID or C.DepartmentID = D.DepartmentID
							inner join " + BrandEntity.TableName + @" B on D.BrandID = B.BrandID
						where SO.AnsweredAt is not null and (B.BrandID = @bid)
						order by so.AnsweredAt desc";

            // The list is filled in place by the callback, so it is returned only after the call
            // finishes.
            QueryRunner.ExecuteReader(ReaderLoop, ret, sql, new SqlParameter[] { new SqlParameter("@bid", brandId) });

            return ret;
        }

        /// <summary>
        /// Uses the same ticket-or-chat path as GetByBrand but stops at the department, so the
        /// brand table is not joined.
        /// </summary>
        public static List<SurveyBreakdown> GetByDepartment(int departmentId)
        {
            var ret = new List<SurveyBreakdown>();
            string sql = 
                    @"select sd.surveyname, 
							so.SurveyOfferedID,
							so.AnsweredAt,
							so.Rating,
							u.Username
						from " + SurveyOfferedEntity.TableName + @" so
							inner join " + SurveyOfferedUserContextEntity.TableName + @" souc on souc.surveyofferedusercontextid = so.surveyofferedusercontextid
							left outer join " + UserEntity.TableName + @" U on U.UserID = SOUC.UserID
							inner join " + SurveyDefinitionEntity.TableName + @" sd on sd.surveydefinitionid = so.surveydefinitionid
							left outer join " + TicketEntity.TableName + @" T on T.TicketID = SOUC.TicketID
							left outer join " + ChatEntity.TableName + @" C on C.ChatID = SOUC.ChatID
							inner join " + DepartmentEntity.TableName + @" D on T.DepartmentID = D.DepartmentID or C.DepartmentID = D.DepartmentID
						where SO.AnsweredAt is not null and (D.DepartmentID = @did)
						order by so.AnsweredAt desc";

            QueryRunner.ExecuteReader(ReaderLoop, ret, sql, new SqlParameter[] { new SqlParameter("@did", departmentId) });

            return ret;
        }

        /// <summary>
        /// Resolves the group directly from the ticket's or chat's GroupID, with no department or
        /// brand step; a context with neither a ticket nor a chat fails the inner group join and is
        /// dropped.
        /// </summary>
        public static List<SurveyBreakdown> GetByGroup(int groupId)
        {
            var ret = new List<SurveyBreakdown>();
            string sql =
                    @"select sd.surveyname, 
							so.SurveyOfferedID,
							so.AnsweredAt,
							so.Rating,
							u.Username
						from " + SurveyOfferedEntity.TableName + @" so
							inner join " + SurveyOfferedUserContextEntity.TableName + @" souc on souc.surveyofferedusercontextid = so.surveyofferedusercontextid
							left outer join " + UserEntity.TableName + @" U on U.UserID = SOUC.UserID
							inner join " + SurveyDefinitionEntity.TableName + @" sd on sd.surveydefinitionid = so.surveydefinitionid
							left outer join " + TicketEntity.TableName + @" T on T.TicketID = SOUC.TicketID
							left outer join " + ChatEntity.TableName + @" C on C.ChatID = SOUC.ChatID
							inner join " + GroupEntity.TableName + @" G on T.GroupID = G.GroupID or C.GroupID = G.GroupID
						where SO.AnsweredAt is not null and (G.GroupID = @gid)
						order by so.AnsweredAt desc";

            QueryRunner.ExecuteReader(ReaderLoop, ret, sql, new SqlParameter[] { new SqlParameter("@gid", groupId) });

            return ret;
        }

        /// <summary>
        /// The user join is an inner join and no ticket or chat is joined, so it returns every
        /// answered survey tied to this agent whatever group it came from.
        /// </summary>
        public static List<SurveyBreakdown> GetByAgentWithoutGroup(int agentId)
        {
            var ret = new List<SurveyBreakdown>();
            string sql =
                    @"select sd.surveyname, 
							so.SurveyOfferedID,
							so.AnsweredAt,
							so.Rating,
							u.Username
						from " + SurveyOfferedEntity.TableName + @" so
							inner join " + SurveyOfferedUserContextEntity.TableName + @" souc on souc.surveyofferedusercontextid = so.surveyofferedusercontextid
							inner join " + UserEntity.TableName + @" U on U.UserID = SOUC.UserID
							inner join " + SurveyDefinitionEntity.TableName + @" sd on sd.surveydefinitionid = so.surveydefinitionid
						where souc.userid = @uid and SO.AnsweredAt is not null
						order by so.AnsweredAt desc";

            QueryRunner.ExecuteReader(ReaderLoop, ret, sql, new SqlParameter[] { new SqlParameter("@uid", agentId) });

            return ret;
        }

        public static List<SurveyBreakdown> GetByAgentWithGroup(int agentId, int groupId)
        {
            string sql =
                    @"select sd.surveyname, 
							so.SurveyOfferedID,
							so.AnsweredAt,
							so.Rating,
							u.Username
						from " + SurveyOfferedEntity.TableName + @" so
							inner join " + SurveyOfferedUserContextEntity.TableName + @" souc on souc.surveyofferedusercontextid = so.surveyofferedusercontextid
							inner join " + UserEntity.TableName + @" U on U.UserID = SOUC.UserID
							inner join " + SurveyDefinitionEntity.TableName + @" sd on sd.surveydefinitionid = so.surveydefinitionid
							left outer join " + TicketEntity.TableName + @" T on T.TicketID = SOUC.TicketID
							left outer join " + ChatEntity.TableName + @" C on C.ChatID = SOUC.ChatID
						where souc.userid = @uid and SO.AnsweredAt is not null and (T.GroupID = @gid or C.GroupID = @gid)
						order by so.AnsweredAt desc";

            var ret = new List<SurveyBreakdown>();
            QueryRunner.ExecuteReader(ReaderLoop, ret, sql, 
                new SqlParameter[] {
                    new SqlParameter("@uid", agentId),
                    new SqlParameter("@gid", groupId)
                });

            return ret;
        }

        /// <summary>
        /// Filters only on the survey definition, so answers from every brand, department and agent
        /// are included, and rows without a user still appear through the outer join.
        /// </summary>
        public static List<SurveyBreakdown> GetBySurvey(int surveyId)
        {
            var ret = new List<SurveyBreakdown>();
            string sql =
                    @"select sd.SurveyName,
							so.SurveyOfferedID,
							so.AnsweredAt,
							so.Rating,
							u.Username
						from " + SurveyOfferedEntity.TableName + @" so
							inner join " + SurveyOfferedUserContextEntity.TableName + @" souc on souc.surveyofferedusercontextid = so.surveyofferedusercontextid
							left outer join " + UserEntity.TableName + @" u on u.UserID = souc.UserID
							inner join " + SurveyDefinitionEntity.TableName + @" sd on sd.surveydefinitionid = so.surveydefinitionid
						where so.AnsweredAt is not null and (sd.SurveyDefinitionID = @sid)
						order by so.AnsweredAt desc";

            QueryRunner.ExecuteReader(ReaderLoop, ret, sql, new SqlParameter[]{new SqlParameter("@sid", surveyId)});

            return ret;
        }

        /// <summary>
        /// Reads one row per call. When the state object is not a List&lt;SurveyBreakdown&gt;, the
        /// row is skipped without an error.
        /// </summary>
        private static void ReaderLoop(IDataReader reader, object otherdata)
        {
            var ret = otherdata as List<SurveyBreakdown>;
            if(ret == null)
                return;

            // The direct casts unbox exactly, so Rating must come back as a SQL float (double),
            // and a null SurveyOfferedID or SurveyName would throw instead of defaulting. The
            // selected columns must keep the names read here.
            SurveyBreakdown bd = new SurveyBreakdown()
            {
                Rating = reader["Rating"] == DBNull.Value ? 0 : (double)reader["Rating"],
                SurveyOfferedID = (int)reader["SurveyOfferedID"],
                Username = reader["Username"] == DBNull.Value ? GlobalStrings.NA : (string)reader["Username"],
                SurveyName = (string)reader["SurveyName"],
                AnsweredAt = reader["AnsweredAt"] == DBNull.Value ? DateTime.MinValue : (DateTime)reader["AnsweredAt"]
            };
            ret.Add(bd);
        }

    }
}
