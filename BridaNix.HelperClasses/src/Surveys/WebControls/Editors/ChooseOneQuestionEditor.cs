/*
 * Edits a choose-one survey question. The answer options are typed one per line as text:number in
 * a multi-line box, and a drop-down picks how the question renders. OnInit sets up both settings
 * and fills the drop-down from the ChooseOneRenderOption enum, and OnLoad fills them from the
 * stored question on the first request only. IsValid checks every option line, and Save then
 * writes the fields back and replaces the answers. Options round-trip through ParseFromAnswers and
 * SaveAnswersFromText in the same CRLF-and-colon format, and the save parsing relies on IsValid
 * having passed.
 */
using System;
using System.Text;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using BridaNix.Data;
using static BridaNix.Data.Strings;
using EvbeDex.Common;
using System.Collections.Generic;

namespace BridaNix.HelperClasses.Surveys.WebControls.Editors {
    public class ChooseOneQuestionEditor : RatableQuestionEditor {
        protected MultiLineTextSettingEx editor;
        protected DropDownSetting RenderOption;

        /// <summary>
        /// The drop-down is created here, so it exists before OnInit fills its items and before the
        /// base class lays out the settings.
        /// </summary>
        public ChooseOneQuestionEditor(SerializableSurveyQuestion surveyQuestion) : base(surveyQuestion) {
            editor = new MultiLineTextSettingEx();
            editor.RequiresValue = true;
            editor.Rows = 5;
            RenderOption = new DropDownSetting();
        }

        protected override void OnInit(EventArgs e) {
            base.OnInit(e);
            editor.LabelResourceID = "QuestionEditor_ChooseOneOptions";
            editor.ID = "ChooseOneEditor";
            editor.RequiresValue = true;
            RenderOption.LabelResourceID = "@RenderAs";
            RenderOption.ID = "ChooseOneRenderOption";
            RenderOption.RequiresValue = true;

            // Each enum member becomes one item. Its label is the global resource named after the
            // member, and its value is the member's integer, which Save later reads back through
            // SelectedValueInt.
            foreach (int optionval in Enum.GetValues(typeof(ChooseOneRenderOption))) {
                string uiText = ResourceManager.GetGlobalResourceString(string.Format("~Survey.RenderOption_{0}", Enum.GetName(typeof(ChooseOneRenderOption), optionval)));
                RenderOption.Items.Add(uiText, optionval);
            }


            TopSettings.Add(RenderOption);
            BottomSettings.Add(editor);

        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // Loading runs only on the first request. On a postback the controls already hold the
            // user's edits, which this would overwrite.
            if (!this.Page.IsPostBack && this.RenderOption.Items.Count > 0) {
                if (this.surveyQuestion != null) {
                    this.editor.Text = ParseFromAnswers(this.surveyQuestion.NondeletedAnswers);
                    // The selection is matched by the string form of the stored render option
                    // against the integer values given to the items in OnInit.
                    this.RenderOption.DropDownList.SelectedValue = this.surveyQuestion.RenderOption.ToString();
                }
            }
        }

        public override void Save(SerializableSurveyQuestion toSaveTo) {
            toSaveTo.IsRequired = this.RequiredSetting.Checked;
            toSaveTo.Question = QuestionTextSetting.Text;
            toSaveTo.QuestionEdited = DateTime.UtcNow;
            // An ID of 0 means the question has not been stored yet. Only such questions get an
            // added time, while the edited time is set on every save.
            if (toSaveTo.SurveyQuestionID == 0)
                toSaveTo.QuestionAdded = DateTime.UtcNow;
            toSaveTo.QuestionType = QuestionType.ChooseOne;
            toSaveTo.RenderOption = RenderOption.SelectedValueInt.Value;
            toSaveTo.Weight = Convert.ToDouble(WeightSetting.Text);
            SaveAnswersFromText(editor.Text, toSaveTo);
        }

        private void SaveAnswersFromText(string rawText, SerializableSurveyQuestion toSaveTo) {
            // For example, "Yes:1\r\nNo:0\r\n" gives ["Yes:1", "No:0"]. Blank lines are dropped,
            // and lines separated only by a bare "\n" stay one entry.
            string[] options = rawText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Existing answers are marked deleted instead of removed, and the parsed ones are
            // appended. Every save therefore replaces the whole set, even unchanged lines, and
            // ParseFromAnswers later reads only the non-deleted ones.
            foreach (SerializablePredefinedAnswer answer in toSaveTo.Answers) {
                answer.MarkDeleted();
            }

            foreach (string option in options) {
                // Indexing parts[1] depends on each line having exactly one colon, as IsValid
                // requires.
                string[] parts = option.Split(new char[] { ':' });
                string text = parts[0];
                string value = parts[1];
                SerializablePredefinedAnswer answer = new SerializablePredefinedAnswer();
                answer.AnswerText = text;
                answer.AnswerValue = Convert.ToDouble(value);
                answer.SurveyQuestionID = toSaveTo.SurveyQuestionID;
                toSaveTo.Answers.Add(answer);
            }
        }

        private static string ParseFromAnswers(IEnumerable<SerializablePredefinedAnswer> answers) {
            StringBuilder raw = new StringBuilder();
            foreach (SerializablePredefinedAnswer answer in answers) {
                // Each answer becomes "text:value" plus CRLF, e.g. "Yes:1\r\n". The number is
                // formatted in the current culture, the same culture the parsing in IsValid and
                // Save reads it back with.
                raw.AppendFormat("{0}:{1}\r\n", answer.AnswerText, answer.AnswerValue);
            }
            return raw.ToString();
        }

        public override bool IsValid(out string errorMessage) {
            bool baseIsValid = base.IsValid(out errorMessage);
            if (!baseIsValid) {
                //errorMessage is already set
                return false;
            }
            string rawOptions = editor.Text;
            // The split matches SaveAnswersFromText, so validation sees exactly the lines that
            // will be saved.
            string[] options = rawOptions.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (options.Length == 0) {
                errorMessage = Strings.Survey.QuestionEditor.Error_NoOptions;
                return false;
            }
            for (int i = 0; i < options.Length; i++) {
                string[] parts = options[i].Split(new char[] { ':' });
                // A line with no colon, or with more than one (e.g. "Time: 10:30" gives three
                // parts), is rejected. i + 1 is the 1-based position among the non-empty lines.
                if (parts.Length != 2) {
                    errorMessage = string.Format(Strings.Survey.QuestionEditor.Error_SyntaxError, i + 1);
                    return false;
                }
                string text = parts[0];
                if (text == string.Empty) {
                    errorMessage = string.Format(Strings.Survey.QuestionEditor.Error_SyntaxError, i + 1);
                    return false;
                }
                string value = parts[1];
                //is value numeric?
                double tempValue;
                // For example, "Yes:abc" and "Yes:" both fail here.
                if (value == string.Empty || !double.TryParse(value, out tempValue)) {
                    errorMessage = string.Format(Strings.Survey.QuestionEditor.Error_SyntaxError, i + 1);
                    return false;
                }
            }

            errorMessage = string.Empty;
            return true;
        }

    }
}
