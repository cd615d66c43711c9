/*
 * Edits one survey question in a modal, keeping the working copy and the chosen question type in
 * session state between postbacks. On the first request the page clears those session entries and
 * loads either a blank question or the one in SessionSurvey whose TemporaryIdentifier matches the
 * q query value. Every load then rebuilds the type-specific editor control through the drop-down
 * change handler, which carries the question text and the required flag over. Saving validates,
 * writes the editor's values into the question, and adds it to or replaces it in SessionSurvey's
 * list before closing the window by script.
 */
using EvbeDex.MasterPages.V5;
using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Surveys;
using BridaNix.HelperClasses.Surveys.WebControls.Editors;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Settings.Modals
{
	/// <summary>
	/// Code-behind page for frmSurveyQuestion
	/// </summary>
	public partial class frmSurveyQuestion : SurveySystemPage
	{
		#region Protected Members
		
		/// <summary>
		/// Rebuilt on every request by the drop-down handler, so it starts null on each request
		/// until OnLoad runs.
		/// </summary>
		protected QuestionEditor Editor;
		protected Guid? QuestionID;
		protected int? SurveyDefinitionID;
		#endregion
		#region Public Members

		/// <summary>
		/// A read never returns null: an empty slot, including one set to null, is filled with a
		/// new blank question.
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
			set { Session["frmSurveyQuestion_SurveyQuestion"] = value; }
		}
		/// <summary>
		/// Defaults to QuestionType.None when the session slot is empty.
		/// </summary>
		public QuestionType SelectedQuestionType
		{
			get 
			{ 
				if (Session["frmSurveyQuestion_SelectedQuestionType"] == null)
				{
					Session["frmSurveyQuestion_SelectedQuestionType"] = QuestionType.None;
				}

				return (QuestionType)Session["frmSurveyQuestion_SelectedQuestionType"]; 
			
			}
			set { Session["frmSurveyQuestion_SelectedQuestionType"] = value; }
		}
		#endregion

		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			PopupStyle = CustomPage.PopupType.None;
			// A null QuestionID means a new question is being created (see OnLoad).
			QuestionID = Request.QueryGuid("q");
			SurveyDefinitionID = Request.QueryInt("surveyid");

			SaveIcon.Click += SaveIcon_Click;
			// Cancel runs only in the browser and causes no postback.
			CancelIcon.ClientSideScriptOnClick = "CloseWindow();";
			QuestionTypeDropDown.SelectedIndexChanged += QuestionTypeDropDown_SelectedIndexChanged;
		}

        void CancelIcon_Click(object sender, EventArgs e)
        {
            RedirectToSurvey();
        }

		private void QuestionTypeDropDown_SelectedIndexChanged(object sender, EventArgs e)
		{
			SurveyQuestion.QuestionType = (QuestionType)QuestionTypeDropDown.SelectedValueInt;
			SelectedQuestionType = (QuestionType)QuestionTypeDropDown.SelectedValueInt;
			// When an editor already exists on this request, its current text and required flag
			// are copied first, so switching type keeps what the user entered.
			if (Editor != null)
			{
				SurveyQuestion.Question = Editor.QuestionValue;
				SurveyQuestion.IsRequired = Editor.RequiredValue;
			}
			// The editor is chosen from the question's type, so the old control is cleared from
			// the placeholder before the new one is added, and the saved values are pushed back
			// into it.
			Editor = QuestionEditor.GetEditorControl(SurveyQuestion);
			QuestionEditorPlaceHolder.Controls.Clear();
			QuestionEditorPlaceHolder.Controls.Add(Editor);
			Editor.QuestionValue = SurveyQuestion.Question;
			Editor.RequiredValue = SurveyQuestion.IsRequired;
		}
		#endregion

		#region OnLoad

		protected override void OnLoad(EventArgs e)
		{
			Title = GlobalStrings.Question;
			// This check runs before base.OnLoad and before any session state is touched.
			if (!CustomPage.HasEnterpriseFunctionality)
			{
				Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Default.aspx");
			}
			base.OnLoad(e);
			if (!IsPostBack)
			{
				// Clears state left over from an earlier question edited in the same session.
				Session.Remove("frmSurveyQuestion_SelectedQuestionType");
				Session.Remove("frmSurveyQuestion_SurveyQuestion");
				SurveyQuestion = QuestionID == null ? new SerializableSurveyQuestion() : SessionSurvey.Questions.FirstOrDefault(q => q.TemporaryIdentifier == QuestionID.Value);
				if (SurveyQuestion.QuestionType == QuestionType.None && SelectedQuestionType != QuestionType.None)
				{
					SurveyQuestion.QuestionType = SelectedQuestionType;
				}
				BindQuestionTypes();
				// A question that already has a type keeps it, and the type cannot be changed; a
				// new question starts as TextAnswer.
				if (SurveyQuestion.QuestionType != 0)
				{
					QuestionTypeDropDown.SelectedValue = ((int)SurveyQuestion.QuestionType).ToString();
					QuestionTypeDropDown.LabelForReadOnlyMode.Text = GetQuestionTypeText(SurveyQuestion.QuestionType);
					QuestionTypeDropDown.ReadOnly = true;
				}
				else
				{
					QuestionTypeDropDown.SelectedValue = ((int) QuestionType.TextAnswer).ToString();
				}
			}
			// Runs on postbacks too, so the dynamic editor exists again before SaveIcon_Click
			// reads Editor.
			QuestionTypeDropDown_SelectedIndexChanged(null, null);
		}


		private void BindQuestionTypes()
		{
			QuestionTypeDropDown.Items.Clear();
			// Lists every enum value except None, with the display text and the integer value.
			foreach (int value in Enum.GetValues(typeof(QuestionType)))
			{
				if (value != (int)QuestionType.None)
				{
					QuestionTypeDropDown.Items.Add(GetQuestionTypeText((QuestionType)value), value);
				}
			}
		}
		#endregion



		#region Private Helper Methods
		private void SaveIcon_Click(object sender, EventArgs e)
		{
			if (!CustomPage.HasEnterpriseFunctionality)
			{
				Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Default.aspx");
			}
			// Page-level validation runs first, then the editor's own check, whose message is
			// shown through ResultFailure.
			if (!ValidateSettings()) return;
			string message;
			if (!Editor.IsValid(out message))
			{
				ResultFailure = message;
				return;
			}
			// Unnumbered questions go to the end; for example, with 3 questions already present
			// the new one gets 4.
			if (SurveyQuestion.QuestionNumber == 0)
			{
				SurveyQuestion.QuestionNumber = SessionSurvey.Questions.Count + 1;
			}
			Editor.Save(SurveyQuestion);
			Session["frmSurveyQuestion_SurveyQuestion"] = SurveyQuestion;
			// Questions are matched by TemporaryIdentifier. With no match the question is
			// appended; otherwise the first match is replaced in place, so its position is kept.
			if(SessionSurvey.Questions.Count(q => q.TemporaryIdentifier == SurveyQuestion.TemporaryIdentifier) == 0)
			{
				SessionSurvey.Questions.Add(SurveyQuestion);
			}
			else
			{
				for (int i = 0; i < SessionSurvey.Questions.Count; i++)
				{
					if (SessionSurvey.Questions[i].TemporaryIdentifier == SurveyQuestion.TemporaryIdentifier)
					{
						SessionSurvey.Questions[i] = SurveyQuestion;
						break;
					}
				}
			}
			// Changes go only to SessionSurvey in session; the modal then closes through client
			// script.
			ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "CloseWindow();", true);
		}

        private void RedirectToSurvey()
        {
            // Points back to the survey page, passing this session's key and the survey ID.
            Response.Redirect(string.Format("{0}Settings/frmSurvey.aspx?t=1&sess={1}&surveyid={2}", EvbeDex.Web.WebPath.VirtualAppPath, SessionGuidKey, SurveyDefinitionID));
        }

		private static string GetQuestionTypeText(QuestionType type)
		{
			return QuestionTypeParser.GetQuestionTypeString(type);
		}
		#endregion
	}
}
