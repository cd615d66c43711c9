/*
 * Turns a question's stored predefined answers into a yes/no question. Init loads the answers,
 * runs the base setup, builds the web control, then records the highest answer value as MaxValue
 * and the values of the Yes and No answers.
 */
using System.Linq;
using BridaNix.Data;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
    public class YesNoQuestion : RatableQuestion
    {
        private YesNoQuestionControl webControl;

        public double YesValue { get; set; }

        public double NoValue { get; set; }

        public override void Init(SurveyQuestionEntity questionEntity, int questionNumber)
        {
            var predefinedAnswers = SurveyQuestionPredefinedAnswerEntity.GetBySurveyQuestionID(questionEntity.SurveyQuestionID);

            base.Init(questionEntity, questionNumber);
            
            webControl = new YesNoQuestionControl(this, (YesNoRenderOption)RenderOption);
            // Answers must include exactly the texts GlobalStrings.Yes and GlobalStrings.No; First
            // throws if either is missing.
            MaxValue = predefinedAnswers.Max(m => m.AnswerValue);
            // With answers Yes=1 and No=0, YesValue is 1, NoValue is 0 and MaxValue is 1; if two
            // answers share a text, the first match wins.
            YesValue = predefinedAnswers.Where(a => a.AnswerText == GlobalStrings.Yes).First().AnswerValue;
            NoValue = predefinedAnswers.Where(a => a.AnswerText == GlobalStrings.No).First().AnswerValue;
        }

        /// <summary>
        /// Null until Init has run.
        /// </summary>
        public override QuestionControl WebControl { get { return webControl; } }
    }
}
