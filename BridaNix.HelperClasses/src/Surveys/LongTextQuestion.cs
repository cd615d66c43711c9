/*
 * A text question whose WebControl is one LongTextQuestionControl, created once per instance.
 */
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
    public class LongTextQuestion : TextQuestion
    {
        private readonly LongTextQuestionControl webControl = new LongTextQuestionControl();

        public override QuestionControl WebControl => webControl;
    }
}
