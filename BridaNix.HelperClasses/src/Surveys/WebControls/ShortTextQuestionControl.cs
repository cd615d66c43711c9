namespace BridaNix.HelperClasses.Surveys.WebControls
{
    /// <summary>
    /// Control for rendering a short text question.
    /// </summary>
    public class ShortTextQuestionControl : TextQuestionControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ShortTextQuestionControl()
        {
            Multiline   = false;
            // Width 50 matches the 50-character short response noted on QuestionType.ShortText.
            TextBoxWidth = 50;
        } //ShortTextQuestionControl
    } //ShortTextQuestionControl
}
