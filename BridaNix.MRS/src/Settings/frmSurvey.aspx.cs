/*
 * Edits a survey held in SessionSurvey, a copy kept across postbacks and across trips to the
 * question page. For an existing survey (query "s"), the copy is filled from storage once. The
 * text fields are bound from it on the first request. The questions grid lists non-deleted
 * questions: moves swap QuestionNumber with the neighbour, and delete marks questions and closes
 * the gap. Save checks the name for new surveys, copies the fields into the copy, persists it and
 * returns to the survey list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using SurveyStrings = BridaNix.Data.Strings.Settings.frmSurvey;

namespace BridaNix.MRS.Settings
{
	public partial class frmSurvey : SurveySystemPage
	{
		/// <summary>
		/// Survey id from the "s" query value; when it has no value the survey is treated as new,
		/// which turns on the name-uniqueness check in SaveIcon_Click.
		/// </summary>
		private int? selectedSurveyId;

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			
			selectedSurveyId = Request.QueryInt("s");
			STRadHelper.Setup(MainTabStrip, MainMultiPage, this);
			
			//Hook up events
			SaveIcon.Click += SaveIcon_Click;
			AddQuestionIcon.Click += AddQuestionIcon_Click;
			DeleteQuestionIcon.Click += DeleteQuestionIcon_Click;
			CancelIcon.Click += CancelIcon_Click;
			PreviewIcon.Click += PreviewIcon_Click;
			QuestionsGrid.OnMoveItemUp += QuestionsGrid_OnMoveItemUp;
			QuestionsGrid.OnMoveItemDown += QuestionsGrid_OnMoveItemDown;
			RefreshLink.Click += RefreshLink_Click;
			QuestionsGrid.RegenerateGrid += QuestionsGrid_RegenerateGrid;
		}

		protected void QuestionsGrid_OnMoveItemDown(object ID)
		{
			// ID is the row's TemporaryIdentifier as a string; First throws if no non-deleted
			// question matches.
			var question = SessionSurvey.NonDeletedQuestions.First(q => q.TemporaryIdentifier.ToString() == (string)ID);

			// A number equal to the count of non-deleted questions is treated as last, so nothing
			// moves; the client script still runs so the button states get refreshed.
			if(question.QuestionNumber == SessionSurvey.NonDeletedQuestions.Count)
			{
				ScriptManager.RegisterStartupScript(this, GetType(), "setButtonVisibility", "SetButtonVisibility();", true);
				return;
			}
			
			// Swap example: with 3 questions, moving number 2 down makes the old number 3 into 2
			// and this question into 3.
			SessionSurvey.NonDeletedQuestions.Where(q => q.QuestionNumber == question.QuestionNumber + 1).Each(q => q.QuestionNumber -= 1);
			question.QuestionNumber += 1;
			QuestionsGrid_RegenerateGrid(null, EventArgs.Empty);
			ScriptManager.RegisterStartupScript(this, GetType(), "setButtonVisibility", "SetButtonVisibility();", true);
		}

		protected void QuestionsGrid_OnMoveItemUp(object ID)
		{
			var question = SessionSurvey.NonDeletedQuestions.First(q => q.TemporaryIdentifier.ToString() == (string)ID);

			if(question.QuestionNumber == 1)
			{
				ScriptManager.RegisterStartupScript(this, GetType(), "setButtonVisibility", "SetButtonVisibility();", true);
				return;
			}
			
			// Mirror of the move down: moving number 3 up makes the old number 2 into 3 and this
			// question into 2.
			SessionSurvey.NonDeletedQuestions.Where(q => q.QuestionNumber == question.QuestionNumber - 1).Each(q => q.QuestionNumber += 1);
			question.QuestionNumber -= 1;
			QuestionsGrid_RegenerateGrid(null, EventArgs.Empty);
			ScriptManager.RegisterStartupScript(this, GetType(), "setButtonVisibility", "SetButtonVisibility();", true);
		}

		protected void PreviewIcon_Click(object sender, EventArgs e)
		{
		}

		private void AddQuestionIcon_Click(object sender, EventArgs e)
		{
			// Typed but unsaved texts are copied into the session survey before the redirect; the
			// "sess" key lets the question page reach the same copy.
			SessionSurvey.SurveyName = NameSetting.Text;
			SessionSurvey.HeaderText = HeaderTextSetting.Text;
			SessionSurvey.ThankYouText = ThankYouTextSetting.Text;

			Response.Redirect(string.Format("{0}Settings/frmSurveyQuestion.aspx?s={1}&sess={2}", WebPath.VirtualAppPath, selectedSurveyId, SessionGuidKey));
		}

		private void CancelIcon_Click(object sender, EventArgs e)
		{
			RedirectToSurveys();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Response.Redirect(string) ends the response, so base.OnLoad does not run for users
			// without enterprise functionality.
			if (!CustomPage.HasEnterpriseFunctionality)
				Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");

			base.OnLoad(e);

			// Tab index from "t" (default 0) is given to both the strip and the multipage so they
			// stay in step.
			var selected = Request.QueryInt("t", 0);
			MainTabStrip.SelectedIndex = selected;
			MainMultiPage.SelectedIndex = selected;

			QuestionGridMenu.CreateMenu(QuestionsGrid, null, EditQuestionIcon, DeleteQuestionIcon);

			// Loads from storage only on a first request with a survey id that is not already
			// loaded, so edits kept in session, for example after returning from the question
			// page, are not overwritten.
			if (selectedSurveyId.HasValue && !IsPostBack && !SessionSurvey.IsLoaded)
			{
				var survey = SurveyDefinitionEntity.Get(selectedSurveyId.Value);
				SessionSurvey.Fill(survey);
				QuestionsGrid_RegenerateGrid(this, e);
			}

			BindForm();
		}

		private void BindForm()
		{
			// While the survey is new, its texts are reset to the defaults on every request; the
			// fields are filled from them only on the first request, and Save takes the field
			// values.
			if (SessionSurvey.IsNew)
			{
				SessionSurvey.ThankYouText = SurveyStrings.DefaultThankYouText;
				SessionSurvey.HeaderText = SurveyStrings.DefaultHeaderText;
			}

			if (!IsPostBack)
			{
				NameSetting.Text = SessionSurvey.SurveyName;
				HeaderTextSetting.Text = SessionSurvey.HeaderText;
				ThankYouTextSetting.Text = SessionSurvey.ThankYouText;
			}

			QuestionsGrid_RegenerateGrid(this, EventArgs.Empty);
		}

		private void QuestionsGrid_RegenerateGrid(object sender, EventArgs args)
		{
			if (SessionSurvey == null) return;
			
			QuestionsGrid.Columns.Clear();
			var select = new HGCheckBoxColumn("TemporaryIdentifier");
			var question = new HGDataColumn("QuestionText", SurveyStrings.Question);
			var type = new HGDataColumn("QuestionType", SurveyStrings.QuestionType);
			var weight = new HGNumberColumn("Weight", SurveyStrings.Weight, "{0:N1}");
			var move = new HGSortColumn("TemporaryIdentifier", GlobalStrings.Move)
			                   	{
									UpImageUrl = string.Format("{0}Images/Misc/Up.gif", WebPath.VirtualSkinPath + Page.Theme + "/"),
									DownImageUrl = string.Format("{0}Images/Misc/Down.gif", WebPath.VirtualSkinPath + Page.Theme + "/"),
									DashOnEmpty = true
			                   	};
			// "{{0}}" survives string.Format as "{0}", which the grid fills per row; for example
			// s=5 gives "...frmSurveyQuestion.aspx?q={0}&s=5&sess=<key>", and with no survey id
			// "s=" is left empty.
			var doubleClick = new HGUrlColumn("TemporaryIdentifier", string.Format("{0}Settings/frmSurveyQuestion.aspx?q={{0}}&s={1}&sess={2}", WebPath.VirtualAppPath, selectedSurveyId, SessionGuidKey));

			//Add columns to Grid.
			QuestionsGrid.AddColumn(doubleClick);
			QuestionsGrid.AddColumn(select);
			QuestionsGrid.AddColumn(move);
			QuestionsGrid.AddColumn(question);
			QuestionsGrid.AddColumn(type);
			QuestionsGrid.AddColumn(weight);
			QuestionsGrid.DoubleClickUrlColumn = doubleClick;

			var questions = SessionSurvey.NonDeletedQuestions;
			var gridData = SurveyQuestionGridItem.GetFromQuestionList(questions, MoveLink, this);

		    QuestionsGrid.QuickBind(gridData);
		}
		
		private void DeleteQuestionIcon_Click(object sender, EventArgs e)
		{
			
			// Each checked question is marked, and every non-deleted question numbered after it
			// moves up one; deleting number 2 of 4 turns 3 and 4 into 2 and 3.
			foreach(var question in SessionSurvey.Questions)
			{
				if(QuestionsGrid.CheckedRows.Contains(question.TemporaryIdentifier.ToString()))
				{
					question.MarkForDeletion();
					SessionSurvey.NonDeletedQuestions.Where(q => q.QuestionNumber > question.QuestionNumber).Each(q => q.QuestionNumber -= 1);
				}
			}

			QuestionsGrid_RegenerateGrid(sender, e);
			ScriptManager.RegisterStartupScript(this, GetType(), "setButtonVisibility", "SetButtonVisibility();", true);
		}

		private void SaveIcon_Click(object sender, EventArgs e)
		{
			if (!CustomPage.HasEnterpriseFunctionality)
				Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");

			if (!ValidateSettings())    
				return;

			// Only new surveys are checked for a duplicate name, so an existing survey can be
			// saved under its current name.
			if (!selectedSurveyId.HasValue && SurveyDefinitionEntity.ExistsByName(NameSetting.Text))
			{
				ResultFailure = string.Format(SurveyStrings.ErrorSurveyExists, NameSetting.Text);
				return;
			}
                     
			SessionSurvey.SurveyName = NameSetting.Text;
			SessionSurvey.HeaderText = HeaderTextSetting.Text;
			SessionSurvey.ThankYouText = ThankYouTextSetting.Text;
			// Persist writes the session copy, including question deletions and new numbering,
			// before the page returns to the survey list.
			SessionSurvey.Persist();

			RedirectToSurveys();
		}

		private void RedirectToSurveys()
		{
			Response.Redirect(WebPath.VirtualAppPath + "Settings/frmSurveys.aspx");
		}

		private void RefreshLink_Click(object sender, EventArgs e)
		{
			// Rebuilds the grid from the session survey, picking up changes made outside this
			// postback, and resets the client button states.
			QuestionsGrid_RegenerateGrid(sender, e);
			ScriptManager.RegisterStartupScript(this, GetType(), "setButtonVisibility", "SetButtonVisibility();", true);
		}
	}
}
