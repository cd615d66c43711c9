/*
 * Holds a predefined survey answer in serializable form between postbacks and later writes it
 * back. Fill copies values from a stored answer entity, and MarkDeleted flags the answer for
 * removal. Persist then deletes, inserts or updates the answer based on AnswerID and that flag.
 */
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys
{
    /// <summary>
    /// Helper class for the SurveyDesigner project page to store predefined answers, marked for deletion is used to ensure
    /// that predefinedanswers are preserved after PostBacks
    /// </summary>
    [System.Serializable]
    public class SerializablePredefinedAnswer
    {
        public int AnswerID { get; set; }
        public int SurveyQuestionID { get; set; }
        public string AnswerText { get; set; }
        public double AnswerValue { get; set; }
        public bool MarkedForDeletion { get; private set; }

        public void MarkDeleted()
        {
            MarkedForDeletion = true;
        }

        public void Fill(SurveyQuestionPredefinedAnswerEntity answerEntity)
        {
            AnswerID = answerEntity.AnswerID;
            SurveyQuestionID = answerEntity.SurveyQuestionID;
            AnswerText = answerEntity.AnswerText;
            AnswerValue = answerEntity.AnswerValue;
        }

        public void Persist()
        {
            // An AnswerID of 0 means the answer was never saved. A new answer that is marked for
            // deletion matches neither branch, so nothing is written.
            if (AnswerID != 0 && MarkedForDeletion)
            {
                SurveyQuestionPredefinedAnswerEntity.Delete(AnswerID);
            }
            else if (!MarkedForDeletion)
            {
                // An ID of 0 creates a new entity, and any other ID loads the saved answer, whose
                // fields are overwritten before saving.
                var ans = AnswerID == 0 ? new SurveyQuestionPredefinedAnswerEntity() : SurveyQuestionPredefinedAnswerEntity.GetByAnswerID(AnswerID);
                ans.SurveyQuestionID = SurveyQuestionID;
                ans.AnswerText = AnswerText;
                ans.AnswerValue = AnswerValue;
                ans.Save();
            }
        }
    }
}
