using BridaNix.Data;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
	/// <summary>
	/// The Answer for the yes no question
	/// </summary>
	public class YesNoAnswer : RatedAnswer
	{
		private readonly YesNoQuestionControl MyQuestionControl;

		/// <summary>
		/// Create the answer and store the value for save when called
		/// </summary>
		/// <param name="control"></param>
		public YesNoAnswer(QuestionControl control)
			: base(control)
		{
			// If the control is not a yes/no control, AnswerValue stays 0 and MyQuestionControl
			// stays null.
			MyQuestionControl = control as YesNoQuestionControl;
			if (MyQuestionControl == null)
				return;
			AnswerValue = MyQuestionControl.SelectedValue;
		}

		/// <summary>
		/// Save method for yes no answer
		/// </summary>
		/// <param name="surveyOffered">The survey offered used</param>
		public override void SaveAnswer(SurveyOfferedEntity surveyOffered)
		{
			// The max value, weight and question text are copied as asked, so later edits to the
			// question do not change saved answers.
			RatableQuestion q = Question as RatableQuestion;
			// save it
			var entity = new SurveyQuestionAnswerEntity
			                 {
			                 	NumericAnswerValue = AnswerValue,
			                 	SurveyOfferedID = surveyOffered.SurveyOfferedID,
			                 	SurveyQuestionID = control.Question.QuestionID,
			                 	MaxQuestionValueAsAsked = q.MaxValue,
			                 	QuestionAsAsked = Question.QuestionText,
			                 	WeightAsAsked = q.Weight,
								TextAnswerValue = MyQuestionControl.SelectedText
			                 };
			entity.Save();
		}
	}
}
