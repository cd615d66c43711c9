/*
 * Builds the answer object for a survey question control, choosing the answer class by the
 * question's type. ShortText and LongText both produce a TextAnswer, and each other supported type
 * has its own class built from the control. Any other question type throws
 * ArgumentOutOfRangeException, so adding a type requires a new case here.
 */
using System;
using BridaNix.Data;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
    public class AnswerFactory : IAnswerFactory
    {
        /// <summary>
        /// Reads control.Question, so the control must already have a question bound.
        /// </summary>
        public QuestionAnswer GetAnswerFromControlValue(QuestionControl control)
        {
            switch (control.Question.QuestionType)
            {
                case QuestionType.ShortText:
                case QuestionType.LongText:
                    return GetTextAnswer(control);
                case QuestionType.ChooseOne:
                    return GetChooseOneAnswer(control);
                case QuestionType.ChooseMany:
                    return GetChooseManyAnswer(control);
                case QuestionType.YesNo:
                    return GetYesNoAnswer(control);
                case QuestionType.Rating:
                    return GetRatingAnswer(control);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private TextAnswer GetTextAnswer(QuestionControl control)
        {
            return new TextAnswer(control);
        }

        private RatingAnswer GetRatingAnswer(QuestionControl control)
        {
            return new RatingAnswer(control);
        }

        private YesNoAnswer GetYesNoAnswer(QuestionControl control)
        {
            return new YesNoAnswer(control);
        }

        private ChooseManyAnswer GetChooseManyAnswer(QuestionControl control)
        {
            return new ChooseManyAnswer(control);
        }

        private ChooseOneAnswer GetChooseOneAnswer(QuestionControl control)
        {
            return new ChooseOneAnswer(control);
        }
    }
}
