namespace BridaNix.HelperClasses.Surveys.WebControls.Editors
{
	/// <summary>
	/// An abstract class that house basic behavior for all non-rateable question <see cref="QuestionEditor"/>s.
	/// </summary>
	public abstract class NonRatableQuestionEditor : QuestionEditor
	{
		/// <summary>
		/// Adds nothing to QuestionEditor; it only passes the question through.
		/// </summary>
		protected NonRatableQuestionEditor(SerializableSurveyQuestion surveyQuestion) : base(surveyQuestion)
		{
		}
	}
}
