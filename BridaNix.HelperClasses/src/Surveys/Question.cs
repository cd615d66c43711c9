/*
 * Holds the shared state of a survey question, copied from a SurveyQuestionEntity by Init;
 * QuestionID reads through to the stored entity, so it works only after Init has run.
 */
using BridaNix.Data;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
	/// <summary>
	/// An abstract class to house basic properties and behavior for all <see cref="Question"/> types.
	/// </summary>
	public abstract class Question : IQuestion
	{
		public string QuestionText { get; set; }
		public QuestionType QuestionType { get; set; }
		public QuestionAnswer Answer { get; set; }
		public bool IsRequired { get; set; }
		public int QuestionNumber { get; set; }
		public int RenderOption { get; set; }
		protected SurveyQuestionEntity QuestionEntity;

		public abstract QuestionControl WebControl { get; }

		public int QuestionID
		{
			get { return QuestionEntity.SurveyQuestionID; }
		}

		public virtual void Init(SurveyQuestionEntity questionEntity, int questionNumber)
		{
			QuestionNumber = questionNumber;
			QuestionEntity = questionEntity;
			QuestionText = questionEntity.Question;
			// The stored integer is cast straight to QuestionType, so a number with no matching
			// member still gives an enum value.
			QuestionType = (QuestionType) questionEntity.QuestionType;
			IsRequired = questionEntity.IsRequired;
			// A missing render option becomes 0.
			RenderOption = questionEntity.RenderOption.HasValue ? questionEntity.RenderOption.Value : 0;
		}
	}
}
