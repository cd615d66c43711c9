using System.Linq;
using BridaNix.Data;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
    /// <summary>
    /// Specialization of RatableQuestion for handling choose-one answers.
    /// </summary>
    public class ChooseOneQuestion : RatableQuestion
    {
        /// <summary>
        /// Intializes a ChooseOneQuestion based on a SurveyQuestion entity.
        /// </summary>
        /// <param name="questionEntity">The entity to use in initialization.</param>
        /// <param name="questionNumber">Number of question within the survey.</param>
        public override void Init(SurveyQuestionEntity questionEntity, int questionNumber)
        {
            base.Init(questionEntity, questionNumber);

            // Sorting by AnswerText passes options to the control alphabetically, not by
            // AnswerValue.
            var predefinedAnswers = SurveyQuestionPredefinedAnswerEntity.GetBySurveyQuestionID(questionEntity.SurveyQuestionID).OrderBy(p=>p.AnswerText).ToList();
            webControl = new ChooseOneQuestionControl(this, predefinedAnswers, (ChooseOneRenderOption)this.RenderOption);
            // Max throws on an empty list, so with no predefined answers MaxValue keeps whatever
            // base.Init left.
            if (predefinedAnswers.Count > 0)
                MaxValue = predefinedAnswers.Max(a => a.AnswerValue);
        } //Init

        /// <summary>
        /// WebControl that can be shown to the user for answering this question.
        /// </summary>
        public override QuestionControl WebControl
        {
            get { return webControl; }
        }

        private ChooseOneQuestionControl webControl;
    } //ChooseOneQuestion
}
