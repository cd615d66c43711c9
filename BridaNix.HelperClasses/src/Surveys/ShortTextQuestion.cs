/*
 * Text question whose web control is a ShortTextQuestionControl, created once per instance and
 * returned on every access.
 */
using EvbeDex.Web.Controls;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
    public class ShortTextQuestion : TextQuestion
    {
        private readonly ShortTextQuestionControl webControl = new ShortTextQuestionControl();
        public override WebControls.QuestionControl WebControl
        {
            get { return webControl; }
        }
    }
}
