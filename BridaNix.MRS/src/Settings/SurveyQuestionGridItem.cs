/*
 * Builds grid row items from serializable survey questions, one row per question and in the same
 * order. Each row copies the question's ID, text, weight and temporary identifier, and turns the
 * question type enum into display text through QuestionTypeParser.
 */
using System;
using System.Collections.Generic;
using BridaNix.HelperClasses.Surveys;
using System.Web.UI.WebControls;

namespace BridaNix.MRS.Settings
{
    [Serializable]
    public class SurveyQuestionGridItem
    {
        public int SurveyQuestionID { get; set; }
        public string QuestionText { get; set; }
        public string QuestionTextShort { get; set; }
        public string QuestionType { get; set; }
        public double Weight { get; set; }
        public Guid TemporaryIdentifier { get; set; }
        public static List<SurveyQuestionGridItem> GetFromQuestionList(List<BridaNix.HelperClasses.Surveys.SerializableSurveyQuestion> questions, LinkButton moveItem, BridaNix.MRS.HelperClasses.CustomPage page)
        {
            List<SurveyQuestionGridItem> items = new List<SurveyQuestionGridItem>();
            SurveyQuestionGridItem item;
           
            // An empty list gives an empty result, while a null list throws when the loop starts.
            foreach (SerializableSurveyQuestion question in questions)
            {
                item = new SurveyQuestionGridItem()
                {
                    SurveyQuestionID = question.SurveyQuestionID,
                    QuestionText = question.Question,
                    QuestionType = GetQuestionTypeText(question.QuestionType),
                    Weight = question.Weight,
                    TemporaryIdentifier = question.TemporaryIdentifier
                };
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// All of the wording comes from QuestionTypeParser.GetQuestionTypeString, so changing a
        /// label means changing it there.
        /// </summary>
        private static string GetQuestionTypeText(QuestionType type)
        {
            return QuestionTypeParser.GetQuestionTypeString(type);
        }
    }
}
