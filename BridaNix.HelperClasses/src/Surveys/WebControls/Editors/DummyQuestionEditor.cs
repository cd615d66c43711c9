/*
 * Question editor that edits nothing: Save leaves the target question unchanged, and IsValid
 * always passes with an empty error message.
 */
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys.WebControls.Editors
{
	public class DummyQuestionEditor : QuestionEditor
	{
		public DummyQuestionEditor(SerializableSurveyQuestion surveyQuestion) : base(surveyQuestion) {}
		public override void Save(SerializableSurveyQuestion toSaveTo){}
		public override bool IsValid(out string errorMessage)
		{
			errorMessage = string.Empty;
			return true;
		}
	}
}
