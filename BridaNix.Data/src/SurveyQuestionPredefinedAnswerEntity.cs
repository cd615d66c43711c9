/*
 * Exposes deletion of a single predefined answer by its key, and deletion of every answer row that
 * belongs to one survey question.
 */
using System;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    [Serializable]
    public class SurveyQuestionPredefinedAnswerEntity : SurveyQuestionPredefinedAnswerEntityBase
    {
        public static void Delete(int answerId)
        {
            SurveyQuestionPredefinedAnswerEntityBase.Delete(answerId);
        }

        public static void DeleteAllForSurveyQuestion(int surveyQuestionID)
        {
            // A single statement removes every answer row that carries this question id.
            string sql = "delete from " + SurveyQuestionPredefinedAnswerEntityBase.TableName + " where SurveyQuestionID = @sqid";
            DataLayerShortcut.ExecuteNonQuery(sql, new SqlParameter("@sqid", surveyQuestionID));
        }
    }
}
