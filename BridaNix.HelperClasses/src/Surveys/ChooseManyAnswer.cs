using BridaNix.Data;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
	/// <summary>
	/// Base class for all answers chosen by customers for choose many based questions
	/// </summary>
	public class ChooseManyAnswer : NonRatedAnswer
	{
		/// <summary>
		/// The question control for the associated ChooseOneQuestionControl with the numeric answer chosen for the AnswerValue property
		/// </summary>
		private readonly ChooseManyQuestionControl myControl;

		/// <summary>
		/// Creates a new SurveyOne answer for the given IQuestionControl, which has a SelectedValue string property.
		/// If the control doesn't contain a selected value, the AnswerValue will be null indicating an answer was not given.
		/// </summary>
		/// <param name="control">A control to pick the answer from containing a SelectedValue property</param>
		public ChooseManyAnswer(QuestionControl control) : base(control) { myControl = control as ChooseManyQuestionControl;}

		/// <summary>
		/// Saves the current answer to the database
		/// </summary>
		/// <param name="surveyOffered">The wrapper context of the survey offered to this customer</param>
		public override void SaveAnswer(SurveyOfferedEntity surveyOffered)
		{
			// Each checked item is saved as its own row, with the key as the numeric value and the
			// value as the text. Nothing is saved when no item is checked, and no max value or
			// weight is stored.
			foreach (var checkedItem in myControl.CheckedItems)
			{
				var answer = new SurveyQuestionAnswerEntity
				{
					SurveyOfferedID = surveyOffered.SurveyOfferedID,
					SurveyQuestionID = control.Question.QuestionID,
					NumericAnswerValue = checkedItem.Key,
					TextAnswerValue = checkedItem.Value,
					QuestionAsAsked = Question.QuestionText,
				};
				answer.Save();
			}

		}
	}
}
