/*
 * Builds two survey report tables for the report engine: the conversion rate per survey and the
 * average rating per survey. Each method assembles SQL in StringBuilders and narrows it to the
 * report's UTC date range. When a user filter is set, it also narrows it to offers linked to that
 * user through the user-context table. QueryRunner.ExecuteReader then calls a per-row callback
 * that copies each row into the DataTable passed as its state object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using EvbeDex.ReportEngine;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.HelperClasses.Reporting
{
    public class QuerySurveys : QueryBase
    {

        /// <summary>
        /// Calculate the conversion rate for each survey; ratio of the number of answers to the number of offers.
        /// </summary>
        public static DataTable ConversionRate(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            // Columns added without a type are string columns, so the counts and the rate are
            // stored as text.
            DataTable dt = new DataTable();
            dt.Columns.Add("SurveysOffered");
            dt.Columns.Add("SurveyName");
            dt.Columns.Add("SurveysAnswered");
            dt.Columns.Add("SurveyConversionRate");

            StringBuilder sqlSelectJoin = new StringBuilder();
            StringBuilder sqlWhere = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            //Where
            sqlWhere.Append("where (SO.OfferedAt between @dtStart and @dtEnd) ");

            //UserID
            if (e.FilterUserID != 0)
            {
                sqlSelectJoin.Append(" inner join " + SurveyOfferedUserContextEntityBase.TableName + " souc on souc.SurveyOfferedUserContextID = so.SurveyOfferedUserContextID ");
                sqlWhere.Append(" and souc.UserID = @uid ");
                parameters.Add("@uid ", e.FilterUserID);
            }

            //append and if we already have a statement
            if (sqlWhere.Length > 0)
            {
                // The where clause already starts with the offered-date test, so this always joins
                // the answered-date test with "and". A joined offer must therefore be both offered
                // and answered inside the range.
                sqlWhere.Append(" and ");
            }

            sqlWhere.Append(" (so.AnsweredAt between @dtStart and @dtEnd)");

            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                // For direct MySQL the dates are written into the SQL as quoted text in the
                // yyyy-M-dd HH:mm:ss format, replacing every occurrence of each placeholder. No
                // date parameters are added in this branch.
                sqlWhere.Replace("@dtStart", string.Format("'{0}'", e.StartDateUTC.ToString("yyyy-M-dd HH:mm:ss")));
                sqlWhere.Replace("@dtEnd", string.Format("'{0}'", e.EndDateUTC.ToString("yyyy-M-dd HH:mm:ss")));
            }
            else if (DataLayerGenerator_Settings.IsSqlServer)
            {
                parameters.Add(new SqlParameter("@dtStart", e.StartDateUTC));
                parameters.Add(new SqlParameter("@dtEnd", e.EndDateUTC));
            }

            // Both counts are correlated subqueries on SurveyDefinitionID over the whole offered
            // table, so neither the where clause nor the user join narrows them. The where clause
            // only decides which definitions appear.
            string sqlOffered = string.Format("(select count(*) from {0} where SurveyDefinitionID = SD.SurveyDefinitionID)",
                SurveyOfferedEntityBase.TableName);

            string sqlAnswers = string.Format("(select count(*) from {0} where SurveyDefinitionID = SD.SurveyDefinitionID and AnsweredAt is not null)",
                SurveyOfferedEntityBase.TableName);

            // The rate is answered divided by offered, with both cast to decimal(18,2), then
            // rounded to two places and multiplied by 100. For example, 3 answered of 4 offered
            // gives 0.75 and then 75.00. nullif turns zero offers into NULL, so the rate becomes
            // NULL instead of raising a divide-by-zero error.
            string sql = string.Format(@"select SD.SurveyDefinitionID, SD.SurveyName, 
										{4} as SurveysOffered, 
										{5} as SurveysAnswered, 
										cast(
											cast({5} as decimal(18,2)) / 
											cast(nullif({4}, 0) as decimal(18,2)) as decimal(18,2)) * 100 as SurveyConversionRate 
										from {0} SD  
										left outer join {1} SO on SO.SurveyDefinitionID = SD.SurveyDefinitionID {2} {3} 
										group by SD.SurveyDefinitionID, SD.SurveyName", SurveyDefinitionEntityBase.TableName, SurveyOfferedEntityBase.TableName, sqlSelectJoin.ToString(), sqlWhere.ToString(),
                                                                 sqlOffered, sqlAnswers);


            // Called once per result row, with the table arriving through the state argument. The
            // callback does nothing if that argument is not a DataTable. SurveyDefinitionID is
            // selected but not copied.
            QueryRunner.ExecuteReader((reader, otherdata) =>
            {
                DataTable table = otherdata as DataTable;
                if (table == null) return;

                DataRow row = table.NewRow();

                row["SurveysOffered"] = reader["SurveysOffered"];
                row["SurveysAnswered"] = reader["SurveysAnswered"];
                row["SurveyConversionRate"] = reader["SurveyConversionRate"];

                row["SurveyName"] = reader["SurveyName"];

                table.Rows.Add(row);
            }, dt, sql, parameters.ToArray());

            return dt;
        }




        /// <summary>
        /// Get the surveys ratings
        /// </summary>
        public static DataTable Performance(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("SurveyName", typeof(string));
            dt.Columns.Add("AverageRating", typeof(double));

            StringBuilder sqlSelect = new StringBuilder();
            StringBuilder sqlJoin = new StringBuilder();
            StringBuilder sqlWhere = new StringBuilder();
            StringBuilder sqlConsolidate = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            //Select
            sqlSelect.AppendFormat(@"select SD.SurveyName, 
										avg(SO.Rating) as AverageRating ");

            //Join

            sqlJoin.AppendFormat("from {0} SD ", SurveyDefinitionEntityBase.TableName);
            // This is a left join, but the where clause tests SO.AnsweredAt, so a definition with
            // no answered offer in the range drops out of the result.
            sqlJoin.AppendFormat("left outer join {0} SO on SO.SurveyDefinitionID = SD.SurveyDefinitionID ", SurveyOfferedEntityBase.TableName);

            //Where
            sqlWhere.Append("where SO.AnsweredAt between @dtStart and @dtEnd ");

            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                sqlWhere.Replace("@dtStart", string.Format("'{0}'", e.StartDateUTC.ToString("yyyy-M-dd HH:mm:ss")));
                sqlWhere.Replace("@dtEnd", string.Format("'{0}'", e.EndDateUTC.ToString("yyyy-M-dd HH:mm:ss")));
            }
            else if (DataLayerGenerator_Settings.IsSqlServer)
            {
                parameters.Add(new SqlParameter("@dtStart", e.StartDateUTC));
                parameters.Add(new SqlParameter("@dtEnd", e.EndDateUTC));
            }

            // Grouping is by survey name alone, so definitions that share a name are averaged
            // together.
            sqlConsolidate.Append("group by sd.SurveyName ");
            //FilterID
            if (e.FilterUserID != 0)
            {
                if (sqlWhere.Length > 0)
                {
                    sqlWhere.Append("and ");
                }
                // Appended to the join text after the from and left join. Because the parts are
                // only concatenated below, it still lands before the where clause.
                sqlJoin.Append(" inner join " + SurveyOfferedUserContextEntityBase.TableName + " souc on souc.SurveyOfferedUserContextID = so.SurveyOfferedUserContextID ");
                sqlWhere.Append("SOUC.UserID = @uid ");
                parameters.Add("@uid ", e.FilterUserID);
            }

            StringBuilder sql = new StringBuilder();
            sql.Append(sqlSelect)
               .Append(sqlJoin)
               .Append(sqlWhere)
               .Append(sqlConsolidate);

            QueryRunner.ExecuteReader(SurveyRatings_Loop, dt, sql.ToString(), parameters.ToArray());

            return dt;
        }
        /// <summary>
        /// Per-row callback for Performance that copies the name and average into the DataTable
        /// passed as state. It ignores the row if the state is not a DataTable.
        /// </summary>
        static void SurveyRatings_Loop(IDataReader reader, object otherdata)
        {
            System.Data.DataTable table = otherdata as System.Data.DataTable;
            if (table == null) return;

            DataRow row = table.NewRow();
            row["SurveyName"] = reader["SurveyName"];
            row["AverageRating"] = reader["AverageRating"];
            table.Rows.Add(row);
        }
    }
}
