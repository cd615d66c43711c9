/*
 * Holds the outcome of validating a question: a flag and an error message.
 */
namespace BridaNix.HelperClasses.Surveys.WebControls
{
    public class QuestionValidationResult
    {
        public bool IsValid { get; set; }

        public string ErrorMessage { get; set; }
    }
}
