/*
 * Edits a rating survey question by adding lower and upper limit number fields to the base
 * settings. The fields are loaded from the question's first predefined answer. IsValid checks
 * them, and Save writes them back as that answer's text in the form "lower-upper". OnInit places
 * the fields, and OnLoad fills them on the first request only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI;
using EvbeDex.HyperControls;

namespace BridaNix.HelperClasses.Surveys.WebControls.Editors
{
    public class RatingQuestionEditor : RatableQuestionEditor
    {
        protected NumberSetting LowerLimitSetting = new NumberSetting {RequiresValue = true};
        protected NumberSetting UpperLimitSetting = new NumberSetting {RequiresValue = true};

        public RatingQuestionEditor(SerializableSurveyQuestion surveyQuestion) : base(surveyQuestion)
        {
            InitializeComponenets();
        }

        /// <summary>
        /// IDs and labels are set from the constructor, so they already exist before OnInit adds
        /// the fields to TopSettings.
        /// </summary>
        private void InitializeComponenets()
        {
            LowerLimitSetting.LabelResourceID = "~Survey.QuestionEditor_LowerLimit";
            LowerLimitSetting.ID = "LowerLimit";

            UpperLimitSetting.LabelResourceID = "~Survey.QuestionEditor_UpperLimit";
            UpperLimitSetting.ID = "UpperLimit";
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The lower limit is added before the upper one, and that is their order in
            // TopSettings.
            this.TopSettings.Add(LowerLimitSetting);
            this.TopSettings.Add(UpperLimitSetting);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!Page.IsPostBack)
            {
                // On the first load the stored "lower-upper" text is split on '-'; a question
                // with no answers, or a text with no '-', leaves the limits empty.
                if (surveyQuestion != null)
                {
                    List<SerializablePredefinedAnswer> answers = surveyQuestion.NondeletedAnswers;
                    SerializablePredefinedAnswer givenanswer = answers == null ? null : answers.FirstOrDefault();
                    if (givenanswer != null && givenanswer.AnswerText != null)
                    {
                        // For "1-5" this gives ["1","5"]; any pieces after the second are ignored.
                        string[] limits = givenanswer.AnswerText.Split(new char[] { '-' });
                        if (limits.Length >= 2)
                        {
                            LowerLimitSetting.Text = limits[0];
                            UpperLimitSetting.Text = limits[1];
                        }
                    }
                }
            }

        }

        public override void Save(SerializableSurveyQuestion toSaveTo)
        {
            toSaveTo.IsRequired = RequiredSetting.Checked;
            toSaveTo.Question = QuestionTextSetting.Text;
            toSaveTo.QuestionEdited = DateTime.UtcNow;

            if (toSaveTo.SurveyQuestionID == 0)
            {
                toSaveTo.QuestionAdded = DateTime.UtcNow;
            }

            toSaveTo.QuestionType = QuestionType.Rating;
            toSaveTo.Weight = Convert.ToDouble(WeightSetting.Text);

            SaveNewPredefinedAnswer(LowerLimitSetting.Text, UpperLimitSetting.Text, toSaveTo);
        }

        private void SaveNewPredefinedAnswer(string lowerLimit, string upperLimit, SerializableSurveyQuestion toSaveTo)
        {
            // The first existing answer is reused, so the question keeps a single limits answer.
            // AnswerValue is always 1, and the limits are stored only in AnswerText, for example
            // "1-5".
            SerializablePredefinedAnswer sqanswer = toSaveTo.Answers.Count > 0 ? toSaveTo.Answers[0] : null;

            if (sqanswer == null)
            {
                SerializablePredefinedAnswer answer = new SerializablePredefinedAnswer
                {
                    AnswerText = string.Format("{0}-{1}", lowerLimit, upperLimit),
                    AnswerValue = 1,
                    SurveyQuestionID = surveyQuestion.SurveyQuestionID
                };

                toSaveTo.Answers.Clear();
                toSaveTo.Answers.Add(answer);
            }
            else
            {
                sqanswer.AnswerText = string.Format("{0}-{1}", lowerLimit, upperLimit);
                sqanswer.AnswerValue = 1;
                sqanswer.SurveyQuestionID = surveyQuestion.SurveyQuestionID;
            }          
        }

        public override bool IsValid(out string errorMessage)
        {
            // The base checks run first, and their message is returned unchanged when they fail.
            if (!base.IsValid(out errorMessage))
            {
                return false;
            }

            // Valid limits are whole numbers, both at least 0, with upper above lower by at most
            // 20. So 0-20 passes, 1-22 fails because the gap is 21, and 5-5 fails.
            if(UpperLimitSetting.Text != string.Empty && LowerLimitSetting.Text != string.Empty)
            {
                if (UpperLimitSetting.IntegerValue != null && LowerLimitSetting.IntegerValue != null &&
                    UpperLimitSetting.IntegerValue > LowerLimitSetting.IntegerValue &&
                    (UpperLimitSetting.IntegerValue - LowerLimitSetting.IntegerValue) < 21 &&
                    UpperLimitSetting.IntegerValue >= 0 &&
                    LowerLimitSetting.IntegerValue >= 0)
                {
                        errorMessage = string.Empty;
                        return true;
                }
            }

            // An empty, non-integer or out-of-range limit falls through to this same error
            // message.
            errorMessage = Data.Strings.Survey.QuestionEditor.Error_CheckLimits;
            return false;
        }
    }
}
