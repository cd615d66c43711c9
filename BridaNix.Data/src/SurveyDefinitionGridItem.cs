using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using BridaNix.Data.SpecialQueries;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    /// <summary>
    /// Helper object representing a survey definition and its total users offered and answered
    /// </summary>
    public class SurveyDefinitionGridItem
    {
        /// <summary>
        /// Gets or sets the ID of the survey definition
        /// </summary>
        public int SurveyDefinitionID { get; set; }
        /// <summary>
        /// Gets or sets the name of the survey definition
        /// </summary>
        public string SurveyName { get; set; }
        /// <summary>
        /// Gets or sets the number of users who have been offered this survey to date
        /// </summary>
        public int SurveysOffered { get; set; }
        /// <summary>
        /// Gets or sets the number of users who have answered this survey to date
        /// </summary>
        public int SurveysAnswered { get; set; }

        /// <summary>
        /// Gets a paged grid of survey definitions offered and answered stats
        /// </summary>
        /// <param name="pageNumber">Page number to request</param>
        /// <param name="pageSize">Page size of request</param>
        /// <param name="orderBy">Sort order for data</param>
        /// <param name="totalItems">Total number of items overall</param>
        /// <returns>List of requested items</returns>
        public static List<SurveyDefinitionGridItem> GetPagedGridItems(int pageNumber, int pageSize, string orderBy, out int totalItems)
        {
            // Only letters, digits, underscore, dot, square brackets, comma and space pass.
            // Anything else makes the sort fall back to SurveyName.
            if (orderBy == null || !Regex.IsMatch(orderBy, @"^[A-Za-z0-9_\.\[\], ]*$"))
                orderBy = "SurveyName";

            // The grid's column names are aliases, so they are swapped for the same expressions
            // the select uses. For example, "SurveysOffered desc" becomes
            // "count(SO.SurveyOfferedID) desc".
            orderBy = orderBy.Replace("SurveysOffered", "count(SO.SurveyOfferedID)");
            orderBy = orderBy.Replace("SurveysAnswered", "(select count(*) from " + SurveyOfferedEntity.TableName + " where SurveyDefinitionID = SD.SurveyDefinitionID AND AnsweredAt is not null)");

            // The left join keeps surveys that were never offered, giving them SurveysOffered 0.
            // The answered count is a correlated subquery, so the join rows do not multiply it.
            string sql = @"select SD.SurveyDefinitionID, SD.SurveyName, 
                                        count(SO.SurveyOfferedID) as SurveysOffered,
                                        (select count(*) from " + SurveyOfferedEntity.TableName + @" where SurveyDefinitionID = SD.SurveyDefinitionID AND AnsweredAt is not null) as SurveysAnswered
                                        from " + SurveyDefinitionEntity.TableName + @" SD  
                                        left outer join " + SurveyOfferedEntity.TableName + @" SO on SO.SurveyDefinitionID = SD.SurveyDefinitionID
                                        group by sd.surveydefinitionid, sd.surveyname";

            sql = DataLayerShortcut.ConvertToPagedQuery(sql, orderBy, pageSize, pageNumber);

            List<SurveyDefinitionGridItem> ret = new List<SurveyDefinitionGridItem>();

            QueryRunner.ExecuteReader(MapGridQueryToMe, ret, sql);
            // The total counts definitions directly. The grouping yields one row per definition,
            // so this matches the number of grid rows across all pages.
            totalItems = DataLayerShortcut.ExecuteScalar("select count(*) from " + SurveyDefinitionEntity.TableName);

            return ret;
        }

        /// <summary>
        /// Data method that maps the reader to the domain object
        /// </summary>
        /// <param name="reader">Instance reader</param>
        /// <param name="data">Data sent by caller</param>
        private static void MapGridQueryToMe(IDataReader reader, object data)
        {
            List<SurveyDefinitionGridItem> col = data as List<SurveyDefinitionGridItem>;

            SurveyDefinitionGridItem item = new SurveyDefinitionGridItem();
            item.SurveyDefinitionID = reader.ReadInt32("SurveyDefinitionID");
            item.SurveyName = reader.ReadString("SurveyName");
            // Both counts come from count expressions, which never yield null.
            item.SurveysAnswered = reader.ReadInt32("SurveysAnswered");
            item.SurveysOffered = reader.ReadInt32("SurveysOffered");

            if (col != null)
                col.Add(item);
        }
    }
}
