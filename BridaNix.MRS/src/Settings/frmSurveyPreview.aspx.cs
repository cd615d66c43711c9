/*
 * Shows a read-only summary of one survey definition, chosen by the surveyid query value, and lets
 * the user delete it. The definition is loaded in OnInit. Every Page_Load first repairs duplicate
 * question numbers in storage and then fills the details and questions tiles. Deleting removes the
 * definition and calls a client script to update the page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.HelperClasses;
using EvbeDex.MasterPages.V5;
using EvbeDex.Web.WebControls;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Code-behind page for frmSurveyPreview.aspx
    /// </summary>
    public partial class frmSurveyPreview : SurveySystemPage
    {
        protected SurveyDefinitionEntity TheSurvey;

        #region Public Properties
        /// <summary>
        /// Gets or sets the survey definition identifier.
        /// </summary>
        /// <value>The survey definition identifier.</value>
        public int SurveyDefinitionID { get; set; }

        /// <summary>
        /// Gets the site virtual path.
        /// </summary>
        /// <value>The site virtual path.</value>
        public string VPath
        {
            get
            {
                return EvbeDex.Web.WebPath.VirtualAppPathNS;
            }
        }
        #endregion

        #region Protected Members        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // TheSurvey is loaded here so that Page_Load and the delete handler both use the same
            // entity.
            SurveyDefinitionID = GetQueryInt("surveyid");
            TheSurvey = SurveyDefinitionEntity.Get(SurveyDefinitionID);
            FullRefreshLinkButton.Click += FullRefreshLinkButton_Click;
            btnDelete.Click += btnDelete_Click;
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            (Master as Inner).HideTitleBar = true;
            tiledDetails.HeaderText = GlobalStrings.Details;
            tiledQuestions.HeaderText = GlobalStrings.Questions;
            // The renumbering is saved before display, so the questions tile shows the repaired
            // numbers.
            CorrectQuestionNumbers();
            DisplaySurvey();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Page_Load has already filled the tiles on this postback, so the page update is left
            // to the DeletePageUpdate client script.
            SurveyDefinitionEntity.Delete(TheSurvey.SurveyDefinitionID);
            ScriptManager.RegisterStartupScript(this, this.GetType(), "deleteupdate", "DeletePageUpdate();", true);
        }

        private void DisplaySurvey()
        {
            tiledDetails.AddSubHeader(GlobalStrings.Name, TheSurvey.SurveyName);
            tiledDetails.AddSubHeader(GlobalStrings.WelcomeText, TheSurvey.HeaderText);
            tiledDetails.AddSubHeader(Strings.Settings.frmSurvey.ThankYouText, TheSurvey.ThankYouText);
            // Questions are listed in QuestionNumber order. Each type name is read from the
            // resource key "~Survey.QuestionType_" plus the enum member name taken from the stored
            // integer.
            foreach (SurveyQuestionEntity surveyQuestion in SurveyQuestionEntity.GetBySurveyDefinitionID(TheSurvey.SurveyDefinitionID).OrderBy(p => p.QuestionNumber))
            {
                tiledQuestions.AddSubHeader(surveyQuestion.QuestionNumber.ToString() + " ", surveyQuestion.Question + " (" + EvbeDex.Common.ResourceManager.GetGlobalResourceString(String.Format("~Survey.QuestionType_{0}", (BridaNix.HelperClasses.Surveys.QuestionType)surveyQuestion.QuestionType)) + ")");
            }
        }

        /// <summary>
        /// On the first duplicate number, every question is renumbered from 1 in the order the
        /// query returned them, and each one is saved. For example, 1, 2, 2 becomes 1, 2, 3. Gaps
        /// without duplicates, such as 1, 3, are left alone.
        /// </summary>
        private void CorrectQuestionNumbers()
        {
            var questions = SurveyQuestionEntity.GetBySurveyDefinitionID(TheSurvey.SurveyDefinitionID);
            var questionNumbers = new SortedSet<int>();
            foreach(var question in questions)
            {
                if(!questionNumbers.Add(question.QuestionNumber))
                {
                    int questionNumber = 1;
                    foreach(var correctQuestion in questions)
                    {
                        correctQuestion.QuestionNumber = questionNumber;
                        correctQuestion.Save();
                        questionNumber++;
                    }
                    break;
                }
            }
        }
        #endregion

        #region Private Helper Methods

        /// <summary>
        /// A click causes a postback, and Page_Load redraws the tiles, so no handler code is needed
        /// for the refresh.
        /// </summary>
        private void FullRefreshLinkButton_Click(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
