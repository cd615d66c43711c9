/*
 * Edits a yes/no survey question by adding three settings, for the No value, the Yes value and the
 * render style, to the rating editor's top settings. On load, when the render list is still empty,
 * it fills the list from the YesNoRenderOption values and pre-fills the Yes and No values from the
 * question's undeleted answers. Save copies the settings to the question, marks every existing
 * answer deleted, and adds fresh Yes and No answers with the entered values.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.HyperControls;
using EvbeDex.Common;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys.WebControls.Editors
{
    public class YesNoQuestionEditor : RatableQuestionEditor
    {
        protected DropDownSetting RenderOption = new DropDownSetting();
        /// <summary>
        /// Both values are required and must be zero or more, so Save can read IntegerValue.Value.
        /// </summary>
        protected NumberSetting YesValue = new NumberSetting { RequiredMinValue = 0, RequiresValue = true };
        protected NumberSetting NoValue = new NumberSetting { RequiredMinValue = 0, RequiresValue = true };

        public YesNoQuestionEditor(SerializableSurveyQuestion surveyQuestion) : base(surveyQuestion)
        {
        }

        #region Overrides

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            RenderOption.LabelResourceID = "@RenderAs";
            RenderOption.ID = "ChooseOneRenderOption";
            RenderOption.RequiresValue = true;
            YesValue.LabelResourceID = "YesValue";
            NoValue.LabelResourceID = "NoValue";
            YesValue.ID = "YesValueSetting";
            NoValue.ID = "NoValueSetting";

            // Settings appear in the order they are added: No value, Yes value, then render
            // option.
            TopSettings.Add(NoValue);
            TopSettings.Add(YesValue);
            TopSettings.Add(RenderOption);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The empty-list check makes this setup run only while the list has no items, so it is
            // not repeated once they exist.
            if (RenderOption.Items.Count == 0)
            {
                foreach (int ratingRenderOption in Enum.GetValues(typeof(YesNoRenderOption)))
                {
                    // The resource key is built from the enum member name, as
                    // "~Survey.RenderOption_" followed by that name, and the item value is the
                    // member's integer value.
                    string resource = ResourceManager.GetGlobalResourceString(string.Format("~Survey.RenderOption_{0}", Enum.GetName(typeof(YesNoRenderOption), ratingRenderOption)));
                    RenderOption.Items.Add(resource, ratingRenderOption);
                }

                var answers = surveyQuestion.NondeletedAnswers;
                // Answers are matched by their text against the global Yes and No strings. If
                // several match, the last one's value ends up in the field.
                answers.Where(a => a.AnswerText == GlobalStrings.Yes).Each(a => YesValue.Text = a.AnswerValue.ToString());
                answers.Where(a => a.AnswerText == GlobalStrings.No).Each(a => NoValue.Text = a.AnswerValue.ToString());
            }
        }

        public override void Save(SerializableSurveyQuestion toSaveTo)
        {
            toSaveTo.IsRequired = RequiredSetting.Checked;
            toSaveTo.Question = QuestionTextSetting.Text;
            toSaveTo.QuestionEdited = DateTime.UtcNow;
            if (toSaveTo.SurveyQuestionID == 0)
            {
                // QuestionAdded is set only for a question with ID 0, so editing an existing
                // question keeps its original added time.
                toSaveTo.QuestionAdded = DateTime.UtcNow;
            }
            toSaveTo.QuestionType = QuestionType.YesNo;
            toSaveTo.RenderOption = RenderOption.SelectedValueInt.Value;
            toSaveTo.Weight = Convert.ToDouble(WeightSetting.Text);

            // Old answers are marked deleted, not removed, and new Yes and No answers are added
            // each time, so only the latest pair stays undeleted.
            toSaveTo.Answers.Each(a => a.MarkDeleted());
            toSaveTo.Answers.Add(new SerializablePredefinedAnswer { AnswerText = GlobalStrings.Yes, AnswerValue = YesValue.IntegerValue.Value });
            toSaveTo.Answers.Add(new SerializablePredefinedAnswer { AnswerText = GlobalStrings.No, AnswerValue = NoValue.IntegerValue.Value });
        }

        #endregion
    }
}
