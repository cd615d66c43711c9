/*
 * Builds a QuestionAnswer from the value held by a QuestionControl.
 */
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
    public interface IAnswerFactory
    {
        QuestionAnswer GetAnswerFromControlValue(QuestionControl control);
    }
}
