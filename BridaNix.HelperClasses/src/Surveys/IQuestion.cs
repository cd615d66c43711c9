/*
 * Declares the Init(SurveyQuestionEntity, int) signature that the question classes override.
 */
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys
{
    public interface IQuestion
    {
        void Init(SurveyQuestionEntity questionEntity, int questionNumber);
    }
}
