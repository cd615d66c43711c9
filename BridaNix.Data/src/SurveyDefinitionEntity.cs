using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    /// <summary>
    /// Object that represents a survey that can be offered to users and then reported on.
    /// </summary>
    [System.Serializable]
    public class SurveyDefinitionEntity : SurveyDefinitionEntityBase
    {
        /// <summary>
        /// Returns a list of survey definitions of a specified page size alongside the number of items in the list
        /// </summary>
        /// <param name="pageNumber">Number of page to request</param>
        /// <param name="pageSize">Size of page to request</param>
        /// <param name="totalItems">Total number of available items that were found</param>
        /// <returns>List of requested items</returns>
        public static List<SurveyDefinitionEntity> GetPagedList(int pageNumber, int pageSize, out int totalItems)
        {
            // Pages by SurveyDefinitionID with no filter, so totalItems counts every stored
            // definition.
            return GetListByPage(pageNumber, pageSize, "*", TableName, "SurveyDefinitionID", string.Empty, out totalItems);
        }

        /// <summary>
        /// Deletes an object and clears all of its references
        /// </summary>
        /// <param name="surveyDefinitionID">Object to delete</param>
        public new static void Delete(int surveyDefinitionID)
        {
            // Remove the department references to this survey
            DepartmentEntity.UpdateSurveyDefinitionAfterChatToNull(surveyDefinitionID);
            // Department links are cleared first so no department still points at the survey once
            // its row is removed. The questions also go before the definition.
            DepartmentEntity.UpdateSurveyDefinitionAfterTicketToNull(surveyDefinitionID);

            // Delete all of the questions in the definition (and their possible answers)
            foreach (SurveyQuestionEntity question in SurveyQuestionEntity.GetBySurveyDefinitionID(surveyDefinitionID))
            {
                // Each question is deleted through its own entity so that its possible answers are
                // removed with it.
                SurveyQuestionEntity.Delete(question.SurveyQuestionID);
            }

            // Delete the definition 
            SurveyDefinitionEntityBase.Delete(surveyDefinitionID);
        }

        /// <summary>
        /// Returns true if a name exists in the database already
        /// </summary>
        /// <param name="name">Name of survey to look for</param>
        public static bool ExistsByName(string name)
        {
            // Any count above zero reports the name as taken, including when duplicates are
            // already stored.
            string sql = "select count(*) from " + TableName + " where SurveyName = @name";
            return DataLayerShortcut.ExecuteScalar(sql, new SqlParameter("@name", name)) > 0;
        }
    }
}
