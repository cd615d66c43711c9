/*
 * Captures the value selected on a rating question and stores it as a numeric survey answer.
 */
using BridaNix.HelperClasses.Surveys.WebControls;
using BridaNix.Data;
using EvbeDex.Common;

namespace BridaNix.HelperClasses.Surveys
{
    public class RatingAnswer : RatedAnswer
    {
        private readonly RatingQuestionControl myControl;

        public RatingAnswer(QuestionControl control)
            : base(control)
        {
            // For any other control type the cast gives null, and AnswerValue keeps whatever the
            // base constructor set.
            myControl = control as RatingQuestionControl;

            if (myControl == null) return;

            AnswerValue = myControl.SelectedValue;
        }

        public override void SaveAnswer(SurveyOfferedEntity surveyOffered)
        {
            var ratableQuestion = this.Question as RatableQuestion;

            // Along with the numeric value, the record stores the question text, maximum value and
            // weight as they were when the question was answered.
            SurveyQuestionAnswerEntity sqanswer = new SurveyQuestionAnswerEntity
            {
                SurveyOfferedID = surveyOffered.SurveyOfferedID,
                SurveyQuestionID = control.Question.QuestionID,
                NumericAnswerValue = myControl.SelectedValue,
                MaxQuestionValueAsAsked = ratableQuestion.MaxValue,
                QuestionAsAsked = this.Question.QuestionText,
                WeightAsAsked = ratableQuestion.Weight
            };

            sqanswer.Save();
        }
    }
}
