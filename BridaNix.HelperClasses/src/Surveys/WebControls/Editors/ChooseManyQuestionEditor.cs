using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys.WebControls.Editors
{
    /// <summary>
    /// Editor control for a "choose many" question
    /// </summary>
    public class ChooseManyQuestionEditor : NonRatableQuestionEditor
    {
        /// <summary>
        /// The editor
        /// </summary>
        protected readonly EvbeDex.HyperControls.MultiLineTextSettingEx editor;

        /// <summary>
        /// Construct a "choose many" editor based on an existing survey question
        /// </summary>
        /// <param name="surveyQuestion">An existing survey question to load</param>
        public ChooseManyQuestionEditor(SerializableSurveyQuestion surveyQuestion)
            : base(surveyQuestion)
        {
            // RequiresValue and the label are set up here, but the editor joins BottomSettings
            // only in OnInit, after the base class has initialized.
            editor = new EvbeDex.HyperControls.MultiLineTextSettingEx
            {
                RequiresValue = true,
                Rows = 5,
                ID = "OptionEditor"
            };
        }

        /// <summary>
        /// Handles control<see cref="Control.Init" /> > events.
        /// </summary>
        /// <param name="e"><see cref="EventArgs" /> object that contains the event data</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            editor.LabelResourceID = "@OptionsOnePerLine";
            BottomSettings.Add(editor);
        }

        /// <summary>
        /// Handles control<see cref="Control.Load" /> > events.
        /// </summary>
        /// <param name="e"><see cref="EventArgs" /> object that contains the event data</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The text is filled only on the first load. On postback the user's edited text from
            // view state must not be overwritten.
            if (!Page.IsPostBack && surveyQuestion != null)
            {
                var answers = surveyQuestion.NondeletedAnswers;
                // Deleted answers are left out, so the text shows only the live options, one per
                // line.
                editor.Text = ParseFromAnswers(answers);
            }
        }

        /// <summary>
        /// Saves the user's input to the specified <see cref="SerializableSurveyQuestion"/>
        /// </summary>
        /// <param name="toSaveTo">Serializable Survey Question to save to</param>
        public override void Save(SerializableSurveyQuestion toSaveTo)
        {
            toSaveTo.IsRequired = RequiredSetting.Checked;
            toSaveTo.Question = QuestionTextSetting.Text;
            toSaveTo.QuestionEdited = DateTime.UtcNow;
            // A SurveyQuestionID of 0 marks a question that has not been stored yet, so only then
            // is the added time set.
            if (toSaveTo.SurveyQuestionID == 0)
            {
                toSaveTo.QuestionAdded = DateTime.UtcNow;
            }
            toSaveTo.QuestionType = QuestionType.ChooseMany;
            SaveAnswersFromText(editor.Text, toSaveTo);
        }

        /// <summary>
        /// Marks the existing answers as deleted and adds one answer for every non-empty line of the text
        /// </summary>
        /// <param name="rawText">Raw text to save</param>
        /// <param name="toSaveTo">Question to save to</param>
        private void SaveAnswersFromText(string rawText, SerializableSurveyQuestion toSaveTo)
        {
            // Only "\r\n" splits options, and blank lines are dropped. A text that uses bare "\n"
            // would become a single option.
            var options = rawText.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            // Old answers are marked deleted, never removed, and every line is added again as a
            // new answer, even when its text has not changed.
            foreach (var deleteOption in toSaveTo.Answers)
                deleteOption.MarkDeleted();

            foreach (var option in options)
            {
                SerializablePredefinedAnswer answer = new SerializablePredefinedAnswer
                {
                    AnswerText = option,
                    AnswerValue = 0,
                    SurveyQuestionID = toSaveTo.SurveyQuestionID
                };
                toSaveTo.Answers.Add(answer);
            }
        }

        private static string ParseFromAnswers(IEnumerable<SerializablePredefinedAnswer> answers)
        {
            var text = new StringBuilder();

            // AppendLine writes Environment.NewLine, which is "\r\n" on Windows, so the text
            // splits back the same way.
            foreach (var answer in answers)
                text.AppendLine(answer.AnswerText);

            return text.ToString();
        }

        /// <summary>
        /// Determines whether this editor is valid with the user's current settings. If not, sets errorMessage to a text-representation
        /// of the error.
        /// </summary>
        /// <param name="errorMessage">Error message for the user</param>
        public override bool IsValid(out string errorMessage)
        {
            if (!base.IsValid(out errorMessage))
                return false;

            // The count uses the same split as SaveAnswersFromText, so a valid editor always saves
            // at least one answer.
            var lineCount = editor.Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length;
            

            if(lineCount == 0)
            {
                errorMessage = BridaNix.Data.Strings.Survey.QuestionEditor.Error_NoOptions;
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }
    }

}
