/*
 * Looks up a question type's display text; ChooseOne reads the resource key
 * ~Survey.QuestionType_ChooseOne.
 */
using EvbeDex.Common;

namespace BridaNix.HelperClasses.Surveys
{
    public static class QuestionTypeParser
    {
        public static string GetQuestionTypeString(QuestionType questionType)
        {
            return ResourceManager.GetGlobalResourceString(string.Format("~Survey.QuestionType_{0}", questionType));
        }
    }
}
