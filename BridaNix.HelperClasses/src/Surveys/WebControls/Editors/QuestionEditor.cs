/*
 * Base web control for editing one survey question. The constructor creates the question text
 * setting, the required checkbox and three settings containers. OnInit puts the text setting in
 * the top list and the checkbox in the middle list, then adds the containers to the control.
 * OnLoad moves every setting in the three lists into its matching container and, on the first
 * request, fills the shared settings from the question. GetEditorControl picks the concrete editor
 * from the question type, and Save writes the input back to a question.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;

namespace BridaNix.HelperClasses.Surveys.WebControls.Editors
{
	public abstract class QuestionEditor : WebControl
	{
		protected TextSetting QuestionTextSetting;
		protected SettingsContainer UpperSettingsContainer;
		protected SettingsContainer MiddleSettingsContainer;
		protected SettingsContainer LowerSettingsContainer;
		protected CheckBoxSetting RequiredSetting;
		protected List<BaseSetting> TopSettings;
		protected List<BaseSetting> MiddleSettings;
		protected List<BaseSetting> BottomSettings;

		/// <summary>
		/// May be null, in which case OnLoad leaves the settings empty.
		/// </summary>
		protected readonly SerializableSurveyQuestion surveyQuestion;

		/// <summary>
		/// Saves the input of the control to <paramref name="toSaveTo"/>.
		/// </summary>
		/// <param name="toSaveTo"></param>
		public abstract void Save(SerializableSurveyQuestion toSaveTo);

		protected QuestionEditor(SerializableSurveyQuestion surveyQuestion)
		{
			this.surveyQuestion = surveyQuestion;
			TopSettings = new List<BaseSetting>();
			BottomSettings = new List<BaseSetting>();
			MiddleSettings = new List<BaseSetting>();
			UpperSettingsContainer = new SettingsContainer {ID = "UpperSettingsContainer"};
			MiddleSettingsContainer = new SettingsContainer {ID = "MiddleSettingsContainer"};
			LowerSettingsContainer = new SettingsContainer {ID = "LowerSettingsContainer"};
			QuestionTextSetting = new TextSetting {ID = "QuestionText", RequiresValue = true, Columns = 50};
			RequiredSetting = new CheckBoxSetting {ID = "RequiredCheckBox"};
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			QuestionTextSetting.LabelResourceID = "@Question";
			RequiredSetting.CheckBoxResourceID = "@RequiredQuestion";

			// The lists are only filled here and are moved into containers in OnLoad, so any
			// setting added to TopSettings, MiddleSettings or BottomSettings before OnLoad still
			// appears on the page.
			TopSettings.Add(QuestionTextSetting);
			MiddleSettings.Add(RequiredSetting);

			Controls.Add(UpperSettingsContainer);
			Controls.Add(MiddleSettingsContainer);
			Controls.Add(LowerSettingsContainer);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			foreach (var setting in TopSettings)
				UpperSettingsContainer.Rows.Add(setting);

			foreach (var setting in MiddleSettings)
				MiddleSettingsContainer.Rows.Add(setting);

			foreach (var setting in BottomSettings)
				LowerSettingsContainer.Rows.Add(setting);

			// Prefilling only on the first request keeps edits posted back by the user from being
			// overwritten with the stored question.
			if (!Page.IsPostBack && surveyQuestion != null)
			{
				QuestionTextSetting.Text = surveyQuestion.Question;
				RequiredSetting.Checked = surveyQuestion.IsRequired;
			}
		}

		public static QuestionEditor GetEditorControl(SerializableSurveyQuestion surveyQuestion)
		{
			switch (surveyQuestion.QuestionType)
			{
				case QuestionType.ShortText:
					return new ShortTextQuestionEditor(surveyQuestion);
				case QuestionType.LongText:
					return new LongTextQuestionEditor(surveyQuestion);
				case QuestionType.ChooseOne:
					return new ChooseOneQuestionEditor(surveyQuestion);
				case QuestionType.ChooseMany:
					return new ChooseManyQuestionEditor(surveyQuestion);
				case QuestionType.YesNo:
					return new YesNoQuestionEditor(surveyQuestion);
				case QuestionType.Rating:
					return new RatingQuestionEditor(surveyQuestion);
				case QuestionType.Unknown:
					return new DummyQuestionEditor(surveyQuestion);
			}

			// A question type outside the listed cases throws ArgumentOutOfRangeException.
			throw new ArgumentOutOfRangeException();
		}

		/// <summary>
		/// Calculates if any settigns in the control are invalid.
		/// </summary>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public virtual bool IsValid(out string errorMessage)
		{
			// Only the question text is checked here: empty text gives the localized length error
			// and false, and otherwise the message is empty and the result is true.
			if (QuestionTextSetting.Text.Length == 0)
			{
				errorMessage = BridaNix.Data.Strings.Survey.QuestionEditor.Error_InvalidQuestionLength;
				return false;
			}

			errorMessage = string.Empty;
			return true;
		}
	}
}
