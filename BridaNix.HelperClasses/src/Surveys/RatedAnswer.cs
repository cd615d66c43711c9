using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
    /// <summary>
    /// An answer that has a numeric value for reporting
    /// </summary>
    public abstract class RatedAnswer : QuestionAnswer
    {
        /// <summary>
        /// Rated answers carry a numeric AnswerValue used in reports.
        /// </summary>
        protected RatedAnswer(QuestionControl control) : base(control)
	    {
	    }

        public double AnswerValue { get; set; }
	}
}
