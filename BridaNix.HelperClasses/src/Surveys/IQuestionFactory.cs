/*
 * Turns a stored question entity and its number into a Question.
 */
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys
{
    public interface IQuestionFactory
    {
        Question GetQuestion(SurveyQuestionEntity questionEntity, int questionNumber);
    }
}
