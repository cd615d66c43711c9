/*
 * Builds the concrete survey question object for a stored SurveyQuestionEntity. GetQuestion casts
 * the entity's numeric QuestionType to the QuestionType enum and picks the matching question
 * class. GetSpecificQuestion then creates that class and initialises it from the entity and its
 * position number.
 */
using System;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys
{
    public class QuestionFactory : IQuestionFactory
    {

        public Question GetQuestion(BridaNix.Data.SurveyQuestionEntity questionEntity, int questionNumber)
        {
            var questionType = (QuestionType)questionEntity.QuestionType;

            switch (questionType)
            {
                case QuestionType.YesNo:
                    return GetSpecificQuestion<YesNoQuestion>(questionEntity, questionNumber);
                case QuestionType.Rating:
                    return GetSpecificQuestion<RatingQuestion>(questionEntity, questionNumber);
                case QuestionType.ShortText:
                        return GetSpecificQuestion<ShortTextQuestion>(questionEntity, questionNumber);
                case QuestionType.LongText:
                        return GetSpecificQuestion<LongTextQuestion>(questionEntity, questionNumber);
                case QuestionType.ChooseOne:
                        return GetSpecificQuestion<ChooseOneQuestion>(questionEntity, questionNumber);
                case QuestionType.ChooseMany:
                        return GetSpecificQuestion<ChooseManyQuestion>(questionEntity, questionNumber);
            }
            // Reached for any QuestionType value not listed above, including numbers that match no
            // enum member, since the cast itself does not check the range.
            throw new ArgumentOutOfRangeException();
        }

        private TQuestion GetSpecificQuestion<TQuestion>(SurveyQuestionEntity questionEntity, int questionNumber) where TQuestion : IQuestion, new()
        {
            var question = new TQuestion();
            question.Init(questionEntity, questionNumber);
            return question;
        }
  }
}
