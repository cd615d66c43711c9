using BridaNix.Data;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
	/// <summary>
	/// Base class for all answers chosen by customers for choose one based questions the allows ratings
	/// </summary>
	public class ChooseOneAnswer : RatedAnswer
	{
		/// <summary>
		/// The question control for the associated ChooseOneQuestionControl with the numeric answer chosen for the AnswerValue property
		/// </summary>
		private readonly ChooseOneQuestionControl myControl;

		/// <summary>
		/// Creates a new SurveyOne answer for the given IQuestionControl, which has a SelectedValue string property.
		/// If the control doesn't contain a selected value, the AnswerValue will be null indicating an answer was not given.
		/// </summary>
		/// <param name="control">A control to pick the answer from containing a SelectedValue property</param>
		public ChooseOneAnswer(QuestionControl control) : base(control)
		{
			// With any other control type, myControl stays null and AnswerValue is left unset.
			myControl = control as ChooseOneQuestionControl;
			if (myControl == null)
			{
				// Instantiated with wrong control type.  Object will be invalid
				return;
			}
			AnswerValue = myControl.SelectedValue;
		}

		/// <summary>
		/// Saves the current answer to the database
		/// </summary>
		/// <param name="surveyOffered">The wrapper context of the survey offered to this customer</param>
		public override void SaveAnswer(SurveyOfferedEntity surveyOffered)
		{
			// Question is expected to be a RatableQuestion, since its MaxValue and Weight are
			// copied into the row alongside the question text as it was asked.
			var q = Question as RatableQuestion;

			var answer = new SurveyQuestionAnswerEntity
			             {
			             	SurveyOfferedID = surveyOffered.SurveyOfferedID,
							SurveyQuestionID = control.Question.QuestionID,
							NumericAnswerValue = myControl.SelectedValue,
							TextAnswerValue = myControl.SelectedText,
							MaxQuestionValueAsAsked = q.MaxValue,
							QuestionAsAsked = Question.QuestionText,
							WeightAsAsked = q.Weight
			             };
			answer.Save();
		}
	}
}
