using System;
using System.Linq;
using BridaNix.Data;
using BridaNix.HelperClasses.Surveys.WebControls;
using System.Collections.Generic;

namespace BridaNix.HelperClasses.Surveys
{
    /// <summary>
    /// Specialization of RatableQuestion for handling rating answers.
    /// </summary>
    public class RatingQuestion : RatableQuestion
    {
        public int LowerLimit { get; set; }
        public int UpperLimit { get; set; }

        /// <summary>
        /// Intializes a RatingQuestion based on a SurveyQuestion entity.
        /// </summary>
        /// <param name="questionEntity">The entity to use in initialization.</param>
        /// <param name="questionNumber">Number of question within the survey.</param>
        public override void Init( SurveyQuestionEntity questionEntity, int questionNumber)
        {
            base.Init(questionEntity, questionNumber);

            List<SurveyQuestionPredefinedAnswerEntity> answers = SurveyQuestionPredefinedAnswerEntity.GetBySurveyQuestionID(questionEntity.SurveyQuestionID);
            // With more than one predefined answer this returns early, leaving both limits 0 and
            // webControl null.
            if (answers.Count > 1)
                return;
            SurveyQuestionPredefinedAnswerEntity answerEntity = answers.FirstOrDefault();
            if (answerEntity != null)
            {
                // The single answer holds the range as text: "1-5" gives LowerLimit 1 and
                // UpperLimit 5. A negative bound such as "-1-5" splits into three parts and is
                // ignored.
                string[] theLimits = answerEntity.AnswerText.Split(new char[] { '-' });
                if (theLimits.Length == 2)
                {
                    // Convert.ToInt32 throws FormatException if either part is not an integer.
                    LowerLimit = Convert.ToInt32(theLimits[0]);
                    UpperLimit = Convert.ToInt32(theLimits[1]);
                }

                // This runs even when the text did not split in two, so MaxValue takes the current
                // UpperLimit.
                MaxValue = UpperLimit;
            }

            webControl = new RatingQuestionControl(questionEntity, this, UpperLimit, LowerLimit);
        }
        private RatingQuestionControl webControl;

        /// <summary>
        /// WebControl that can be shown to the user for answering this question.
        /// </summary>
        public override QuestionControl WebControl
        {
            get { return webControl; }
        }
    }
}
