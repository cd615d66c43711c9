/*
 * Models a survey question that lets the respondent pick several predefined choices. Init loads
 * the question's stored choices and builds the control that WebControl returns, so WebControl is
 * null until Init has run.
 */
using System.Web.UI;
using BridaNix.HelperClasses.Surveys.WebControls;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys
{
    public class ChooseManyQuestion : NonRatableQuestion
    {
        private ChooseManyQuestionControl webControl;

        public override void Init(SurveyQuestionEntity questionEntity, int questionNumber)
        {
            base.Init(questionEntity, questionNumber);

            var choices = SurveyQuestionPredefinedAnswerEntity.GetBySurveyQuestionID(questionEntity.SurveyQuestionID);
            webControl = new ChooseManyQuestionControl(choices);
        }

        public override QuestionControl WebControl
        {
            get { return webControl; }
        }
    }
}
