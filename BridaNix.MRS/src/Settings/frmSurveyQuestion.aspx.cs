/*
 * Edits one survey question that is kept in session state, inside a survey that is also kept in
 * session, and returns to the survey page when done. On first load the page clears its session
 * keys and uses either a new question or the survey question whose temporary identifier matches
 * the q query value. It then fills the type list and locks it if the question already has a type.
 * Every load builds the type-specific editor from the session question and puts it on the page,
 * and changing the type swaps in a new editor. Saving checks the settings and the editor, writes
 * the editor's values into the question, adds the question to the survey if it is not there yet,
 * and redirects.
 */
using System;
using System.Linq;
using System.Web;
using BridaNix.Data;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Surveys;
using System.Collections.Generic;
using BridaNix.HelperClasses.Surveys.WebControls.Editors;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BridaNix.MRS.Settings
{
    public class frmSurveyQuestion : SurveySystemPage
    {
        protected QuestionEditor Editor;

        #region Initiateable Members

        protected Guid? QuestionID;

        protected int? SurveyDefinitionID;

        #endregion Initiateable Members

        protected ButtonBarIcon SaveIcon;
        protected ButtonBarIcon CancelIcon;
        protected UpdatePanel MainUpdatePanel;
        protected SettingsContainer Settings2;
        protected DropDownSetting QuestionTypeDropDown;
        protected PlaceHolder QuestionEditorPlaceHolder;

        /// <summary>
        /// The getter creates an empty question when the session slot is null, so reads never
        /// return null. This also covers a stored null, such as when no survey question matched the
        /// q value.
        /// </summary>
        protected SerializableSurveyQuestion SurveyQuestion
        {
            get
            {
                if (Session["frmSurveyQuestion_SurveyQuestion"] == null)
                {
                    Session["frmSurveyQuestion_SurveyQuestion"] = new SerializableSurveyQuestion();
                }
                return (SerializableSurveyQuestion)Session["frmSurveyQuestion_SurveyQuestion"];
            }
            set
            {
                Session["frmSurveyQuestion_SurveyQuestion"] = value;
            }
        }

        /// <summary>
        /// Reads as Unknown until a type is picked from the list. The value is kept in session so
        /// that it survives postbacks.
        /// </summary>
        public QuestionType SelectedQuestionType
        {
            get
            {
                if (Session["frmSurveyQuestion_SelectedQuestionType"] == null)
                {
                    Session["frmSurveyQuestion_SelectedQuestionType"] = QuestionType.Unknown;
                }
                return (QuestionType)Session["frmSurveyQuestion_SelectedQuestionType"];
            }
            set
            {
                Session["frmSurveyQuestion_SelectedQuestionType"] = value;
            }
        }
        #region Event Handlers
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            PopupStyle = BridaNix.MRS.HelperClasses.CustomPage.PopupType.BridaNixSurveys;
            // Both ids are read before OnLoad, which uses q to choose the question; the redirect
            // back to the survey sends s.
            QuestionID = Request.QueryGuid("q");
            SurveyDefinitionID = Request.QueryInt("s");
            SaveIcon.Click += SaveIcon_Click;
            CancelIcon.Click += CancelIcon_Click;
            QuestionTypeDropDown.SelectedIndexChanged += QuestionTypeDropDown_SelectedIndexChanged;            
        }

        private void CancelIcon_Click(object sender, EventArgs e)
        {
            RedirectToSurvey();
        }

        private void QuestionTypeDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            // -1 is the Choose One entry added by BindQuestionTypes, so picking it leaves the
            // question and the editor unchanged.
            if (QuestionTypeDropDown.SelectedValueInt.Value == -1)
            {
                return;
            }
            //Update the question type
            SurveyQuestion.QuestionType = (QuestionType)QuestionTypeDropDown.SelectedValueInt.Value;
            SelectedQuestionType = (QuestionType)QuestionTypeDropDown.SelectedValueInt.Value;
            //Load the editor control for the question type
            Editor = QuestionEditor.GetEditorControl(SurveyQuestion);
            // The editor that OnLoad added for the previous type is cleared first, so only the
            // editor for the new type remains.
            QuestionEditorPlaceHolder.Controls.Clear();
            QuestionEditorPlaceHolder.Controls.Add(Editor);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Response.Redirect with one argument ends the request, so pages without enterprise
            // functionality never reach base.OnLoad or the code below.
            if (!BridaNix.MRS.HelperClasses.CustomPage.HasEnterpriseFunctionality)
            {
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
            }
            base.OnLoad(e);
            if (!IsPostBack)
            {
                Session.Remove("frmSurveyQuestion_SelectedQuestionType");
                Session.Remove("frmSurveyQuestion_SurveyQuestion");
                // A missing q starts a new question; otherwise the survey's question with that
                // temporary identifier is edited.
                SurveyQuestion = 
                    !QuestionID.HasValue ? 
                    new SerializableSurveyQuestion() : 
                    SessionSurvey.Questions.FirstOrDefault(q => q.TemporaryIdentifier == QuestionID.Value);
                
                // After the Remove calls above, SelectedQuestionType always reads Unknown here, so
                // this branch does not run on first load.
                if (SurveyQuestion.QuestionType == QuestionType.Unknown &&
                    SelectedQuestionType != QuestionType.Unknown)
                {
                    SurveyQuestion.QuestionType = SelectedQuestionType;
                }
                BindQuestionTypes();
                // Once a question has a type, the list shows its text read-only, so the type of an
                // existing question cannot be changed here.
                if (SurveyQuestion.QuestionType != QuestionType.Unknown)
                {
                    QuestionTypeDropDown.SelectedValue = ((int)SurveyQuestion.QuestionType).ToString();
                    QuestionTypeDropDown.LabelForReadOnlyMode.Text = GetQuestionTypeText(SurveyQuestion.QuestionType);
                    QuestionTypeDropDown.ReadOnly = true;
                }                
            }
            // We want to watch for the postback
            Editor = QuestionEditor.GetEditorControl(SurveyQuestion);
            QuestionEditorPlaceHolder.Controls.Add(Editor);
        }

        #region QuestionTypeDropDown

        private void BindQuestionTypes()
        {
            QuestionTypeDropDown.Items.Clear();
            // The Choose One entry carries -1, which the change handler ignores.
            QuestionTypeDropDown.Items.Add(GlobalStrings.ChooseOne, -1);
            foreach (int item in Enum.GetValues(typeof(QuestionType)))
            {                
                // 0 is Unknown, which is never offered as a choice.
                if (item == 0)
                {
                    // Skip not set
                    continue;
                }
                QuestionTypeDropDown.Items.Add(GetQuestionTypeText((QuestionType)item), item);
            }
        }

        #endregion QuestionTypeDropDown

        #region Save / Cancel

        private void SaveIcon_Click(object sender, EventArgs e)
        {
            if (!BridaNix.MRS.HelperClasses.CustomPage.HasEnterpriseFunctionality)
            {
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
            }
            // Checks run in order: the page's own settings first, then the editor's rules, whose
            // failure text is shown through ResultFailure.
            if (!base.ValidateSettings())
            {
                return;
            }
            string failure;
            if (!Editor.IsValid(out failure))
            {
                ResultFailure = failure;
                return;
            }
            
            // A question number of 0 marks a new question, which gets the next number after the
            // survey's current count; for example, 4 existing questions give number 5.
            if (SurveyQuestion.QuestionNumber == 0)
            {
                SurveyQuestion.QuestionNumber = SessionSurvey.Questions.Count + 1;
            }
            // The editor writes its values into the question before the membership check, so a
            // question that is already in the survey is updated without being added again.
            Editor.Save(SurveyQuestion);
            // Questions are matched by temporary identifier, so an edited existing question is not
            // added a second time.
            if (SessionSurvey.Questions.Count(q=>q.TemporaryIdentifier == SurveyQuestion.TemporaryIdentifier) == 0)
            {
                SessionSurvey.Questions.Add(SurveyQuestion);
            }
            RedirectToSurvey();
        }

        private void RedirectToSurvey()
        {
            // The survey page receives t=1, the session key and the survey definition id; a null
            // id formats as an empty value.
            Response.Redirect(string.Format("{0}Settings/frmSurvey.aspx?t=1&sess={1}&s={2}", 
                WebPath.VirtualAppPath, 
                SessionGuidKey, 
                SurveyDefinitionID));
        }
        #endregion Save / Cancel

        /// <summary>
        /// Gives the display text for a type, used both for the list items and for the read-only
        /// label.
        /// </summary>
        private static string GetQuestionTypeText(QuestionType type)
        {
            return QuestionTypeParser.GetQuestionTypeString(type);
        }
     

        #endregion Event Handlers      
    }
}
