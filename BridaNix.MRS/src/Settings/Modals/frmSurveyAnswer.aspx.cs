/*
 * Shows one stored survey answer in a modal. Page_Load reads the questionid query value and loads
 * that answer record by ID. It then fills each label literal with a global string, and each value
 * literal with the question text, text answer, numeric score, maximum score and weight as they
 * were recorded when the question was asked.
 */
using System;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings.Modals
{
    public class frmSurveyAnswer : CustomPage
    {
        public int SurveyQAID { get; set; }
        SurveyQuestionAnswerEntity theAnswer;

        protected ButtonBarIcon BackIcon;
        protected Literal headingQuestion;
        protected Literal litQuestionText;
        protected Literal lblAnswer;
        protected Literal litAnswerVal;
        protected Literal lblScore;
        protected Literal litScoreVal;
        protected Literal lblMaxScore;
        protected Literal litMaxScoreVal;
        protected Literal lblWeight;
        protected Literal litWeightVal;

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.SurveyResults;

            SurveyQAID = this.GetQueryInt("questionid");
            theAnswer = SurveyQuestionAnswerEntityBase.GetBySurveyQuestionAnswerID(SurveyQAID);

            headingQuestion.Text = GlobalStrings.Question;
            // The question text is assigned as stored, while the text answer below is HTML-encoded
            // before it is displayed.
            litQuestionText.Text = theAnswer.QuestionAsAsked;

            lblAnswer.Text = GlobalStrings.Answer;
            // Text answer may be null
            litAnswerVal.Text = !string.IsNullOrEmpty(theAnswer.TextAnswerValue) ? System.Web.HttpUtility.HtmlEncode(theAnswer.TextAnswerValue) : "-";

            lblScore.Text = GlobalStrings.Score;

            // A missing numeric score shows as a dash, like an empty text answer; a score of 0
            // still prints as 0 because only HasValue is tested.
            litScoreVal.Text = theAnswer.NumericAnswerValue.HasValue ? theAnswer.NumericAnswerValue.Value.ToString() : "-";

            lblMaxScore.Text = GlobalStrings.MaxScore;
            litMaxScoreVal.Text = theAnswer.MaxQuestionValueAsAsked.ToString();

            lblWeight.Text = GlobalStrings.Weight;
            litWeightVal.Text = theAnswer.WeightAsAsked.ToString();
        }
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
    }
}
