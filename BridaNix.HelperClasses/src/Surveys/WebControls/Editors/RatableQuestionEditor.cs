/*
 * Adds a required, non-negative integer weight field to a survey question editor. OnInit
 * configures the field and adds it to TopSettings after the base init has run. OnLoad fills it
 * from the question only on the first request, and IsValid checks the base editor before checking
 * the weight.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.Data;
using EvbeDex.HyperControls;

namespace BridaNix.HelperClasses.Surveys.WebControls.Editors
{
    /// <summary>
    /// Base editor for survey questions that carry a rating weight
    /// </summary>
    public abstract class RatableQuestionEditor : QuestionEditor
    {
        protected NumberSetting WeightSetting = new NumberSetting {RequiresValue = true};

        #region Constructor
        protected RatableQuestionEditor(SerializableSurveyQuestion surveyQuestion)
            : base(surveyQuestion)
        {
        }
        #endregion

        #region Methods
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Initialize the weight setting
            WeightSetting.NumberMode = NumberSetting.NumberModes.Integer;
            WeightSetting.ID = "WeightSetting";
            WeightSetting.RequiredMinValue = 0;
            WeightSetting.LabelResourceID = "@Weight";

            // Add reference to the BaseSetting to be rendered in the editor
            this.TopSettings.Add(WeightSetting);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Only on the first request: on postback the field keeps what the user submitted
            // rather than being reset to the stored weight.
            if (!Page.IsPostBack)
            {
                if (this.surveyQuestion != null)
                {
                    this.WeightSetting.DoubleValue = this.surveyQuestion.Weight;
                }
            }
        }

        public override bool IsValid(out string errorMessage)
        {
            // Validate the base setting
            bool valid = base.IsValid(out errorMessage);
            // Base errors take priority, and errorMessage keeps the message set by the base
            // editor.
            if (!valid)
                return false;


            // Verify weight
            if (WeightSetting.Text == string.Empty)
            {
                errorMessage = BridaNix.Data.Strings.Survey.QuestionEditor.Error_WeightRequired;
                return false;
            }
            // Reached only with non-empty text, so a value that fails to parse gets the numeric
            // error, while an empty field has already been reported as required.
            if (!WeightSetting.DoubleValue.HasValue)
            {
                errorMessage = BridaNix.Data.Strings.Survey.QuestionEditor.Error_WeightMustBeNumeric;
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }
        #endregion
    }
}
