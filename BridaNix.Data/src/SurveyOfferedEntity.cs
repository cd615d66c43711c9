using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Caching;

namespace BridaNix.Data
{
    /// <summary>
    /// Entity class which represents the SurveyOffered table
    /// </summary>
    [Serializable()]
    public class SurveyOfferedEntity : SurveyOfferedEntityBase
    {
        /// <summary>
        /// Deletes a survey result and all associated questions/answers
        /// </summary>
        /// <param name="id">The id of the survey offered to remove</param>
        public static void DeleteSurveyResult(int id)
        {
            // Answers are removed first because they reference the survey offered row through
            // SurveyOfferedID, so the parent row goes last.
            string deleteResults =
                @"delete from " +
                SurveyQuestionAnswerEntityBase.TableName +
                " where SurveyOfferedID=@surveyofferedid";

            // The two deletes are not wrapped in a transaction here; if the second fails, the
            // answers are already gone.
            DataLayerShortcut.ExecuteNonQuery(deleteResults, new SqlParameter[] { new SqlParameter("@surveyofferedid", id) });

            SurveyOfferedEntityBase.Delete(id);
        }

        /// <summary>
        /// Gets a SurveyOfferedEntity by a survey's unique GUID
        /// </summary>
        /// <param name="guid">The guid of the survey/request</param>
        /// <returns></returns>
        public static SurveyOfferedEntity GetBySurveyGuid(Guid guid)
        {
            string query =
                @"select * from " + TableName +
                @" where SurveyGuid = @guid";

            // SurveyGuid is passed as a parameter; when no row matches, the result is whatever
            // GetItemFromQuery yields for an empty set.
            return GetItemFromQuery(query, new SqlParameter[] { new SqlParameter("@guid", guid) });
        }
    }
}
