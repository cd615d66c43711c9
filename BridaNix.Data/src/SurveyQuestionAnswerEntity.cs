/*
 * Gives callers a public static way to delete one survey question answer by passing its id to
 * Delete.
 */
using System;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    [Serializable]
    public class SurveyQuestionAnswerEntity : SurveyQuestionAnswerEntityBase
    {
        public static void DeleteSurveyQuestionAnswer(int id)
        {
            Delete(id);
        }
    }
}
